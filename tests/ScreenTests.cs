/*
 * Checks the menu screens around play: settings toggles, the tutorial pages, the level editor
 * link, back and Escape handling, the rating prompt after a set number of plays, and sharing from
 * the star screen. Each test starts a fresh session and drives it with scripted taps and keys. It
 * then reads the save, live components, opened URLs or the share record. PlayLevel01 starts from
 * the main menu and solves nothing on its own; callers add the solving drag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    private const string PlayLevel01 = "tap GUIMainMenuManager.OnButtonClassicClickHandler\ntap LevelGroupSelectionButton.OnClick\n"
        + "tap LevelSelectionButton.OnButtonClick\ntap GUIGroupMenuManager.OnPlayLevelButtonClick\nwait 3\n";

    [Fact]
    public void SettingsTogglesSoundAndNotificationsRatesAndEscapesHome()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run("tap GUIHomeManager.OnSettingsButtonClickHandler\ntap GUISettingsManager.ButtonSound");
            // Sound is both saved as muted and applied to the live AudioSource; the second tap
            // reverses both.
            Assert.True(GameManager.Instance.SlettersSaveGame.muted);
            Assert.True(game.Live<AudioSource>().mute);
            game.Run("tap GUISettingsManager.ButtonSound\ntap GUISettingsManager.ButtonNotification");
            Assert.False(GameManager.Instance.SlettersSaveGame.muted);
            Assert.False(game.Live<AudioSource>().mute);
            Assert.True(GameManager.Instance.SlettersSaveGame.NotificationEnabled);

            // The second notification tap turns notifications off again, and Rate opens the store
            // page.
            game.Run("tap GUISettingsManager.ButtonNotification\ntap GUISettingsManager.RateButton");
            Assert.False(GameManager.Instance.SlettersSaveGame.NotificationEnabled);
            Assert.Equal("market://details?id=com.example.wordgame", Application.OpenedURLs.Last());

            Assert.Contains("scenes: Home\n", game.Run("key escape\nwait 2\nscreen"));
        }
    }

    [Fact]
    public void TutorialTurnsItsPagesAndReturnsToSettingsOrOnAFirstRunEndsInTheFirstLevel()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run("tap GUIHomeManager.OnSettingsButtonClickHandler\ntap GUISettingsManager.OnGoToTutorialButtonClickHandler");
            // Next, back, next, next stays inside the tutorial; the following Next leaves it.
            string pages = "tap TutorialCanvas.GoToNextScreen\ntap TutorialCanvas.GoToPreviousScreen\ntap TutorialCanvas.GoToNextScreen\ntap TutorialCanvas.GoToNextScreen\nscreen";
            Assert.Contains("scenes: Tutorial\n", game.Run(pages));
            Assert.Contains("scenes: Settings\n", game.Run("tap TutorialCanvas.GoToNextScreen\nwait 2\nscreen"));

            // The tutorial was never finished on this run, so Play opens it, and skipping goes
            // straight to Level 1.
            string level = game.Run("key escape\nwait 2\ntap HomeMenuPanel.PlayButton\nwait 2\ntap TutorialCanvas.OnPressSkip\nwait 3\nscreen");
            Assert.Contains("scenes: Gameplay\n", level);
            Assert.Contains("LevelNumberText: Level 1", level);
        }
    }

    [Fact]
    public void EditorOpensItsLinkAndGoesBack()
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run("tap GUIHomeManager.OnEditorButtonClickHandler\ntap GUIEditorLevelManager.OnGoEditorLevelLinkButtonClickHandler");
            // The opened link must be the one in the configuration.
            Assert.Equal(GameConfiguration.Instance.EditorLevelExternalLink, Application.OpenedURLs.Last());

            Assert.Contains("scenes: Home\n", game.Run("tap GUIEditorLevelManager.OnGoBackButtonClickHandler\nwait 2\nscreen"));
        }
    }

    [Theory]
    [InlineData("tap GUIHomeManager.OnGiftButtonClickHandler", typeof(GUIGiftManager))]
    [InlineData("tap HomeMenuPanel.EditorButton", typeof(GUIEditorLevelManager))]
    public void BackThenEscapeBeforeTheSceneChangesLoadsHomeOnce(string open, System.Type screen)
    {
        using (GameSession game = new GameSession().Start())
        {
            game.Run(open + "\nwait 2");
            Component manager = EngineHost.LiveComponents(screen).Single();
            // Finds the single button whose click calls the open screen's
            // OnGoBackButtonClickHandler.
            UnityEngine.UI.Button back = EngineHost.LiveComponents(typeof(UnityEngine.UI.Button)).Cast<UnityEngine.UI.Button>().Single(b => EngineHost.Calls(b.onClick, manager, "OnGoBackButtonClickHandler"));
            int loads = 0;
            // Counts every scene load from here on through the static sceneLoaded event.
            System.Action<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> count = (scene, mode) => loads++;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += count;

            // The back button pressed, then Escape a frame later, before the exit has loaded Home.
            back.onClick.Invoke();
            // One engine frame passes between the click and the key, so both arrive while the exit
            // to Home is under way.
            EngineHost.Step();
            EngineHost.PressKey(KeyCode.Escape);
            string home = game.Run("wait 3\nscreen");
            // The counter is unsubscribed before the assertions, so a failure cannot leave it on
            // the static event.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= count;

            Assert.Contains("scenes: Home\n", home);
            // A single load shows that the Escape did not start a second exit.
            Assert.Equal(1, loads);
        }
    }

    /// <summary>A level finished on the play that the configured rate round asks about.</summary>
    private static GameSession AtTheLikeScreen()
    {
        GameSession game = new GameSession().Start();
        GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
        // Plays is one short of the rate round, so this finish brings it to the round; with a
        // round of 5, Plays goes from 4 to 5.
        GameManager.Instance.SlettersSaveGame.Plays = GameConfiguration.Instance.RoundQuantityToShowRate - 1;
        // Next on the star screen then opens the rating prompt that the tests answer.
        game.Run("tap HomeMenuPanel.PlayButton\n" + PlayLevel01 + "drag Piece#8 0 210\nwait 5\ntap GUILevelStarManager.OnNextButtonClick\nwait 3");
        return game;
    }

    [Fact]
    public void LikeAfterTheConfiguredPlaysSavesRatedAndOpensTheStore()
    {
        using (GameSession game = AtTheLikeScreen())
        {
            string words = game.Run("tap GUILikeManager.OnButtonLikeClickHandler\nwait 3\nscreen");

            Assert.True(GameManager.Instance.SlettersSaveGame.Rated);
            Assert.Equal("market://details?id=com.example.wordgame", Application.OpenedURLs.Last());
            // After the answer, the flow goes on to the Words preview.
            Assert.Contains(", Words\n", words);
        }
    }

    [Fact]
    public void DislikeYesSavesTheReasonSentAndOpensTheMail()
    {
        using (GameSession game = AtTheLikeScreen())
        {
            game.Run("tap GUILikeManager.OnButtonDislikeClickHandler\nwait 3");
            game.TapButton("Yes");
            string words = game.Run("wait 3\nscreen");

            Assert.True(GameManager.Instance.SlettersSaveGame.RateDislikeReasonSent);
            // Disliking sends the reason but does not mark the game rated.
            Assert.False(GameManager.Instance.SlettersSaveGame.Rated);
            Assert.StartsWith("mailto:" + GameConfiguration.Instance.ContactEmail + "?", Application.OpenedURLs.Last());
            Assert.Contains(", Words\n", words);
        }
    }

    [Fact]
    public void ShareFromTheStarScreenGivesTheScreenshotAndPhrase()
    {
        using (GameSession game = new GameSession().Start())
        {
            GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
            game.Run("tap HomeMenuPanel.PlayButton\n" + PlayLevel01 + "drag Piece#8 0 210\nwait 5");
            // The count is taken before the tap, since the share record may already hold entries
            // from other tests.
            int shared = UniShare.Shared.Count;

            game.Run("tap GUILevelStarManager.OnShareButtonClick");

            Assert.Equal(shared + 1, UniShare.Shared.Count);
            Assert.NotNull(UniShare.Shared.Last().Key);
            // The last entry pairs a screenshot key with a non-empty phrase.
            Assert.False(string.IsNullOrEmpty(UniShare.Shared.Last().Value));
        }
    }
}
