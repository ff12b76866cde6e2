/*
 * Drives purchases, rewarded videos, ads and refused input through scripted GameSession commands
 * (tap, drag, wait, screen), then checks both the screen text and the save object. Each store test
 * first calls StandInStore.ClearForTest. After that, a buy fails with "Sorry. Can you try again?"
 * and changes nothing until PayForTest names that product id. Two helpers supply starting points:
 * the first level with the tutorial skipped, or Classic's groups menu with group 1 open. Refused
 * taps and drags are reported in Run's output, not thrown.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    /// <summary>A first start, the tutorial skipped, on the first level.</summary>
    private static GameSession InALevel()
    {
        // The caller owns the returned session and must dispose it.
        GameSession game = new GameSession().Start();
        game.Run("tap GUIHomeManager.OnPlayButtonClickHandler\nwait 2\ntap TutorialCanvas.OnPressSkip\nwait 4");
        return game;
    }

    /// <summary>A game past its tutorial, on Classic's GroupsMenu with the purchasable group open.</summary>
    private static GameSession InTheBonusGroup()
    {
        GameSession game = new GameSession().Start();
        // Marking the tutorial done before tapping Play leads to the main menu, not the tutorial
        // canvas that InALevel skips.
        GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
        game.Run("tap GUIHomeManager.OnPlayButtonClickHandler\nwait 3\ntap GUIMainMenuManager.OnButtonClassicClickHandler\nwait 3\ntap LevelGroupSelectionButton#1.OnClick");
        return game;
    }

    [Fact]
    public void TheShopSellsOnlyWhatATestPaidFor()
    {
        StandInStore.ClearForTest();
        using (GameSession game = new GameSession().Start())
        {
            game.Run("tap GUIHomeManager.OnShopButtonClickHandler\nwait 2");
            int swaps = GameManager.Instance.SlettersSaveGame.Swap;

            // With nothing paid, buying shop item 0 shows the error text and leaves Swap
            // unchanged.
            Assert.Contains("Sorry. Can you try again?", game.Run("tap IAPShopButton#0.BuyButton\nscreen"));
            Assert.Equal(swaps, (int)GameManager.Instance.SlettersSaveGame.Swap);
            // The error popup is dismissed so the next buy can be tapped.
            game.TapButton("Ok");

            // Once "3_swaps" is paid, the same tap adds exactly 3 swaps and shows the SWAP
            // purchased popup.
            StandInStore.PayForTest("3_swaps");
            string paid = game.Run("tap IAPShopButton#0.BuyButton\nscreen");
            Assert.Equal(swaps + 3, (int)GameManager.Instance.SlettersSaveGame.Swap);
            Assert.Contains("IAPPurchasedPopupPrefab(Clone)/Title: SWAP", paid);

            Assert.Contains("scenes: Home", game.Run("wait 4\ntap GUIShopManager.OnBackButtonClick\nwait 3\nscreen"));
        }
    }

    [Fact]
    public void OutOfSwapsTheBuyFailsUnpaidAndAVideoGivesOneSwapOncePerWindow()
    {
        StandInStore.ClearForTest();
        using (GameSession game = InALevel())
        {
            SaveGame save = GameManager.Instance.SlettersSaveGame;
            // With zero swaps, the swap button opens a buy popup priced at $0.99 instead of
            // starting a swap.
            save.Swap = 0;
            Assert.Contains("SwapPopupPrefab(Clone)/PriceText: $0.99", game.Run("tap GUIGameplayManager.OnSwapButtonClick\nscreen"));

            // The unpaid buy shows the popup's error panel and leaves Swap at 0.
            game.Run("tap IAPShopButton.BuyButton");
            Assert.True(game.Live<IAPPopup>().PanelIAPError.activeSelf);
            Assert.Equal(0, (int)save.Swap);

            // The video grants one swap and records one use in the SWAP daily entry.
            game.Run("tap RewardVideoShopButton.RewardVideoButton\nwait 4");
            Assert.Equal(1, (int)save.Swap);
            Assert.Equal(1, save.RewardedVideoDaily["SWAP"].Value);

            // With the window's one use spent, the video button is hidden, the runner refuses the
            // tap, and Swap stays 0.
            save.Swap = 0;
            game.Run("tap GUIGameplayManager.OnSwapButtonClick");
            Assert.False(game.Live<RewardVideoShopButton>().gameObject.activeSelf);
            Assert.Contains("tap refused: RewardVideoButton is not shown", game.Run("tap RewardVideoShopButton.RewardVideoButton\nwait 4"));
            Assert.Equal(0, (int)save.Swap);
        }
    }

    [Fact]
    public void OutOfMovesTheOfferSellsFiveMovesOnlyWhenPaidAndOncePerLevel()
    {
        StandInStore.ClearForTest();
        using (GameSession game = InALevel())
        {
            // Each sequence swaps pieces 0 and 1, and two of them leave the level out of moves.
            string swap = "tap GUIGameplayManager.OnSwapButtonClick\ntap Piece#0.OnClick\ntap Piece#1.OnClick\n";
            Assert.Contains("OUT OF MOVES", game.Run(swap + swap + "screen"));
            // The level's persisted board holds MovesPaid, so it is read from the save for the
            // current level id.
            PersistedLevel board = GameManager.Instance.SlettersSaveGame.PersistedLevels[LevelsRegister.Instance.CurrentLevel.Id];

            // An unpaid tap on the moves offer leaves MovesPaid at 0.
            game.Run("tap IAPMovesButton.BuyButton\nwait 4");
            Assert.Equal(0, board.MovesPaid);

            StandInStore.PayForTest("5_moves");
            game.Run("tap IAPMovesButton.BuyButton\nwait 2");
            // Once paid, five moves are recorded on the board and shown as moves left.
            Assert.Equal(5, board.MovesPaid);
            Assert.Equal(5, game.Live<GUIGameplayManager>().MovesLeft());

            // Each drag of piece 4 by 210 units spends one move, so five drags take moves left
            // from 5 to 0. No second moves popup appears, so the offer is made once per level.
            string back = "drag Piece#4 210 0\ndrag Piece#4 -210 0\n";
            game.Run(back + back + "drag Piece#4 210 0");
            Assert.Equal(0, game.Live<GUIGameplayManager>().MovesLeft());
            Assert.Empty(EngineHost.LiveComponents(typeof(IAPMovesPopup)));
        }
    }

    [Fact]
    public void WhatNoFingerReachesIsRefusedAndChangesNothing()
    {
        StandInStore.ClearForTest();
        using (GameSession game = InTheBonusGroup())
        {
            // The whole save is captured as JSON and compared at the end, showing that no refused
            // action changed it.
            string save = Newtonsoft.Json.JsonConvert.SerializeObject(GameManager.Instance.SlettersSaveGame);

            // Each refusal gives its reason: a covering object, a disabled or hidden target, no
            // button wired to the method, or FadePanelCanvas in front.
            Assert.Contains("tap refused: PlayButton is covered by PaidCover", game.Run("tap LevelSelectionButton#2.OnButtonClick"));
            Assert.Contains("tap refused: no button is wired to GameManager.DisableAds", game.Run("tap GameManager.DisableAds"));
            Assert.Contains("tap refused: no button is wired to LevelGroupSelectionButton.Unlock", game.Run("tap LevelGroupSelectionButton#1.Unlock"));
            game.Run("tap LevelSelectionButton#0.OnButtonClick\ntap GUIGroupMenuManager.OnPlayLevelButtonClick\nwait 3");
            Assert.Contains("tap refused: PiecePrefab(Clone) is disabled", game.Run("tap Piece#0.OnClick"));
            // Zero swaps opens the buy popup, whose fade panel then blocks the drag and the menu
            // button.
            GameManager.Instance.SlettersSaveGame.Swap = 0;
            game.Run("tap GUIGameplayManager.OnSwapButtonClick");
            Assert.Contains("drag refused: PiecePrefab(Clone) is behind FadePanelCanvas", game.Run("drag Piece#4 -210 0"));
            Assert.Contains("tap refused: MenuButton is behind FadePanelCanvas", game.Run("tap GUIGameplayManager.OnMenuButtonClick"));

            // Swap is set back to the value held in the snapshot, so the comparison covers only
            // the refused actions.
            GameManager.Instance.SlettersSaveGame.Swap = 3;
            Assert.Equal(save, Newtonsoft.Json.JsonConvert.SerializeObject(GameManager.Instance.SlettersSaveGame));
            // Level 6 is not finished by any of the refused actions.
            Assert.DoesNotContain(6, GameManager.Instance.SlettersSaveGame.FinishedLevels);
        }
    }

    [Fact]
    public void ALockedGroupIsBoughtOnlyWhenPaid()
    {
        StandInStore.ClearForTest();
        using (GameSession game = InTheBonusGroup())
        {
            SaveGame save = GameManager.Instance.SlettersSaveGame;
            // The unpaid group buy fails and group 2 stays locked.
            Assert.Contains("Sorry. Can you try again?", game.Run("tap UnlockLevelsButton.OnUnlockLevelsButtonClick\nscreen"));
            Assert.DoesNotContain(2, save.UnlockedGroups);
            game.TapButton("Ok");

            StandInStore.PayForTest("group_good_classic_2");
            game.Run("tap UnlockLevelsButton.OnUnlockLevelsButtonClick\nwait 3");
            Assert.Contains(2, save.UnlockedGroups);
            // Buying also removes group 2's entry from GameManager's unlock-panel map.
            Assert.False(GameManager.Instance.UnlockLevelsPanelByGroup.ContainsKey(2));

            // Bought again once its buy panel is gone: the paid levels stay in the layout.
            game.Run("tap UnlockLevelsButton.OnUnlockLevelsButtonClick\nwait 3");
            // Every locked-level button of group 2 must keep ignoreLayout false.
            Assert.All(GameManager.Instance.LockedLevelSelectionButtonsByGroup[2], b => Assert.False(b.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout));
        }
    }

    [Fact]
    public void AfterTheLastFreeLevelThePackIsOfferedAndBoughtOnlyWhenPaid()
    {
        StandInStore.ClearForTest();
        using (GameSession game = InTheBonusGroup())
        {
            // Finishing the level behind LevelSelectionButton#1 with one drag loads
            // FinishFreePaid, which offers Bonus Pack at $0.99.
            string offer = game.Run("tap LevelSelectionButton#1.OnButtonClick\ntap GUIGroupMenuManager.OnPlayLevelButtonClick\nwait 3\ndrag Piece#4 -210 0\nwait 5\nscreen");
            Assert.Contains("scenes: FinishFreePaid\n", offer);
            Assert.Contains("PackNameText: Bonus Pack", offer);
            Assert.Contains("PriceText: $0.99", offer);
            Assert.Contains("STANDARD PRICE IS $0.99", offer);

            Assert.Contains("Sorry. Can you try again?", game.Run("tap GUIFinishFreePaid.BuyButton\nscreen"));
            Assert.DoesNotContain(2, GameManager.Instance.SlettersSaveGame.UnlockedGroups);
            game.TapButton("Ok");

            // The pack is paid under its promo product id. The buy then loads Words with level 6
            // as the current level.
            StandInStore.PayForTest("group_good_classic_2_promo");
            Assert.Contains("scenes: FinishFreePaid, Words", game.Run("tap GUIFinishFreePaid.BuyButton\nwait 3\nscreen"));
            Assert.Contains(2, GameManager.Instance.SlettersSaveGame.UnlockedGroups);
            Assert.Equal(6, LevelsRegister.Instance.CurrentLevel.Id);
        }
    }

    [Fact]
    public void RestoreAddsOnlyWhatWasPaid()
    {
        StandInStore.ClearForTest();
        using (GameSession game = new GameSession().Start())
        {
            // The scene always hides the restore button, so the code's own call stands for it.
            Assert.Contains("tap refused: btnRestore is not shown", game.Run("tap GUIHomeManager.OnSettingsButtonClickHandler\nwait 2\ntap GUISettingsManager.OnRestore"));
            // The handler is called directly, and with nothing paid the restore leaves ShowAds
            // true.
            game.Live<GUISettingsManager>().OnRestore();
            game.Run("wait 1");
            Assert.True(GameManager.Instance.SlettersSaveGame.ShowAds);

            StandInStore.PayForTest("noads");
            StandInStore.PayForTest("group_animals_trivia_3042017_promo");
            // Once both products are paid, restore turns ads off and unlocks group 3042017,
            // showing a congratulation.
            game.Live<GUISettingsManager>().OnRestore();
            Assert.Contains("Congratulations", game.Run("wait 1\nscreen"));
            Assert.False(GameManager.Instance.SlettersSaveGame.ShowAds);
            Assert.Contains(3042017, GameManager.Instance.SlettersSaveGame.UnlockedGroups);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheFifthCountedLevelShowsAnAdUnlessNoAdsIsOwned(bool showAds)
    {
        using (GameSession game = InALevel())
        using (System.IO.StringWriter log = new System.IO.StringWriter())
        {
            // This is set so that finishing the current level reaches the ad point named in the
            // test.
            GameManager.Instance.SlettersSaveGame.LevelToShowAds = 4;
            GameManager.Instance.SlettersSaveGame.ShowAds = showAds;
            System.IO.TextWriter console = System.Console.Out;
            // The ad shows up only as an "Ad shown: video" console line, so output is captured
            // here. The finally block restores the console even if Run throws.
            System.Console.SetOut(log);
            string next;
            try
            {
                next = game.Run("drag Piece#8 0 210\nwait 5\ntap GUILevelStarManager.OnNextButtonClick\nwait 5\nscreen");
            }
            finally
            {
                System.Console.SetOut(console);
            }
            // The ad line appears exactly when ShowAds is true, and either way Next leaves the
            // LevelStar screen behind.
            Assert.Equal(showAds, log.ToString().Contains("Ad shown: video"));
            Assert.DoesNotContain("LevelStar", next);
        }
    }
}
