/*
 * Encrypt and Decrypt hand their arguments unchanged to generic overloads, picking AesManaged as
 * the cipher; the private settings here are shared with those overloads.
 */
using System.Security.Cryptography;

public static partial class Cryptography
{
    private static int _iterations = 2;
    private static int _keySize = 256;
    private static string _hash = "SHA1";
    
    private static string _salt = "SALT_PLACEHOLDER";
    private static string _vector = "VECTOR_PLACEHOLD";

    /// <summary>
    /// The trailing flag is passed straight through to the generic overload.
    /// </summary>
    public static string Encrypt(string value, string password, bool encrypt = true)
    {
        return Encrypt<AesManaged>(value, password, encrypt);
    }

    public static string Decrypt(string value, string password, bool decrypt = true)
    {
        return Decrypt<AesManaged>(value, password, decrypt);
    }
}
