/*
 * Drives a fresh session into a level and checks its screen and save state. Level id 1 is reached
 * through the first Play and the tutorial's Skip; a Trivia level is reached through EnterTrivia.
 * Steps are host commands with waits before the asserts, and save checks read GameManager's
 * SlettersSaveGame directly. The move counter shows 2 on a fresh board and 1 after MoveO, which
 * the reset, resume and discard tests rely on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Inside a level: hints, words panel, players count, the in-level menu, reset and a resumed board.
/// </summary>
public class LevelTests
{
    // A first run's Play goes through the tutorial to Level01 (id 1); Piece#4 is its O at (1,1), the empty space is at (1,2).
    private const string EnterFirstLevel = "tap GUIHomeManager.OnPlayButtonClickHandler\nwait 2\ntap TutorialCanvas.OnPressSkip\nwait 3";
    /// <summary>
    /// Slides the O 210 units right into the empty space, so afterwards (1,1) is empty and (1,2)
    /// holds the O.
    /// </summary>
    private const string MoveO = "drag Piece#4 210 0\nwait 1";

    /// <summary>
    /// Marks the tutorial finished so that Play opens the main menu. It then opens Trivia, the
    /// group button whose LevelGroup has Id 3, that group's first level, and Play; the hint test
    /// finds this level counted under id 7.
    /// </summary>
    private static void EnterTrivia(GameSession game)
    {
        GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
        game.Run("tap GUIHomeManager.OnPlayButtonClickHandler\nwait 2\ntap GUIMainMenuManager.OnButtonTriviaClickHandler\nwait 3");
        // The null check skips group buttons that carry no LevelGroup.
        int group = EngineHost.LiveComponents(typeof(LevelGroupSelectionButton)).Cast<LevelGroupSelectionButton>().ToList().FindIndex(b => b.LevelGroup != null && b.LevelGroup.Id == 3);
        game.Run("tap LevelGroupSelectionButton#" + group + ".OnClick\nwait 2\ntap LevelSelectionButton#0.OnButtonClick\nwait 1\ntap GUIGroupMenuManager.OnPlayLevelButtonClick\nwait 4");
    }

    /// <summary>
    /// Single also fails the test when no piece, or more than one, sits at that cell.
    /// </summary>
    private static Piece PieceAt(int row, int column)
    {
        return EngineHost.LiveComponents(typeof(Piece)).Cast<Piece>().Single(p => p.Row == row && p.Column == column);
    }

    [Fact]
    public void AHintRevealsALetterAndIsCountedForTheLevelWhichKeepsItOnReturn()
    {
        using (GameSession game = new GameSession().Start())
        {
            EnterTrivia(game);
            SaveGame save = GameManager.Instance.SlettersSaveGame;
            Assert.Equal("150", game.Live<GUIGameplayManager>().PlayerBeaten.text);
            Assert.False(game.Live<TriviaLetter>(0).Letter.enabled);

            game.Run("tap GUIGameplayManager.OnHintButtonClick\nwait 1");

            Assert.Equal(new[] { true, false }, new[] { game.Live<TriviaLetter>(0).Letter.enabled, game.Live<TriviaLetter>(1).Letter.enabled });
            Assert.Equal(2, (int)save.Hint);
            // The hint is counted under the level's id, 7.
            Assert.Equal(1, save.HintsUsedByLevel[7]);

            game.Run("tap GUIGameplayManager.OnHomeButtonClick\nwait 4");
            EnterTrivia(game);

            // After leaving and re-entering, the first letter is shown again while the hint stock
            // stays at 2, so the kept reveal spends no new hint.
            Assert.Equal(new[] { true, false }, new[] { game.Live<TriviaLetter>(0).Letter.enabled, game.Live<TriviaLetter>(1).Letter.enabled });
            Assert.Equal(2, (int)save.Hint);
        }
    }

    [Fact]
    public void TheWordsButtonOpensAndClosesTheWordsPanel()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run(EnterFirstLevel + "\ntap GUIGameplayManager.OnWordsButtonClick");
            GUIGameplayManager gameplay = game.Live<GUIGameplayManager>();
            Assert.True(gameplay.WordsPanel.gameObject.activeSelf);

            game.Run("tap GUIGameplayManager.OnWordsButtonClick\nwait 1");

            Assert.False(gameplay.WordsPanel.gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheMenuOpensAndClosesAndItsTutorialButtonLoadsTheTutorial()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run(EnterFirstLevel + "\ntap GUIGameplayManager.OnMenuButtonClick\nwait 1");
            GUIGameplayManager gameplay = game.Live<GUIGameplayManager>();
            // An open menu hides the menu button and puts the game panel at a negative anchored y.
            Assert.False(gameplay.MenuButton.activeSelf);
            Assert.True(gameplay.GamePanel.anchoredPosition.y < 0);

            game.Run("tap GUIGameplayManager.OnGameplayButtonClick\nwait 1");
            Assert.False(gameplay.MenuPanel.gameObject.activeSelf);

            // From this menu, OnSettingsButtonCLick loads Tutorial, which records Gameplay as the
            // scene to go back to.
            string screen = game.Run("tap GUIGameplayManager.OnSettingsButtonCLick\nwait 2\nscreen");
            Assert.Contains("scenes: Tutorial", screen);
            Assert.Equal("Gameplay", game.Live<GUITutorialManager>().SceneToGoBack);
        }
    }

    [Fact]
    public void EscapeOpensTheMenuThenGoesHome()
    {
        using (GameSession game = new GameSession().Start())
        {
            // In a level the first Escape opens the menu, shown by the same two asserts as the
            // menu test; the second Escape goes Home.
            game.Run(EnterFirstLevel + "\nkey escape\nwait 1");
            Assert.False(game.Live<GUIGameplayManager>().MenuButton.activeSelf);
            Assert.True(game.Live<GUIGameplayManager>().GamePanel.anchoredPosition.y < 0);

            Assert.Contains("scenes: Home", game.Run("key escape\nwait 3\nscreen"));
        }
    }

    [Fact]
    public void ResetDropsTheSavedBoardAndReloadsTheLevelFresh()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run(EnterFirstLevel + "\n" + MoveO + "\ntap GUIGameplayManager.OnResetButtonClick\nwait 1");
            // Before the reset is confirmed, the moved board is already saved under level id 1.
            Assert.True(GameManager.Instance.SlettersSaveGame.PersistedLevels.ContainsKey(1));
            game.TapButton("Yes");
            game.Run("wait 4");

            Assert.False(GameManager.Instance.SlettersSaveGame.PersistedLevels.ContainsKey(1));
            // A fresh board shows 2 on the counter and has (1,2) empty again, so MoveO is undone.
            Assert.Equal("2", game.Live<GUIGameplayManager>().MovesCounter.text);
            Assert.True(PieceAt(1, 2).IsEmptySpace);
        }
    }

    [Fact]
    public void ALeftLevelIsResumedWithItsBoardAndMoves()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run(EnterFirstLevel + "\n" + MoveO + "\ntap GUIGameplayManager.OnHomeButtonClick\nwait 4\n" + EnterFirstLevel);

            Assert.True(PieceAt(1, 1).IsEmptySpace);
            Assert.Equal("O", PieceAt(1, 2).Letter);
            // The counter reads 1, not the fresh 2, because the move made before leaving comes
            // back with the board.
            Assert.Equal("1", game.Live<GUIGameplayManager>().MovesCounter.text);
        }
    }

    [Fact]
    public void ASavedBoardOfAChangedLevelIsDiscarded()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run(EnterFirstLevel + "\n" + MoveO + "\ntap GUIGameplayManager.OnHomeButtonClick\nwait 4");
            // Gives the saved board an InitialMap that the level does not start from; on entry the
            // save is dropped and the level starts fresh.
            GameManager.Instance.SlettersSaveGame.PersistedLevels[1].InitialMap = "CATDOXSUG";

            game.Run(EnterFirstLevel);

            Assert.False(GameManager.Instance.SlettersSaveGame.PersistedLevels.ContainsKey(1));
            Assert.True(PieceAt(1, 2).IsEmptySpace);
            Assert.Equal("2", game.Live<GUIGameplayManager>().MovesCounter.text);
        }
    }
}
