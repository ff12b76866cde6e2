/*
 * Encrypts and decrypts strings with DES. It turns a secret string into the 8-byte key and IV, and
 * exchanges ciphertext as Base64. The text is handled as UTF-16 while the secret is read as UTF-8.
 * Decrypt only recovers text made by Crypt with the same secret.
 */
using System.Security.Cryptography;
using System.Text;
using System;
public class KeyChainCrypto
{
    private static void GetKeys(string secret, out byte[] key, out byte[] iv)
    {
        // The key takes the first 8 secret bytes and pads with the last byte; the IV takes them in
        // reverse order and pads with the first. For "abc" the key is a,b,c,c,c,c,c,c and the IV
        // is c,b,a,a,a,a,a,a. An empty secret throws, since index -1 is read.
        var unicodeSecretBytes = Encoding.UTF8.GetBytes(secret);
        key = new byte[8];
        iv = new byte[8];

        for (int i = 0; i < key.Length; i++)
        {
            if (unicodeSecretBytes.Length <= i)
            {
                key[i] = unicodeSecretBytes[unicodeSecretBytes.Length - 1];
            }
            else
            {
                key[i] = unicodeSecretBytes[i];
            }
        }

        for (int i = 0; i < iv.Length; i++)
        {
            if (unicodeSecretBytes.Length - 1 - i < 0)
            {
                iv[i] = unicodeSecretBytes[0];
            }
            else
            {
                iv[i] = unicodeSecretBytes[unicodeSecretBytes.Length - 1 - i];
            }
        }
    }

    public static string Crypt(string text, string secret)
    {
        byte[] key, iv;
        GetKeys(secret, out key, out iv);

        using (SymmetricAlgorithm des = DES.Create())
        using (ICryptoTransform encryptor = des.CreateEncryptor(key, iv))
        {
            byte[] textInBytes = Encoding.Unicode.GetBytes(text);
            byte[] encryptedTextInBytes = encryptor.TransformFinalBlock(textInBytes, 0, textInBytes.Length);
            return Convert.ToBase64String(encryptedTextInBytes);
        }
    }

    public static string Decrypt(string text, string secret)
    {
        byte[] key, iv;
        GetKeys(secret, out key, out iv);

        using (SymmetricAlgorithm des = DES.Create())
        using (ICryptoTransform decryptor = des.CreateDecryptor(key, iv))
        {
            byte[] textInBytes = Convert.FromBase64String(text);
            byte[] decryptedTextInBytes = decryptor.TransformFinalBlock(textInBytes, 0, textInBytes.Length);
            return Encoding.Unicode.GetString(decryptedTextInBytes);
        }
    }
}
