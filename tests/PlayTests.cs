/*
 * Drives a game session through scripted taps, drags and waits, then inspects the live board, the
 * registers and the save to check how levels are chosen, built and played. Enter reaches a level's
 * group menu or its board, and Board flattens the board into a string read row by row. Scripts are
 * newline-separated commands run in order. The waits let scene loads and piece animations finish
 * before the next step or assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// A game past its tutorial, on the category's GroupsMenu with group button G open on level L
    /// chosen; with play, on that level's board.
    /// </summary>
    private static GameSession Enter(int group, int level, string category = "Classic", bool play = true)
    {
        GameSession game = new GameSession().Start();
        GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
        // Button numbers after # pick the group and the level by position. With play false, the
        // script stops with the level chosen on GroupsMenu.
        game.Run("tap GUIHomeManager.OnPlayButtonClickHandler\nwait 3\ntap GUIMainMenuManager.OnButton" + category + "ClickHandler\nwait 3\n"
            + "tap LevelGroupSelectionButton#" + group + ".OnClick\ntap LevelSelectionButton#" + level + ".OnButtonClick"
            + (play ? "\ntap GUIGroupMenuManager.OnPlayLevelButtonClick\nwait 3" : ""));
        return game;
    }

    private static string Board(GameSession game)
    {
        Piece[,] pieces = PiecesRegister.Instance.Pieces;
        // Walks the flat index i over all cells, taking row i / columns and column i % columns; on
        // a 3 by 3 board, i = 5 is row 1, column 2. Cells with no letter, such as a block or the
        // empty space, show as a space.
        return string.Concat(Enumerable.Range(0, pieces.Length).Select(i => pieces[i / pieces.GetLength(1), i % pieces.GetLength(1)].Letter));
    }

    [Fact]
    public void ACategoryButtonOpensThatCategorysGroups()
    {
        using (GameSession game = new GameSession().Start())
        {
            GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
            game.Run("tap GUIHomeManager.OnPlayButtonClickHandler\nwait 3");

            string screen = game.Run("tap GUIMainMenuManager.OnButtonRiddleClickHandler\nwait 3\nscreen");

            Assert.Equal(GroupCategory.Riddles, LevelsRegister.Instance.CurrentGroupCategory);
            Assert.Contains("scenes: GroupsMenu\n", screen);
            Assert.Contains("TitleText: Riddles", screen);
            Assert.Contains("scenes: MainMenu\n", game.Run("tap GUIGroupMenuManager.OnHomeButtonClick\nwait 3\nscreen"));
        }
    }

    [Fact]
    public void AGroupListsItsLevelsAChosenLevelShowsItsWordsAndPlayLoadsIt()
    {
        using (GameSession game = Enter(0, 0, play: false))
        {
            string screen = game.Run("screen");

            // The group shows none of its three levels finished, and the chosen first level lists
            // its two words, DOG among them.
            Assert.Contains("LevelMarker: 0/3", screen);
            Assert.Contains("PaidLevelIconText: 2 trial levels", screen);
            Assert.Equal(3, EngineHost.LiveComponents(typeof(LevelSelectionButton)).Count());
            Assert.Contains("NumberOfWordsText: Find 2 words", screen);
            Assert.Contains("WordPrefab(Clone)/Text: DOG", screen);

            Assert.Contains("scenes: Gameplay\n", game.Run("tap GUIGroupMenuManager.OnPlayLevelButtonClick\nwait 3\nscreen"));
            Assert.Equal(1, LevelsRegister.Instance.CurrentLevel.Id);
        }
    }

    [Fact]
    public void TheBoardIsBuiltFromTheLevelsMapAndLayoutAndTakesInput()
    {
        using (GameSession game = Enter(0, 1))
        {
            Piece[,] pieces = PiecesRegister.Instance.Pieces;

            // Row by row: SUN, then a block, E and the empty space, then OAT, which matches the
            // types checked below.
            Assert.Equal("SUN E OAT", Board(game));
            Assert.Equal(PieceType.FixedLetter, pieces[0, 2].PieceType);
            Assert.Equal(PieceType.Block, pieces[1, 0].PieceType);
            Assert.Equal(PieceType.EmptySpace, pieces[1, 2].PieceType);
            // The E in the centre may move right into the empty space but not up into the filled
            // U.
            Assert.True(pieces[1, 1].CanMoveRight);
            Assert.False(pieces[1, 1].CanMoveUp);
            Assert.True(GameManager.Instance.CanMove);
            Assert.Contains("MovesCounter: 2", game.Run("screen"));
        }
    }

    [Fact]
    public void ADragIntoTheEmptySpaceTradesPlacesSpendsAMoveAndSavesTheBoard()
    {
        using (GameSession game = Enter(0, 0))
        {
            string screen = game.Run("drag Piece#2 0 -210\nscreen");

            Assert.Equal("CA DOTSUG", Board(game));
            Assert.Contains("MovesCounter: 1", screen);
            PersistedLevel saved = GameManager.Instance.SlettersSaveGame.PersistedLevels[1];
            // The saved map writes the empty space as @, the symbol the map tests pair with
            // EmptySpace, and it is keyed by the level Id 1.
            Assert.Equal("CA@DOTSUG", saved.Map);
            Assert.Equal(1, saved.MovesTotal);
        }
    }

    [Fact]
    public void DragsTowardsAFilledCellOrOfAFixedPieceOrBlockAreRefused()
    {
        using (GameSession game = Enter(0, 1))
        {
            // None of the three drags changes the board, so the move counter stays at 2 and no
            // in-progress board is saved under level Id 2.
            string screen = game.Run("drag Piece#4 0 210\ndrag Piece#2 0 -210\ndrag Piece#3 210 0\nscreen");

            Assert.Equal("SUN E OAT", Board(game));
            Assert.Contains("MovesCounter: 2", screen);
            Assert.False(GameManager.Instance.SlettersSaveGame.PersistedLevels.ContainsKey(2));
        }
    }

    [Fact]
    public void TwoChosenPiecesSwapAndOneSwapIsSpentAndSaved()
    {
        using (GameSession game = Enter(0, 2))
        {
            // The swap button arms swap mode, then the two tapped pieces trade letters: swapping
            // cells 1 and 4 in row order turns RODBEX IT into REDBOX IT.
            game.Run("tap GUIGameplayManager.OnSwapButtonClick\ntap Piece#1.OnClick\ntap Piece#4.OnClick\nwait 2");

            Assert.Equal("REDBOX IT", Board(game));
            // One swap is spent from the 3 held, and the new count is written to disk, as
            // reloading the save shows.
            Assert.Equal(2, (int)GameManager.Instance.SlettersSaveGame.Swap);
            Assert.Equal(2, (int)SaveGameSystem.LoadGame("data", false).Swap);
        }
    }

    [Fact]
    public void ADragWhileTwoPiecesAreStillSwappingIsRefused()
    {
        using (GameSession game = Enter(0, 2))
        {
            game.Run("tap GUIGameplayManager.OnSwapButtonClick\ntap Piece#1.OnClick");
            // The second piece is tapped directly and only 0.3 s pass, so the swap is still
            // animating when the drag arrives.
            game.Live<Piece>(4).OnClick();
            EngineHost.Run(0.3f);
            game.Run("drag Piece#7 -210 0\nwait 2");

            Assert.Equal("REDBOX IT", Board(game));
        }
    }

    [Fact]
    public void ACancelledSwapSpendsNoneAndWithNoneLeftTheBuyPopupOpens()
    {
        using (GameSession game = Enter(0, 2))
        {
            game.Run("tap GUIGameplayManager.OnSwapButtonClick\ntap Piece#1.OnClick\ntap GUIGameplayManager.OnSwapButtonClick\nwait 1");

            Assert.Equal("RODBEX IT", Board(game));
            Assert.Equal(3, (int)GameManager.Instance.SlettersSaveGame.Swap);
            Assert.True(GameManager.Instance.CanMove);

            // With no swaps left, the swap button opens exactly one purchase popup instead of swap
            // mode.
            GameManager.Instance.SlettersSaveGame.Swap = 0;
            game.Run("tap GUIGameplayManager.OnSwapButtonClick");
            Assert.Single(EngineHost.LiveComponents(typeof(IAPPopup)));
        }
    }

    [Fact]
    public void HeavyFallsLightRisesAndJumpingCountsDownThenJumps()
    {
        using (GameSession game = Enter(1, 0))
        {
            Assert.Equal("IAS CTEON", Board(game));
            game.Run("drag Piece#4 -210 0\nwait 1");
            Assert.Contains(4, GameManager.Instance.SlettersSaveGame.FinishedLevels); // the heavy A fell under the moved C: ICE and CAT
        }
        using (GameSession game = Enter(1, 1))
        {
            game.Run("drag Piece#4 -210 0\nwait 1");
            Assert.Contains(5, GameManager.Instance.SlettersSaveGame.FinishedLevels); // the light O rose above the moved F: AFT and FOG
        }
        using (GameSession game = Enter(2, 0, "Trivia"))
        {
            Piece jumping = PiecesRegister.Instance.Pieces[2, 0];
            game.Run("drag Piece#1 210 0");
            Assert.Equal(1, jumping.Counter);

            game.Run("drag Piece#1 -210 0\nwait 2");
            Assert.Equal(2, jumping.Counter);
            // The changed board, and the piece no longer at row 2, column 0, show that it jumped
            // once the second drag was spent.
            Assert.NotEqual("CO BEWZIP", Board(game));
            Assert.False(jumping.Row == 2 && jumping.Column == 0);
        }
    }

    [Fact]
    public void FinishingALevelShowsItsResultAndSavesTheFinish()
    {
        using (GameSession game = Enter(0, 0))
        {
            Level finished = null;
            System.EventHandler<Observer.FinishLevelEventArgs> listener = (sender, args) => finished = args.Level;
            Observer.FinishLevel += listener;
            try
            {
                string screen = game.Run("drag Piece#8 0 210\nwait 8\nscreen");

                Assert.Equal(1, finished.Id);
                Assert.Contains("scenes: LevelStar, LevelStarShare\n", screen);
            }
            finally
            {
                // Unsubscribing in finally keeps a failed assertion from leaving this listener on
                // the static event for later tests.
                Observer.FinishLevel -= listener;
            }
            SaveGame save = SaveGameSystem.LoadGame("data", false);
            Assert.Equal(new[] { 1 }, save.FinishedLevels);
            Assert.Equal(new[] { 1 }, save.StarsLevels);
            Assert.Equal(1, save.Plays);
            Assert.Equal(1, save.LevelToShowAds);
            Assert.Empty(save.PersistedLevels);
        }
    }

    [Fact]
    public void APieceDraggedIntoOneOfTwoEmptyCellsLandsThereAndALevelWiderThanTallIsFinished()
    {
        // Writes a 3 by 4 level with Id 90 and rows CATS, DO@@ and XYGS, in a group that a
        // seasonal event puts first in Classic; the event runs from yesterday for a year. Enter(0,
        // 0) then opens this level.
        string resources = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources");
        System.IO.File.WriteAllText(System.IO.Path.Combine(resources, "TestWide.json"), "{\"m_Script\":\"Level\",\"Id\":90,\"LevelNumber\":1,\"Rows\":3,\"Columns\":4,\"MaxMoves\":2,"
            + "\"Words\":[\"CATS\",\"DOGS\"],\"Map\":\"CATSDO@@XYGS\",\"_layout\":[{\"Row\":[\"Letter\",\"Letter\",\"Letter\",\"Letter\"]},"
            + "{\"Row\":[\"Letter\",\"Letter\",\"EmptySpace\",\"EmptySpace\"]},{\"Row\":[\"Letter\",\"Letter\",\"Letter\",\"Letter\"]}],"
            + "\"_counters\":[{\"Row\":[0,0,0,0]},{\"Row\":[0,0,0,0]},{\"Row\":[0,0,0,0]}],\"_wordIndexes\":[{\"Row\":[-1,-1,-1,-1]},{\"Row\":[-1,-1,-1,-1]},{\"Row\":[-1,-1,-1,-1]}]}");
        System.IO.File.WriteAllText(System.IO.Path.Combine(resources, "TestWideGroup.json"), "{\"m_Script\":\"LevelGroup\",\"Id\":90,\"Name\":\"Wide\",\"GroupCategory\":\"Classic\",\"Active\":true,\"EventSpecific\":true,\"Levels\":[\"TestWide\"]}");
        ServiceTests.WriteEvent("TestWideEvent", GroupCategory.Classic, true, System.DateTime.UtcNow.AddDays(-1), System.DateTime.UtcNow.AddYears(1), "\"TestWideGroup\"");
        try
        {
            using (GameSession game = Enter(0, 0))
            {
                Vector3 cell = PiecesRegister.Instance.Pieces[1, 2].transform.position;
                Piece g = PiecesRegister.Instance.Pieces[2, 2];

                // Piece#10 is row 2, column 2 in row order, the G below the left empty cell. The
                // drag lifts it into that cell, so row 1 reads DOG and the empty space moves to
                // row 2.
                game.Run("drag Piece#10 0 158\nwait 2");
                Assert.Equal("CATSDOG XY S", Board(game));
                Assert.Equal(new[] { cell.x, cell.y }, new[] { g.transform.position.x, g.transform.position.y });

                // Piece#11, the S at row 2, column 3, fills the last empty cell and completes DOGS
                // next to CATS.
                game.Run("drag Piece#11 0 158\nwait 2");

                Assert.Contains(90, SaveGameSystem.LoadGame("data", false).FinishedLevels);
            }
        }
        finally
        {
            // Deleting the three resource files in finally keeps this level, group and event out
            // of later sessions even if an assertion fails.
            foreach (string name in new[] { "TestWide", "TestWideGroup", "TestWideEvent" })
            {
                System.IO.File.Delete(System.IO.Path.Combine(resources, name + ".json"));
            }
        }
    }
}
