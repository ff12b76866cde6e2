/*
 * Checks where each Home button leads, with the tutorial finished or not, and that Escape on Home
 * quits.
 */
using System;
using System.IO;
using Xunit;

public class HomeTests
{
    [Theory]
    [InlineData(false, "tap HomeMenuPanel.PlayButton", "Tutorial")]
    [InlineData(true, "tap HomeMenuPanel.PlayButton", "MainMenu")]
    [InlineData(true, "tap HomeMenuPanel.SettingsButton", "Settings")]
    [InlineData(true, "tap HomeMenuPanel.StoreButton", "Shop")]
    [InlineData(true, "tap GUIHomeManager.OnGiftButtonClickHandler", "Gift")]
    [InlineData(true, "tap HomeMenuPanel.EditorButton", "Editor")]
    public void HomeButtonsOpenTheirScenes(bool finishedTutorial, string tap, string scene)
    {
        using (GameSession game = new GameSession().Start())
        {
            GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = finishedTutorial;

            // The trailing newline means the named scene is the only one listed, so a scene whose
            // name only starts the same way does not match.
            Assert.Contains("scenes: " + scene + "\n", game.Run(tap + "\nwait 2\nscreen"));
        }
    }

    [Fact]
    public void EscapeOnHomeQuits()
    {
        using (GameSession game = new GameSession().Start())
        {
            // Quitting shows only as a console line, so Console.Out is captured here and put back
            // in finally even if the command throws.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                game.Run("key escape");
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("Application.Quit", log.ToString());
        }
    }
}
