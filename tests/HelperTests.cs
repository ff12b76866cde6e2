using UnityEngine;
using Xunit;

public class HelperTests
{
    [Fact]
    public void PersistenceAndKeychainKeepWhatWasSaved()
    {
        using (new GameSession())
        {
            PersistenceManager.Instance.Save(new Player { Score = 7, Swaps = 2, Rated = true });
            Player player = PersistenceManager.Instance.Load();
            Assert.Equal(7, player.Score);
            Assert.Equal(2, player.Swaps);
            Assert.True(player.Rated);

            Assert.Equal(string.Empty, KeychainSystem.LoadSave().DeviceUniqueID);
            KeychainSystem.SaveData(new KeychainData { DeviceUniqueID = "device-1" });
            Assert.Equal("device-1", KeychainSystem.LoadSave().DeviceUniqueID);
        }
    }

    [Theory]
    [InlineData("a secret long enough")]
    [InlineData("abc")]
    public void KeyChainCryptoRoundTrips(string secret)
    {
        string crypted = KeyChainCrypto.Crypt("{\"DeviceUniqueID\":\"dé-1\"}", secret);

        Assert.NotEqual("{\"DeviceUniqueID\":\"dé-1\"}", crypted);
        Assert.Equal("{\"DeviceUniqueID\":\"dé-1\"}", KeyChainCrypto.Decrypt(crypted, secret));
    }

    [Fact]
    public void EmailUtilOpensTheContactMailtoWithTheBodyEscaped()
    {
        using (new GameSession())
        {
            EmailUtil.SendEmail("it is slow");

            GameConfiguration conf = GameConfiguration.Instance;
            Assert.Equal("mailto:" + conf.ContactEmail + "?subject=" + conf.ContactSubject + "&body=it%20is%20slow", Application.OpenedURLs[Application.OpenedURLs.Count - 1]);
        }
    }
}
