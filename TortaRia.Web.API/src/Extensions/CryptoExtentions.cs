/*
 * Encrypts strings to Base64 and decrypts them back with Rijndael under a UTF-8 key. Encrypt
 * writes a random IV ahead of the ciphertext, and Decrypt reads that IV back before decrypting the
 * rest.
 */
using System.Security.Cryptography;
using System.Text;

namespace TortaRia.Web.API.Extensions;

// Metodos de Criptografia
public static class CryptoExtentions
{
    public static string Decrypt(this string text, string criptKey)
    {
        // The UTF-8 key must total 16, 24 or 32 bytes, so a 16-character ASCII key works; other
        // lengths make the transform creation throw.
        var key = Encoding.UTF8.GetBytes(criptKey);

        if (string.IsNullOrEmpty(text)) return string.Empty;
        var toEncryptArray = Convert.FromBase64String(text);
        using var ms = new MemoryStream(toEncryptArray);
        var alg = new RijndaelManaged();
        // O IV vem à frente do texto cifrado (ver Encrypt)
        var iv = new byte[alg.BlockSize / 8];
        // With the default 128-bit block this reads the first 16 bytes; ReadExactly throws if the
        // decoded input is shorter.
        ms.ReadExactly(iv);
        using var cs = new CryptoStream(ms, alg.CreateDecryptor(key, iv), CryptoStreamMode.Read);
        using var sr = new StreamReader(cs);
        return sr.ReadToEnd();
    }

    public static string Encrypt(this string text, string cryptKey)
    {
        var key = Encoding.UTF8.GetBytes(cryptKey);

        if (string.IsNullOrEmpty(text)) return string.Empty;
        var toEncryptArray = Encoding.UTF8.GetBytes(text);
        using var ms = new MemoryStream(toEncryptArray.Length);

        var alg = new RijndaelManaged();
        // Um IV aleatório a cada mensagem, gravado à frente do texto cifrado
        alg.GenerateIV();
        ms.Write(alg.IV);
        using var cs = new CryptoStream(ms, alg.CreateEncryptor(key, alg.IV), CryptoStreamMode.Write);
        cs.Write(toEncryptArray, 0, toEncryptArray.Length);
        // FlushFinalBlock adds the padding, so 5 bytes of text become 16 IV bytes plus one 16-byte
        // block: 32 bytes, or 44 Base64 characters.
        cs.FlushFinalBlock();
        cs.Close();
        return Convert.ToBase64String(ms.ToArray());
    }
}
