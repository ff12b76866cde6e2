/*
 * Runs the game against a local GameServer to check registration, level statistics, save upload
 * and download, the cached player count, receipt checks, and identity kept across sessions.
 * HostMap points the game's backend host at the server's port. Await turns a callback-style
 * coroutine into a value by running the engine for one second. Sessions that pass a data directory
 * reuse an earlier session's files.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using Xunit;

public class ServerTests
{
    private const string PlayLevel01 = "tap GUIHomeManager.OnPlayButtonClickHandler\nwait 3\ntap TutorialCanvas.OnPressSkip\nwait 5\ndrag Piece#8 0 210\nwait 5";

    private static string HostMap(GameServer server)
    {
        // Maps the backend host name to the loopback address at the server's port; the session
        // takes this as its host map.
        return "game-backend.example=http://127.0.0.1:" + server.Port;
    }

    private static T Await<T>(Func<UnityAction<T>, IEnumerator> request)
    {
        // If the callback has not fired within the one-second run, the default value comes back: 0
        // for long, null for string.
        T result = default(T);
        GameManager.Instance.StartCoroutine(request(r => result = r));
        EngineHost.Run(1f);
        return result;
    }

    [Fact]
    public void APlayerRegistersFinishesALevelAndASecondDeviceGetsTheSave()
    {
        using (GameServer server = GameServer.Start(0))
        {
            using (GameSession game = new GameSession(hostMap: HostMap(server)).Start())
            {
                SaveGame save = GameManager.Instance.SlettersSaveGame;
                // Starting registers the device, so the server knows the save's token as player1.
                Assert.Equal("player1", server.Tokens[save.Token]);

                Assert.Contains("scenes: LevelStar", game.Run(PlayLevel01 + "\nscreen"));
                Assert.Equal(1, server.LevelPlayers[1]);
                Assert.Contains(server.Statistics, s => s.LevelID == 1 && s.PlayerID == save.UniqueDeviceID);
                // The uploaded save is encrypted; decrypting it with the save's own password shows
                // the finished level.
                string uploaded = Cryptography.Decrypt<RijndaelManaged>(server.Saves["player1"], save.PasswordToEncrypt, true);
                Assert.Contains("\"FinishedLevels\":[1]", uploaded);

                string token = save.Token;
                GameManager.Instance.StartCoroutine(ServerManager.Instance.GetUserToken());
                game.Run("wait 1");
                // Asking for a token again issues a new one tied to the same player.
                Assert.NotEqual(token, save.Token);
                Assert.Equal("player1", server.Tokens[save.Token]);
            }

            using (GameSession second = new GameSession(hostMap: HostMap(server)).Start())
            {
                // A fresh data directory on the same server downloads the stored save instead of
                // starting empty.
                Assert.Contains("your WITS IS 15", second.Run("screen"));
                Assert.Contains("\"FinishedLevels\":[1]", File.ReadAllText(Path.Combine(second.DataDir, "data.sav")));
            }
        }
    }

    [Fact]
    public void ThePlayersCountIsCachedForOfflineUseElseTheFallback()
    {
        using (GameServer server = GameServer.Start(0))
        using (GameSession game = new GameSession(hostMap: HostMap(server)).Start())
        {
            Level first = LevelsRegister.Instance.AllLevels().First(l => l.Id == 1);
            Level other = LevelsRegister.Instance.AllLevels().First(l => l.Id != 1);
            GameManager.Instance.StartCoroutine(ServerManager.Instance.LevelUp(first, l => { }));
            game.Run("wait 1");

            Assert.Equal(1, Await<long>(cb => ServerManager.Instance.Players(first, cb)));
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", GameSession.Offline);
            // With the host map set offline, the count for level 1 still comes back from the cache
            // filled by the online call.
            Assert.Equal(1, Await<long>(cb => ServerManager.Instance.Players(first, cb)));
            // A level never counted online falls back to 150.
            Assert.Equal(150, Await<long>(cb => ServerManager.Instance.Players(other, cb)));
        }
    }

    [Fact]
    public void TheStoresOwnReceiptIsAccepted()
    {
        // The store's test state is cleared before and after the test so that purchases do not
        // carry over between tests.
        StandInStore.ClearForTest();
        using (GameServer server = GameServer.Start(0))
        using (GameSession game = new GameSession(hostMap: HostMap(server)).Start())
        {
            string receipt = null;
            IAPStoreManager.Instance.OnStorePurchaseComplete += p => receipt = p.receipt;
            // Payment is prepared before the purchase starts, and the receipt is caught from the
            // completion event.
            StandInStore.PayForTest("5_moves");
            IAPStoreManager.Instance.InitiatePurchase("5_moves");
            game.Run("wait 1");

            Assert.Equal("5_moves", Await<string>(cb => ServerManager.Instance.AddInAppPurchase(new AddInAppPurchaseRequest { Receipt = receipt, ProductID = "5_moves" }, cb)));
        }
        StandInStore.ClearForTest();
    }

    [Fact]
    public void TheFirstStartLogsInToFacebookAndSavesThePlayersIdOnce()
    {
        string dataDir;
        using (GameSession game = new GameSession().Start())
        {
            dataDir = game.DataDir;
            Assert.Equal("player1", GameManager.Instance.SlettersSaveGame.FacebookID);
            Assert.Equal(string.Empty, GameManager.Instance.SlettersSaveGame.Token);
        }
        using (new GameSession(dataDir).Start())
        {
            // The second start, on the same data directory, does not log in again.
            Assert.False(Facebook.Unity.FB.IsLoggedIn);
        }
    }

    [Fact]
    public void TheDeviceIdIsStableOnADevice()
    {
        string dataDir;
        string id;
        using (GameSession game = new GameSession().Start())
        {
            dataDir = game.DataDir;
            id = GameManager.Instance.SlettersSaveGame.UniqueDeviceID;
        }
        // Only the save file is deleted, and the id that comes back on the next start must be the
        // same.
        File.Delete(Path.Combine(dataDir, "data.sav"));

        using (new GameSession(dataDir).Start())
        {
            Assert.Equal(id, GameManager.Instance.SlettersSaveGame.UniqueDeviceID);
        }
    }
}
