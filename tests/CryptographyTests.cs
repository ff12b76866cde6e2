/*
 * Checks that Cryptography round-trips a save-like JSON string under one password and does not
 * give it back under a different one.
 */
using System.Security.Cryptography;
using Xunit;

public class CryptographyTests
{
    private const string Save = "{\"Swap\":3,\"Hint\":2,\"FinishedLevels\":[1,2,3],\"muted\":true}";

    [Fact]
    public void AesRoundTripGivesBackTheText()
    {
        string encrypted = Cryptography.Encrypt(Save, "r@e@y@a@l@p");

        Assert.NotEqual(Save, encrypted);
        Assert.Equal(Save, Cryptography.Decrypt(encrypted, "r@e@y@a@l@p"));
    }

    [Fact]
    public void WrongPasswordDoesNotGiveBackTheText()
    {
        string encrypted = Cryptography.Encrypt<RijndaelManaged>(Save, "1@r@e@y@a@l@p", true);

        string decrypted;
        // A wrong password may throw while decrypting or may give other text; a thrown
        // CryptographicException is turned into null, so either outcome passes.
        try
        {
            decrypted = Cryptography.Decrypt<RijndaelManaged>(encrypted, "2@r@e@y@a@l@p", true);
        }
        catch (CryptographicException)
        {
            decrypted = null;
        }

        Assert.NotEqual(Save, decrypted);
    }
}
