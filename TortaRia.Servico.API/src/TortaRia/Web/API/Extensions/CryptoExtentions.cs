/*
 * Turns a string into Base64 of a random Rijndael IV followed by its ciphertext, and back again.
 * Encrypt writes the IV first and Decrypt reads it back, so both calls need the same key string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TortaRia.Web.API.Extensions;

public static class CryptoExtentions
{
    public static string Decrypt(this string text, string criptKey)
    {
        // The key is the string's UTF-8 bytes and must total 16, 24 or 32 bytes, or the decryptor
        // cannot be created.
        var keyProvider = Encoding.UTF8.GetBytes(criptKey);
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var cipherTextBytes = Convert.FromBase64String(text);

        using var stream = new MemoryStream(cipherTextBytes);
        var crypto = new RijndaelManaged();
        // O IV vem à frente do texto cifrado (ver Encrypt)
        var saltProvider = new byte[crypto.BlockSize / 8];
        // The default 128-bit block gives a 16-byte IV, and input shorter than that throws
        // EndOfStreamException.
        stream.ReadExactly(saltProvider);
        using var decryptStream = new CryptoStream(stream, crypto.CreateDecryptor(keyProvider, saltProvider), CryptoStreamMode.Read);
        using (var reader = new StreamReader(decryptStream, true))
        {
            return reader.ReadToEnd();
        }
    }

    public static string Encrypt(this string text, string cryptKey)
    {
        var keyProvider = Encoding.UTF8.GetBytes(cryptKey);

        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var cipherTextBytes = Encoding.UTF8.GetBytes(text);
        using var stream = new MemoryStream(cipherTextBytes.Length);
        var crypto = new RijndaelManaged();
        // Um IV aleatório a cada mensagem, gravado à frente do texto cifrado
        crypto.GenerateIV();
        stream.Write(crypto.IV);
        using (var cs = new CryptoStream(stream, crypto.CreateEncryptor(keyProvider, crypto.IV), CryptoStreamMode.Write))
        {
            cs.Write(cipherTextBytes, 0, cipherTextBytes.Length);
            // Writes the padded last block before the buffer is read below.
            cs.FlushFinalBlock();
            cs.Close();
            return Convert.ToBase64String(stream.ToArray());
        }
    }
}
