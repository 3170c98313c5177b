/*
 * Extension methods that turn a string into Base64 ciphertext with Rijndael in its default mode
 * and back again. Both methods derive their parameters the same way, so Decrypt reverses Encrypt
 * only when it is given the same key string. Null or empty input returns an empty string in both
 * directions.
 */
using System.Security.Cryptography;
using System.Text;

namespace TortaRia.Web.API.Extensions;

// Metodos de Criptografia
public static class CryptoExtentions
{
    public static string Decrypt(this string text, string criptKey)
    {
        // The caller's key bytes go in as the first argument of CreateDecryptor, which is the
        // cipher key, so their UTF-8 length must be 16, 24 or 32 bytes. The fixed literal is
        // passed as the IV.
        var iv = Encoding.UTF8.GetBytes(criptKey);
        var key = Encoding.UTF8.GetBytes("IV_PLACEHOLDER16");

        if (string.IsNullOrEmpty(text)) return string.Empty;
        // Text that is not Base64 throws a FormatException here; a mismatched key usually fails
        // later, when the padding is checked during reading.
        var toEncryptArray = Convert.FromBase64String(text);
        using var ms = new MemoryStream(toEncryptArray);
        var alg = new RijndaelManaged();
        using var cs = new CryptoStream(ms, alg.CreateDecryptor(iv, key), CryptoStreamMode.Read);
        using var sr = new StreamReader(cs);
        return sr.ReadToEnd();
    }

    public static string Encrypt(this string text, string cryptKey)
    {
        var iv = Encoding.UTF8.GetBytes(cryptKey);
        var key = Encoding.UTF8.GetBytes("IV_PLACEHOLDER16");

        if (string.IsNullOrEmpty(text)) return string.Empty;
        var toEncryptArray = Encoding.UTF8.GetBytes(text);
        using var ms = new MemoryStream(toEncryptArray.Length);

        var alg = new RijndaelManaged();
        using var cs = new CryptoStream(ms, alg.CreateEncryptor(iv, key), CryptoStreamMode.Write);
        cs.Write(toEncryptArray, 0, toEncryptArray.Length);
        // FlushFinalBlock writes the padded final block before the buffer is read. ToArray still
        // returns the bytes after the stream is closed.
        cs.FlushFinalBlock();
        cs.Close();
        return Convert.ToBase64String(ms.ToArray());
    }
}
