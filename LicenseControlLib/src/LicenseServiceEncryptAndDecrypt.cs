using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LicenseControlLib
{
    /// <summary>
    /// AES-256 over UTF-8 text, keyed by the SHA-256 of the given key, with a random IV stored in
    /// front of the cipher text; the result is Base64. Empty text stays empty.
    /// </summary>
    public static class LicenseServiceEncryptAndDecrypt
    {
        public static string Encrypt(string texto, string chave)
        {
            if (string.IsNullOrEmpty(texto))
                return string.Empty;

            using (var aes = CriarAes(chave))
            using (var saida = new MemoryStream())
            {
                saida.Write(aes.IV, 0, aes.IV.Length);
                using (var cifra = new CryptoStream(saida, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(texto);
                    cifra.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(saida.ToArray());
            }
        }

        /// <summary>
        /// Throws CryptographicException or FormatException when the text was not made by Encrypt
        /// with the same key.
        /// </summary>
        public static string Decrypt(string textoCifrado, string chave)
        {
            if (string.IsNullOrEmpty(textoCifrado))
                return string.Empty;

            var bytes = Convert.FromBase64String(textoCifrado);
            using (var aes = CriarAes(chave))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(bytes, iv, iv.Length);
                aes.IV = iv;
                using (var decifra = aes.CreateDecryptor())
                {
                    var texto = decifra.TransformFinalBlock(bytes, iv.Length, bytes.Length - iv.Length);
                    return Encoding.UTF8.GetString(texto);
                }
            }
        }

        private static Aes CriarAes(string chave)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(chave ?? string.Empty));
            }
            return aes;
        }
    }
}
