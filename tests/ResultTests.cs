/*
 * Plays levels of the Classic Starter group through scripted taps and drags. It checks which
 * result screen follows a finish and what the save records: stars, finished levels, won and
 * unlocked groups, and the tutorial flag. Sessions start either on a first run, which goes through
 * the tutorial, or past it with chosen levels already finished and starred. The long waits after a
 * solving move let the finish animation end and the result scenes load before the screen is read.
 */
using System.IO;
using Xunit;

public class ResultTests
{
    // A first run: Play goes through the tutorial to Level01, solved in one of its two moves.
    private const string FirstLevel = "tap GUIHomeManager.OnPlayButtonClickHandler\nwait 2\ntap GUITutorialManager.GoBack\nwait 2\n";
    private const string SolveLevel01 = "drag Piece#8 0 210\nwait 10\n";
    /// <summary>
    /// Swapping cells 1 and 4 in row order turns Level03 from RODBEX IT into REDBOX IT.
    /// </summary>
    private const string SolveLevel03 = "tap GUIGameplayManager.OnSwapButtonClick\ntap Piece#1.OnClick\ntap Piece#4.OnClick\nwait 10\n";

    // From the main menu, the N-th level of the Classic group "Starter" (id 1: Level01, Level02, Level03).
    private static string Play(int index)
    {
        // The group button has no # index, so the first one is tapped; level buttons count from 0.
        return "tap GUIMainMenuManager.OnButtonClassicClickHandler\nwait 2\ntap LevelGroupSelectionButton.OnClick\nwait 2\n"
            + "tap LevelSelectionButton#" + index + ".OnButtonClick\nwait 2\ntap GUIGroupMenuManager.OnPlayLevelButtonClick\nwait 4\n";
    }

    // A player past the tutorial who has finished these levels with a star, at the main menu.
    private static GameSession PastTutorial(params int[] starred)
    {
        GameSession game = new GameSession().Start();
        SaveGame save = GameManager.Instance.SlettersSaveGame;
        save.HasFinishedTutorial = true;
        // Each given level id is recorded as both finished and starred.
        save.FinishedLevels.AddRange(starred);
        save.StarsLevels.AddRange(starred);
        game.Run("tap GUIHomeManager.OnPlayButtonClickHandler\nwait 2");
        return game;
    }

    [Fact]
    public void AStarOpensTheLevelStarScreenWhoseNextEndsTheTutorialAtTheMainMenu()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run(FirstLevel + SolveLevel01);

            Assert.Contains("scenes: MainMenu\n", game.Run("tap GUILevelStarManager.OnNextButtonClick\nwait 2\nscreen"));
            // The save file on disk, and not only memory, must record that the tutorial has ended.
            Assert.Contains("\"HasFinishedTutorial\":true", File.ReadAllText(Path.Combine(game.DataDir, "data.sav")));
        }
    }

    [Fact]
    public void TheNextLevelPreviewListsItsWordsAndPlaysIt()
    {
        using (GameSession game = PastTutorial(1))
        {
            game.Run(Play(1) + "drag Piece#4 210 0\nwait 10\ntap GUILevelStarManager.OnNextButtonClick\nwait 3");
            // Answers No on the dialog that opens after Next, before the word preview is shown.
            game.TapButton("No");
            game.Run("wait 2");
            string words = game.Run("screen");
            Assert.Contains("Words\n", words);
            Assert.Contains("GUIWordsManager/NumberOfWordsText: Find 2 words", words);
            Assert.Contains("Text: RED\n", words);
            Assert.Contains("Text: BOX\n", words);

            string level = game.Run("tap GUIWordsManager.OnButtonPlayClick\nwait 4\nscreen");
            Assert.Contains("scenes: Gameplay\n", level);
            Assert.Contains("LevelNumberText: Level 3", level);
            Assert.Equal(3, LevelsRegister.Instance.CurrentLevel.Id);
        }
    }

    [Fact]
    public void ReplayingAStarredLevelOpensTheFinishLevelScreenWhoseNextPreviewsTheNextLevel()
    {
        using (GameSession game = PastTutorial(1))
        {
            // A level that is already starred ends on FinishLevel rather than LevelStar.
            Assert.Contains("scenes: FinishLevel, FinishLevelShare\n", game.Run(Play(0) + SolveLevel01 + "screen"));

            string next = game.Run("tap GUIFinishLevelManager.OnNextButtonClick\nwait 3\nscreen");
            Assert.Contains("scenes: FinishLevel, FinishLevelShare, Words\n", next);
            Assert.Contains("Text: SUN\n", next);
            Assert.Equal(2, LevelsRegister.Instance.CurrentLevel.Id);
        }
    }

    [Fact]
    public void FinishingOverTheMovesGivesNoStarAndThePlainScreenWhoseHomeGoesHome()
    {
        using (GameSession game = new GameSession().Start())
        {
            // Two drags there and back spend both of Level01's moves. The moves popup is closed,
            // and the later solving drag finishes the level over its allowance.
            string finish = game.Run(FirstLevel + "drag Piece#4 210 0\ndrag Piece#4 -210 0\nwait 1\ntap IAPMovesPopup.CloseButton\nwait 2\n" + SolveLevel01 + "screen");
            Assert.Contains("scenes: FinishLevel, FinishLevelShare\n", finish);
            Assert.Empty(GameManager.Instance.SlettersSaveGame.StarsLevels);

            Assert.Contains("scenes: Home\n", game.Run("tap GUIFinishLevelManager.OnHomeButtonClick\nwait 2\nscreen"));
        }
    }

    [Fact]
    public void TheLastLevelWithEveryStarWinsTheGroupAndGoesOnToTheNextGroup()
    {
        using (GameSession game = PastTutorial(1, 2))
        {
            // With levels 1 and 2 starred, a star on level 3 completes every star of the group.
            Assert.Contains("scenes: FinishGroup, FinishGroupShare\n", game.Run(Play(2) + SolveLevel03 + "screen"));
            SaveGame save = GameManager.Instance.SlettersSaveGame;
            // Group 1 is recorded as won, mapped to 2, and group 2 is unlocked; the same map
            // appears in the saved file.
            Assert.Equal(2, save.GroupsWon[1]);
            Assert.Contains(2, save.UnlockedGroups);
            Assert.Contains("\"GroupsWon\":{\"1\":2}", File.ReadAllText(Path.Combine(game.DataDir, "data.sav")));

            string next = game.Run("tap GUIFinishGroupManager.OnNextButtonClick\nwait 3\nscreen");
            Assert.Contains("scenes: FinishGroup, FinishGroupShare, Words\n", next);
            Assert.Contains("Text: ICE\n", next);
            // Next moves on to group 2 and its first level, Id 4.
            Assert.Equal(new[] { 2, 4 }, new[] { LevelsRegister.Instance.CurrentLevelGroup.Id, LevelsRegister.Instance.CurrentLevel.Id });
        }
    }

    [Fact]
    public void TheLastLevelWithoutEveryStarOfTheGroupWinsNoGroup()
    {
        using (GameSession game = PastTutorial(2))
        {
            // Level 1 is finished without a star, so the group still lacks a star even after level
            // 3 is starred.
            GameManager.Instance.SlettersSaveGame.FinishedLevels.Add(1);
            Assert.Contains("scenes: LevelStar, LevelStarShare\n", game.Run(Play(2) + SolveLevel03 + "screen"));
            Assert.Empty(GameManager.Instance.SlettersSaveGame.GroupsWon);
            Assert.DoesNotContain(2, GameManager.Instance.SlettersSaveGame.UnlockedGroups);
        }
    }
}
