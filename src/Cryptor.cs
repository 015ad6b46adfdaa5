/*
 * Encrypts and decrypts bytes or UTF-8 strings with Rijndael. Both the key and the IV are derived
 * from a password through PBKDF2 (Rfc2898DeriveBytes), with the InitVector bytes as the salt.
 * Encryption and decryption rebuild the same key and IV, so the matching password gives the plain
 * bytes back.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;

internal static class Cryptor
{
    private static byte[] InitVector
    {
        get
        {
            return Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");
        }
    }

    private static byte[] ConvertByte(string str)
    {
        return Encoding.UTF8.GetBytes(str);
    }

    private static string ConvertByte(byte[] b)
    {
        return Encoding.UTF8.GetString(b);
    }

    /// <summary>
    /// Encrypt as much data bytes as you wish.
    /// </summary>
    private static byte[] EncryptByte(string data, string password)
    {
        return EncryptByte(ConvertByte(data), password);
    }

    private static byte[] EncryptByte(byte[] plain, string password)
    {
        Rijndael rijndael = Rijndael.Create();
        Rfc2898DeriveBytes pwdBytesProv = new Rfc2898DeriveBytes(password, InitVector);

        // The key and IV come from one derived stream: the first 32 bytes make a 256-bit key and
        // the next 16 make the IV, one Rijndael block. DecryptByte must read them in this same
        // order to get the same pair.
        rijndael.Key = pwdBytesProv.GetBytes(32);
        rijndael.IV = pwdBytesProv.GetBytes(16);
        MemoryStream encryptionBuffer = new MemoryStream();

        CryptoStream encryptor = new CryptoStream(encryptionBuffer, rijndael.CreateEncryptor(), CryptoStreamMode.Write);
        encryptor.Write(plain, 0, plain.Length);
        // Closing the CryptoStream writes the final padded block, so reading the buffer before
        // this would lose the last block.
        encryptor.Close();

        return encryptionBuffer.ToArray();
    }

    /// <summary>
    /// Decrypt, return as string
    /// </summary>
    private static string DecryptToString(byte[] data, string password)
    {
        return ConvertByte(DecryptByte(data, password));
    }

    private static byte[] DecryptByte(byte[] cipher, string password)
    {
        Rijndael rijndael = Rijndael.Create();
        Rfc2898DeriveBytes pwdBytes = new Rfc2898DeriveBytes(password, InitVector);

        rijndael.Key = pwdBytes.GetBytes(32);
        rijndael.IV = pwdBytes.GetBytes(16);

        MemoryStream decryptionBuffer = new MemoryStream();
        CryptoStream decryptor = new CryptoStream(decryptionBuffer, rijndael.CreateDecryptor(), CryptoStreamMode.Write);
        decryptor.Write(cipher, 0, cipher.Length);
        decryptor.Close();

        return decryptionBuffer.ToArray();
    }
}
