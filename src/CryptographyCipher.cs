using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The cipher half of Cryptography: text is encrypted with the algorithm T in CBC mode under a
/// key derived from the password and _salt (PBKDF2 with _hash and _iterations, _keySize bits),
/// the IV taken from _vector, and carried as Base64.
/// </summary>
public static partial class Cryptography
{
    /// <summary>
    /// With encrypt false the value is returned unchanged.
    /// </summary>
    public static string Encrypt<T>(string value, string password, bool encrypt) where T : SymmetricAlgorithm, new()
    {
        if (!encrypt)
        {
            return value;
        }
        using (T cipher = new T())
        using (ICryptoTransform encryptor = CreateTransform(cipher, password, true))
        {
            byte[] plain = Encoding.UTF8.GetBytes(value);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    /// <summary>
    /// With decrypt false the value is returned unchanged. A wrong password throws a
    /// CryptographicException (or, rarely, gives other text).
    /// </summary>
    public static string Decrypt<T>(string value, string password, bool decrypt) where T : SymmetricAlgorithm, new()
    {
        if (!decrypt)
        {
            return value;
        }
        using (T cipher = new T())
        using (ICryptoTransform decryptor = CreateTransform(cipher, password, false))
        {
            byte[] encrypted = Convert.FromBase64String(value);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));
        }
    }

    private static ICryptoTransform CreateTransform(SymmetricAlgorithm cipher, string password, bool encrypt)
    {
        byte[] salt = Encoding.ASCII.GetBytes(_salt);
        byte[] key = Rfc2898DeriveBytes.Pbkdf2(password, salt, _iterations, new HashAlgorithmName(_hash), _keySize / 8);
        byte[] vector = Encoding.ASCII.GetBytes(_vector);
        cipher.Mode = CipherMode.CBC;
        cipher.Padding = PaddingMode.PKCS7;
        return encrypt ? cipher.CreateEncryptor(key, vector) : cipher.CreateDecryptor(key, vector);
    }
}
