/*
 * Base for statement readers: it fixes the reading sequence and leaves each subclass to turn the
 * parsed records into a statement. LeiaArquivo first runs CorrigirArquivosQuandoNecessario on the
 * file. It then guesses the text encoding from the leading bytes and sets the inherited
 * FileHelpers engine to throw on any bad line. Finally it reads all records and passes them to
 * ConvertaListaDeRegistrosEmExtratoArquivo. The caller sets ExtratoArquivo before reading so the
 * subclass can fill that object.
 */
using System.IO;
using System.Text;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
    /// <summary>
    /// Classe utilizada para ler os arquivos de extrato
    /// </summary>
    public abstract class ExtratoBaseLeitorDeArquivos : BaseServicosFileHelpers
    {
        /// <summary>
        /// Statement that receives the file data and the entries read.
        /// </summary>
        public ExtratoArquivo ExtratoArquivo { get; set; }

        /// <summary>
        /// Each layout implements this, receiving the records exactly as the engine returned them.
        /// </summary>
        protected abstract ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato);

        protected object[] ObtenhaListaDeRegistros(string nomeDoArquivo)
        {
            EngineDeGeracaoDoArquivo.Encoding = GetEncoding(nomeDoArquivo);
            // ThrowException makes the first line that fails to parse abort the whole read instead
            // of being skipped.
            EngineDeGeracaoDoArquivo.ErrorMode = ErrorMode.ThrowException;
            return EngineDeGeracaoDoArquivo.ReadFile(nomeDoArquivo);
        }

        /// <summary>
        /// Opens the file a separate time only to inspect up to four leading bytes; the result is
        /// applied to the engine before the full read.
        /// </summary>
        public static System.Text.Encoding GetEncoding(string filename)
        {
            // Read the BOM
            var byteOrderMarkBuffer = new byte[4];
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                // A file shorter than four bytes leaves the remaining buffer entries at zero, and
                // those zeros take part in the checks below.
                file.Read(byteOrderMarkBuffer, 0, 4);
            }

            // Analyze the BOM
            if (byteOrderMarkBuffer[0] == 0x2b && byteOrderMarkBuffer[1] == 0x2f && byteOrderMarkBuffer[2] == 0x76) return Encoding.UTF7;
            if (byteOrderMarkBuffer[0] == 0xef && byteOrderMarkBuffer[1] == 0xbb && byteOrderMarkBuffer[2] == 0xbf) return Encoding.UTF8;
            if (byteOrderMarkBuffer[0] == 0x30 && byteOrderMarkBuffer[1] == 0x20 && byteOrderMarkBuffer[2] == 0x20 && byteOrderMarkBuffer[3] == 0x20) return Encoding.UTF8;
            if (byteOrderMarkBuffer[0] == 0x37 && byteOrderMarkBuffer[1] == 0x34 && byteOrderMarkBuffer[2] == 0x38 && byteOrderMarkBuffer[3] == 0x30) return Encoding.UTF8;
            if (byteOrderMarkBuffer[0] == 0x37 && byteOrderMarkBuffer[1] == 0x35 && byteOrderMarkBuffer[2] == 0x36 && byteOrderMarkBuffer[3] == 0x30) return Encoding.UTF7;
            if (byteOrderMarkBuffer[0] == 0x34 && byteOrderMarkBuffer[1] == 0x32 && byteOrderMarkBuffer[2] == 0x32 && byteOrderMarkBuffer[3] == 0x30) return Encoding.UTF8;
            if (byteOrderMarkBuffer[0] == 0x30 && byteOrderMarkBuffer[1] == 0x38 && byteOrderMarkBuffer[2] == 0x34 && byteOrderMarkBuffer[3] == 0x30) return Encoding.UTF8;
            if (byteOrderMarkBuffer[0] == 0x31 && byteOrderMarkBuffer[1] == 0x33 && byteOrderMarkBuffer[2] == 0x36 && byteOrderMarkBuffer[3] == 0x30) return Encoding.UTF8;
            // The checks run in order and the first match wins, so these two-byte tests apply only
            // when no earlier pattern matched.
            if (byteOrderMarkBuffer[0] == 0xff && byteOrderMarkBuffer[1] == 0xfe) return Encoding.Unicode;
            if (byteOrderMarkBuffer[0] == 0xfe && byteOrderMarkBuffer[1] == 0xff) return Encoding.BigEndianUnicode;
            if (byteOrderMarkBuffer[0] == 0x00 && byteOrderMarkBuffer[1] == 0x00 && byteOrderMarkBuffer[2] == 0xfe && byteOrderMarkBuffer[3] == 0xff) return Encoding.UTF32;
            // A file whose leading bytes match none of the patterns, including an empty file, is
            // read as ASCII.
            return Encoding.ASCII;
        }

        public IExtratoArquivo LeiaArquivo(string nomeDoArquivo)
        {
            // Runs before the encoding check and the read, so any change it makes to the file is
            // what gets parsed.
            CorrigirArquivosQuandoNecessario(nomeDoArquivo);
            object[] listaDeRegistrosDoArquivoDeDda = ObtenhaListaDeRegistros(nomeDoArquivo);

            return ConvertaListaDeRegistrosEmExtratoArquivo(listaDeRegistrosDoArquivoDeDda);
        }
    }
}
