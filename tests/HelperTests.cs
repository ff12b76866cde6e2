/*
 * Checks that a saved Player's score, swaps and rated flag come back on load, and that
 * KeyChainCrypto round-trips JSON with an accented character for a long secret and for a
 * three-letter one.
 */
using Xunit;

public class HelperTests
{
    [Fact]
    public void PersistenceKeepsWhatWasSaved()
    {
        // The session is never started; it only gives a fresh data folder and a reset engine.
        using (new GameSession())
        {
            PersistenceManager.Instance.Save(new Player { Score = 7, Swaps = 2, Rated = true });
            Player player = PersistenceManager.Instance.Load();
            Assert.Equal(7, player.Score);
            Assert.Equal(2, player.Swaps);
            Assert.True(player.Rated);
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
}
