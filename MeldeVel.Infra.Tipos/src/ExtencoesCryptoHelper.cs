namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Encrypts the keys and passwords that the add-on stores (AES, Base64 text). The IV is fixed,
    /// so the same text always gives the same cipher text and stored values can be compared.
    /// </summary>
    public static class ExtencoesCryptoHelper
    {
        private static readonly byte[] Chave = Encoding.UTF8.GetBytes("CHAVE_EXTENSOES_PLACEHOLDER_32BY");
        private static readonly byte[] Iv = new byte[16];

        /// <summary>
        /// Null or empty gives an empty text.
        /// </summary>
        public static string EncryptString(this string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return string.Empty;

            using (var aes = Aes.Create())
            using (var cifrador = aes.CreateEncryptor(Chave, Iv))
            {
                var bytes = Encoding.UTF8.GetBytes(texto);
                return Convert.ToBase64String(cifrador.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string DecryptString(this string textoCriptografado)
        {
            if (string.IsNullOrEmpty(textoCriptografado))
                return string.Empty;

            using (var aes = Aes.Create())
            using (var decifrador = aes.CreateDecryptor(Chave, Iv))
            {
                var bytes = Convert.FromBase64String(textoCriptografado);
                return Encoding.UTF8.GetString(decifrador.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>
        /// A text that is not encrypted (not Base64, not whole blocks, or not of this key) comes back as
        /// it is; Mono reports a Base64 text of no whole block as an ArgumentException.
        /// </summary>
        public static string DecryptStringAndNotError(this string texto)
        {
            try
            {
                return texto.DecryptString();
            }
            catch (Exception)
            {
                return texto;
            }
        }
    }
}
