/*
 * Compares files by content: each side is hashed with MD5 and the lowercase hex digests are
 * compared. Path strings are first checked for being non-empty and existing on disk. Any missing
 * file makes the comparison return false rather than throw.
 */
namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System.IO;
    using System.Security.Cryptography;

    public static class ExtencoesParaArquivos
    {
        public static bool VerificaSeOArquivoExiste(this string fileName) => !string.IsNullOrEmpty(fileName) && File.Exists(fileName);

        /// <summary>
        /// Returns false unless both paths exist. Otherwise one MD5 instance hashes fileName and
        /// then fileCompare, and the two hex strings are compared with ordinal equality. A file
        /// compared with itself, or two copies with identical bytes, gives true.
        /// </summary>
        public static bool VerificaSeOsArquivosSaoIguais(this string fileName, string fileCompare)
        {
            if (!fileName.VerificaSeOArquivoExiste()) return false;
            if (!fileCompare.VerificaSeOArquivoExiste()) return false;

            using (var md5 = MD5.Create())
            {
                using (FileStream file = File.OpenRead(fileName))
                {
                    var hash = md5.ComputeHash(file);
                    var hashString = System.BitConverter.ToString(hash).Replace("-", "").ToLower();

                    using (FileStream Compare = File.OpenRead(fileCompare))
                    {
                        var hashCompare = md5.ComputeHash(Compare);
                        var hashStringCompare = System.BitConverter.ToString(hashCompare).Replace("-", "").ToLower();

                        return hashStringCompare.Equals(hashString);
                    }
                }
            }
        }


        /// <summary>
        /// The stream is hashed from its current position to its end, so a stream that was just
        /// written must be rewound first or only the unread tail is hashed. Only the path is
        /// checked for existence.
        /// </summary>
        public static bool VerificaSeOArquivoExisteESaoIguais(this MemoryStream fileName, string fileCompare)
        {
            if (!fileCompare.VerificaSeOArquivoExiste()) return false;

            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(fileName);
                var hashString = System.BitConverter.ToString(hash).Replace("-", "").ToLower();

                using (FileStream Compare = File.OpenRead(fileCompare))
                {
                    var hashCompare = md5.ComputeHash(Compare);
                    var hashStringCompare = System.BitConverter.ToString(hashCompare).Replace("-", "").ToLower();

                    return hashStringCompare.Equals(hashString);
                }
            }
        }
    }
}
