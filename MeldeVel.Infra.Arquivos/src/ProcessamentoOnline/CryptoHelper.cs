/*
 * Encrypts and decrypts strings with AES using a key held in a static field, and exchanges the
 * ciphertext as Base64 text. Encryption writes the text through a StreamWriter and a CryptoStream
 * into memory, and decryption reverses those steps, so both sides must use the same key and IV for
 * a round trip. DecryptStringAndNotError accepts values that may be either encrypted or plain.
 */
using System;
using System.Security.Cryptography;
using System.IO;


namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public class CryptoHelper
    {
        // Chave de criptografia pré-definida (deve ter o tamanho correto para o algoritmo)
        private static string _secretKey = "CHAVE_SECRETA_PLACEHOLDER_32BYTE";

        /// <summary>
        /// Criptografa uma string usando o algoritmo AES
        /// </summary>
        /// <param name="plainText">Texto a ser criptografado</param>
        /// <returns>Texto criptografado em Base64</returns>
        public static string EncryptString(string plainText)
        {
            // Null and empty input both return empty, and DecryptString maps empty back to empty,
            // so an empty value survives a round trip unchanged.
            if (string.IsNullOrEmpty(plainText))
            {
                return string.Empty;
            }

            // Gerar IV fixo para facilitar a descriptografia
            byte[] iv = new byte[16]; // IV zerado

            byte[] encrypted;
            using (Aes aesAlg = Aes.Create())
            {
                // The key is rebuilt from the string on every call. AES accepts only 16-, 24- or
                // 32-byte keys, so if the UTF-8 length of the string changes, setting Key throws.
                aesAlg.Key = System.Text.Encoding.UTF8.GetBytes(_secretKey);
                aesAlg.IV = iv;

                // Aes.Create defaults to CBC with PKCS7 padding, so the output length is the UTF-8
                // length rounded up to the next 16-byte block. For example, 5 bytes become 16 and
                // 16 bytes become 32.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                        // ToArray runs after the StreamWriter is disposed, which flushes the
                        // CryptoStream and writes the final padded block. MemoryStream.ToArray
                        // still works after the stream is closed.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Converter o resultado para Base64 para torná-lo "imprimível"
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Descriptografa uma string criptografada com AES
        /// </summary>
        /// <param name="cipherText">Texto criptografado em Base64</param>
        /// <returns>Texto descriptografado</returns>
        public static string DecryptString(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }

            // Usar IV fixo (mesmo utilizado na encriptação)
            byte[] iv = new byte[16]; // IV zerado

            // Text that is not valid Base64 throws FormatException here, before any decryption.
            byte[] buffer = Convert.FromBase64String(cipherText);

            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = System.Text.Encoding.UTF8.GetBytes(_secretKey);
                aesAlg.IV = iv;

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msDecrypt = new MemoryStream(buffer))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // A wrong key or corrupted data normally shows up as a
                            // CryptographicException from padding removal during this read.
                            return srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tenta descriptografar qualquer valor passado, se ele já estiver descriptografado entao retorna ele mesmo se não dará erro
        /// </summary>
        /// <param name="strValue">Texto descriptografado</param>
        /// <returns>Texto descriptografado</returns>
        public static string DecryptStringAndNotError(string strValue)
        {
            // Any exception from DecryptString, whether from Base64 parsing or from decryption,
            // makes the method return the input unchanged. The input comes back as is only when
            // decryption fails.
            try
            {
                return DecryptString(strValue);
            }
            catch (Exception)
            {
                return strValue;
            }
        }
    }
}
