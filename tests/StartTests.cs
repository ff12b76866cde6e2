/*
 * Checks how a GameSession starts from its data directory. A fresh start shows Home and writes
 * data.sav. A second start on the same directory reads every edited save field back. A
 * hand-written older save is migrated and rewritten with Version 1.4.0. UTCTime follows a local
 * HTTP server's GetUTCTime answer when one is configured, and otherwise the device clock. Each
 * session is disposed at the end of its using block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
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
            // data.sav exists straight after the first start, with no explicit save call in the
            // test.
            Assert.True(File.Exists(Path.Combine(game.DataDir, "data.sav")));
        }
    }

    [Fact]
    public void TheSaveIsReadBackWholeOnTheNextStart()
    {
        string dataDir;
        string deviceId;
        // A fixed UTC stamp lets the gift queue be compared exactly after the round trip.
        DateTime stamp = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
        using (GameSession game = new GameSession().Start())
        {
            dataDir = game.DataDir;
            SaveGame save = GameManager.Instance.SlettersSaveGame;
            deviceId = save.UniqueDeviceID;
            save.FinishedLevels.Add(1);
            save.Hint = 1;
            save.Moves = 7;
            save.GroupsWon[1] = 2;
            save.HintsUsedByLevel[3] = 4;
            save.PersistedLevels[2] = new PersistedLevel { Map = "AB", Layout = new List<PieceType> { PieceType.Heavy }, MovesTotal = 5 };
            // The second gift has a null time, so the round trip must keep a null DateTime? as
            // null.
            save.Gifts = new Queue<KeyValuePair<int, DateTime?>>(new[] { new KeyValuePair<int, DateTime?>(2, stamp), new KeyValuePair<int, DateTime?>(3, null) });
            // The fields above were changed after start, so they are written out explicitly before
            // the session closes.
            GameManager.Instance.LocalSaveGame();
        }
        // With these two files gone, the device id check below shows the id still comes back on
        // the next start.
        File.Delete(Path.Combine(dataDir, "android_id"));
        File.Delete(Path.Combine(dataDir, "keychain.json"));

        using (GameSession game = new GameSession(dataDir).Start())
        {
            SaveGame save = GameManager.Instance.SlettersSaveGame;

            // A fresh start shows 0 here, so 15 shows the reloaded save was applied to the screen.
            Assert.Contains("your WITS IS 15", game.Run("screen"));
            Assert.Equal(deviceId, save.UniqueDeviceID);
            Assert.Equal(new[] { 1, 7 }, new[] { (int)save.Hint, (int)save.Moves });
            Assert.Equal(2, save.GroupsWon[1]);
            Assert.Equal(4, save.HintsUsedByLevel[3]);
            Assert.Equal(new object[] { "AB", PieceType.Heavy, 5 }, new object[] { save.PersistedLevels[2].Map, save.PersistedLevels[2].Layout[0], save.PersistedLevels[2].MovesTotal });
            Assert.Equal(new[] { new KeyValuePair<int, DateTime?>(2, stamp), new KeyValuePair<int, DateTime?>(3, null) }, save.Gifts.ToArray());
        }
    }

    [Theory]
    [InlineData("1.3.9", 3)]
    [InlineData("beta", 0)]
    [InlineData(null, 0)]
    public void AnOlderSaveIsMigratedOnStart(string version, int hint)
    {
        // Each case gets its own empty temp directory, so no save from another test is read.
        string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        string hintStamp = DateTime.UtcNow.AddHours(-1).ToString("o");
        // The Version is "1.3.9", the non-numeric "beta", or absent, with muted in its place. The
        // HINT reward stamp is one hour old and the SWAP stamp is far older.
        File.WriteAllText(Path.Combine(dataDir, "data.sav"), "{\"HasFinishedTutorial\":true,\"Hint\":0,\"Swap\":1,\"UniqueDeviceID\":\"old-device\",\"Plays\":7,\"Rated\":true,"
            + "\"PersistedLevels\":{\"2\":{\"Map\":\"x\"}},\"RewardedVideoDaily\":{\"SWAP\":{\"Key\":\"2020-01-01T00:00:00Z\",\"Value\":2},\"HINT\":{\"Key\":\"" + hintStamp + "\",\"Value\":1}},"
            + (version == null ? "\"muted\":false}" : "\"Version\":\"" + version + "\"}"));

        using (GameSession game = new GameSession(dataDir).Start())
        {
            SaveGame save = GameManager.Instance.SlettersSaveGame;

            Assert.Contains("scenes: Home", game.Run("screen"));
            // Only the 1.3.9 save ends with Hint 3 and HasFinishedTutorial false. The beta and
            // versionless saves keep Hint 0 and the tutorial finished.
            Assert.Equal(hint, (int)save.Hint);
            Assert.Equal(hint == 0, save.HasFinishedTutorial);
            Assert.Equal(1, (int)save.Swap);
            Assert.Equal("old-device", save.UniqueDeviceID);
            // Migration drops persisted boards and resets Plays and Rated, while Swap and the
            // device id carry over.
            Assert.Empty(save.PersistedLevels);
            Assert.Equal(0, save.Plays);
            Assert.False(save.Rated);
            // Group 1 ends up unlocked even though the old save lists no groups.
            Assert.Contains(1, save.UnlockedGroups);
            // The old SWAP count is reset to 0, while the HINT count stamped an hour ago keeps its
            // 1.
            Assert.Equal(0, save.RewardedVideoDaily["SWAP"].Value);
            Assert.Equal(1, save.RewardedVideoDaily["HINT"].Value);
            // The migrated save is written back to disk carrying the new version.
            Assert.Contains("\"Version\":\"1.4.0\"", File.ReadAllText(Path.Combine(dataDir, "data.sav")));
        }
    }

    [Fact]
    public void TimeComesFromTheServerElseFromTheDeviceClock()
    {
        // With no server configured, UTCTime must fall between the clock readings taken before and
        // after the start.
        DateTime before = DateTime.UtcNow;
        using (new GameSession().Start())
        {
            Assert.InRange(TimeStampManager.Instance.UTCTime, before, DateTime.UtcNow);
        }

        // Binding to port 0 lets the OS pick a free port, which is read and released for
        // HttpListener to use.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (HttpListener server = new HttpListener())
        {
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener stops at the end of its using block, and
                    // that ends this loop.
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    // Only paths ending in GetUTCTime get status 200 and the body; any other
                    // request gets 404 with an empty body.
                    bool time = context.Request.Url.AbsolutePath.EndsWith("GetUTCTime");
                    byte[] body = Encoding.UTF8.GetBytes("{\"ResponseMessage\":\"SUCCESS\",\"Now\":\"2001-02-03T04:05:06Z\"}");
                    context.Response.StatusCode = time ? 200 : 404;
                    context.Response.OutputStream.Write(body, 0, time ? body.Length : 0);
                    context.Response.Close();
                }
            });

            DateTime started = DateTime.UtcNow;
            // The second constructor argument pairs a host name with the local server's base URL.
            using (new GameSession(null, "game-backend.example=http://127.0.0.1:" + port).Start())
            {
                // The server's moment runs on with the device clock after it was fetched.
                DateTime fetched = new DateTime(2001, 2, 3, 4, 5, 6);
                System.Threading.Thread.Sleep(50);
                // UTCTime must lie between the fetched moment plus the 50 ms slept and the fetched
                // moment plus all wall time since just before the start. For example, with 300 ms
                // elapsed it must fall between fetched+50 ms and fetched+300 ms.
                Assert.InRange(TimeStampManager.Instance.UTCTime, fetched.AddMilliseconds(50), fetched + (DateTime.UtcNow - started));
            }
        }
    }
}
