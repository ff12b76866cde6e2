using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartReachesHomeAndWritesTheSave()
    {
        using (GameSession game = new GameSession().Start())
        {
            string screen = game.Run("screen");

            Assert.Contains("scenes: Home", screen);
            Assert.Contains("your WITS IS 0", screen);
            Assert.True(File.Exists(Path.Combine(game.DataDir, "data.sav")));
        }
    }
}
