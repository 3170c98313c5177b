using System;
using System.IO;
using System.Text;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// Base for CSV slip importers. It detects the file's encoding, reads all records, and then
    /// lets the subclass convert them.
    /// </summary>
    public abstract class BaseLeitorDeArquivosBoletoImportacao : BaseServicosFileHelpersImportacaoCsv
    {
        protected abstract ILayoutLeitorBoletoImportacao ConvertaListaDeRegistrosEmBoletoImportacao(
            object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso);

        /// <summary>
        /// Sets encoding and error mode on the shared engine on every call, so each file's detected
        /// encoding replaces the previous one.
        /// </summary>
        protected object[] ObtenhaListaDeRegistros(string nomeDoArquivo)
        {
            EngineDeGeracaoDoArquivo.Encoding = GetEncoding(nomeDoArquivo);
            // Any malformed line makes the whole read throw, so no partial record list is ever
            // returned.
            EngineDeGeracaoDoArquivo.ErrorMode = ErrorMode.ThrowException;
            return EngineDeGeracaoDoArquivo.ReadFile(nomeDoArquivo);
        }

        /// <summary>
        /// Opens the file and reads up to four leading bytes to choose an encoding. Each check
        /// compares those first bytes against a fixed pattern. When nothing matches, the result is
        /// UTF-8 if the whole file is valid UTF-8, otherwise ISO-8859-1.
        /// </summary>
        public static Encoding GetEncoding(string filename)
        {
            var bom = new byte[4];
            // Read may return fewer than four bytes for short files. The unread slots stay zero,
            // so the four-byte checks can still be evaluated.
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read)) file.Read(bom, 0, 4);

            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76)
                return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
                return Encoding.UTF8;
            if (bom[0] == 0x34 && bom[1] == 0x32 && bom[2] == 0x32 && bom[3] == 0x30)
                return Encoding.UTF8;
            if (bom[0] == 0x30 && bom[1] == 0x32 && bom[2] == 0x52 && bom[3] == 0x65)
                return Encoding.UTF8;
            if (bom[0] == 0x34 && bom[1] == 0x35 && bom[2] == 0x36 && bom[3] == 0x30)
                return Encoding.UTF8;
            if (bom[0] == 0x30 && bom[1] == 0x32 && bom[2] == 0x52 && bom[3] == 0x45)
                return Encoding.UTF8;
            if (bom[0] == 0xff && bom[1] == 0xfe)
                return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff)
                return Encoding.BigEndianUnicode; //UTF-16BE
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff)
                return Encoding.UTF32;
            // Fallback when no leading pattern matches: UTF-8 when the bytes are valid UTF-8,
            // otherwise ISO-8859-1.
            try
            {
                new UTF8Encoding(false, true).GetString(File.ReadAllBytes(filename));
                return Encoding.UTF8;
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding("ISO-8859-1");
            }
        }

        /// <summary>
        /// The file is opened twice, once to sniff the encoding and once by the engine. It must not
        /// change between the two reads.
        /// </summary>
        public ILayoutLeitorBoletoImportacao LeiaArquivo(string nomeDoArquivo, Action<int, int, string> progresso = null)
        {
            var listaDeRegistrosDoArquivo = ObtenhaListaDeRegistros(nomeDoArquivo);
            // Requires LayoutLeitorBoletoImportacao to be set beforehand, otherwise this throws a
            // NullReferenceException. Only the file name is stored, without the folder.
            LayoutLeitorBoletoImportacao.NomeAquivo = new FileInfo(nomeDoArquivo).Name;
            return ConvertaListaDeRegistrosEmBoletoImportacao(listaDeRegistrosDoArquivo, progresso);
        }
    }
}
