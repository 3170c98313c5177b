/*
 * Reads a bank return file into a ContaCorrente. LeiaArquivoDeRetorno first calls
 * ObtenhaListaDeRegistros, which sets up the FileHelpers engine inherited from
 * BaseServicosFileHelpers with the encoding found by GetEncoding and with strict error handling,
 * then reads every record. It then passes the untyped record array to the subclass's
 * ConvertaListaDeRegistrosEmContaCorrente. The engine is shared instance state, so its encoding
 * and error mode are set again before each ReadFile.
 */
using System.Text;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
    public abstract class BaseLeitorDeArquivosDeRetorno : BaseServicosFileHelpers
    {
        /// <summary>
        /// ContaCorrente sets this to itself when it gets the reader through the factory; nothing
        /// in this class reads it.
        /// </summary>
        public ContaCorrente ContaCorrente { get; set; }

        protected object[] ObtenhaListaDeRegistros(string nomeDoArquivo)
        {
            // The encoding must be set before ReadFile. GetEncoding opens the file on its own, so
            // every read touches the file twice.
            this.EngineDeGeracaoDoArquivo.Encoding = GetEncoding(nomeDoArquivo);
            // With ThrowException, any malformed line aborts the whole read instead of being
            // skipped, so the converter never receives a partial record list.
            this.EngineDeGeracaoDoArquivo.ErrorMode = ErrorMode.ThrowException;
            var listaDeRegistros = this.EngineDeGeracaoDoArquivo.ReadFile(nomeDoArquivo);
            return listaDeRegistros;
        }

        /// <summary>
        /// Função que detecta o encoding de um arquivo do tipo txt, doc, xls...
        /// </summary>
        /// <param name="filename">Nome do arquivo retornado pelo contas a pagar</param>
        public static Encoding GetEncoding(string filename)
        {
            // Only the first four bytes are inspected. The count returned by Read is ignored, so
            // for a shorter file the unread slots stay zero and are compared as zeros below.
            byte[] bom = new byte[4];

            using (var file = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                file.Read(bom, 0, 4);
            }

            // The checks run in order and the first match wins, so the four-byte patterns are
            // tested before the two-byte Unicode marks.
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return System.Text.Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return System.Text.Encoding.UTF8;
            // Besides byte-order marks, several fixed four-byte file starts are also mapped to
            // UTF-8.
            if (bom[0] == 0x30 && bom[1] == 0x32 && bom[2] == 0x52 && bom[3] == 0x65) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x34 && bom[1] == 0x32 && bom[2] == 0x32 && bom[3] == 0x30) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x34 && bom[1] == 0x35 && bom[2] == 0x36 && bom[3] == 0x30) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x31 && bom[1] == 0x33 && bom[2] == 0x36 && bom[3] == 0x30) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x30 && bom[1] == 0x33 && bom[2] == 0x37 && bom[3] == 0x30) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x37 && bom[1] == 0x35 && bom[2] == 0x36 && bom[3] == 0x30) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x37 && bom[1] == 0x35 && bom[2] == 0x32 && bom[3] == 0x30) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x30 && bom[1] == 0x32 && bom[2] == 0x52 && bom[3] == 0x45) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x41 && bom[1] == 0x52 && bom[2] == 0x45 && bom[3] == 0x43) return System.Text.Encoding.UTF8;
            if (bom[0] == 0x00 && bom[1] == 0x00 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;
            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode;
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode;

            // Any file that matches none of the patterns, including an empty one, is read as
            // ASCII.
            return Encoding.ASCII;
        }

        public ContaCorrente LeiaArquivoDeRetorno(string nomeDoArquivo)
        {
            var listaDeRegistros = this.ObtenhaListaDeRegistros(nomeDoArquivo);
            var contaCorrente = this.ConvertaListaDeRegistrosEmContaCorrente(listaDeRegistros);
            return contaCorrente;
        }

        /// <summary>
        /// Subclasses turn the record objects produced by the engine into a ContaCorrente.
        /// LeiaArquivoDeRetorno returns whatever they build without further checks.
        /// </summary>
        protected abstract ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno);
    }
}
