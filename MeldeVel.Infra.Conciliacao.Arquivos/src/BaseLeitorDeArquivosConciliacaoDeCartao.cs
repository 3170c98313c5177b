/*
 * Reads card reconciliation return files with a FileHelpers multi-record engine and passes the
 * parsed records to a subclass for conversion. Each read sets NomeDoArquivo and picks an encoding
 * from the first four bytes. It then sets the inherited engine to throw on bad records, parses the
 * file or stream, and calls ConvertaListaDeRegistrosEmTransacaoCartao. The engine is reused across
 * reads, so each read resets Encoding and ErrorMode before parsing. Stream input must be seekable,
 * because encoding detection sets Position.
 */
using System;
using System.IO;
using System.Text;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
    public abstract class BaseLeitorDeArquivosConciliacaoDeCartao : BaseServicosFileHelpersConciliacaoDeCartao
    {
        private string _nomeDoArquivo;

        /// <summary>
        /// Realiza a leitura usando a FileHelper
        /// </summary>
        protected object[] ObtenhaListaDeRegistros(string nomeDoArquivo)
        {
            NomeDoArquivo = nomeDoArquivo;
            // Encoding is set on the shared engine on every call, so it matches the file being
            // read now and not a file read earlier.
            EngineDeGeracaoDoArquivo.Encoding = BaseLeitorDeArquivosConciliacaoDeCartao.GetEncoding(nomeDoArquivo);
            // ThrowException makes FileHelpers stop at the first record that fails to parse
            // instead of collecting the errors.
            EngineDeGeracaoDoArquivo.ErrorMode = ErrorMode.ThrowException;
            return EngineDeGeracaoDoArquivo.ReadFile(nomeDoArquivo);
        }

        protected object[] ObtenhaListaDeRegistros(string nomeDoArquivo, Stream conteudo)
        {
            NomeDoArquivo = nomeDoArquivo;
            // GetEncoding leaves the stream at position 0, so the reader below starts at the first
            // byte wherever the caller left it.
            EngineDeGeracaoDoArquivo.Encoding = BaseLeitorDeArquivosConciliacaoDeCartao.GetEncoding(conteudo);
            EngineDeGeracaoDoArquivo.ErrorMode = ErrorMode.ThrowException;
            // BOM detection in StreamReader is off, so the encoding chosen above is the one used;
            // leaveOpen keeps the caller's stream open after the reader is disposed.
            using (var reader = new StreamReader(conteudo, EngineDeGeracaoDoArquivo.Encoding,
                                 false, 1024, leaveOpen: true))
            {
                return EngineDeGeracaoDoArquivo.ReadStream(reader);
            }
        }

        protected string NomeDoArquivo
        {
            get
            {
                return _nomeDoArquivo;
            }
            set
            {
                // Keeps only the name part, so a value of "dir/ret.txt" is stored as "ret.txt".
                _nomeDoArquivo = Path.GetFileName(value);
            }
        }

        /// <summary>
        /// Determines a text file's encoding by analyzing its byte order mark (BOM).
        /// Defaults to ASCII when detection of the text file's endianness fails.
        /// </summary>
        /// <param name="filename">The text file to analyze.</param>
        /// <returns>The detected encoding.</returns>
        public static Encoding GetEncoding(string filename)
        {
            // Read the BOM
            var bom = new byte[4];
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                // Read may return fewer than four bytes for a short file; the unread slots stay
                // zero and are compared like any other value.
                file.Read(bom, 0, 4);
            }
            return ObterEncodingPeloBom(bom);
        }

        public static Encoding GetEncoding(Stream conteudo)
        {
            var bom = new byte[4];

            conteudo.Position = 0;
            // Read the BOM
            conteudo.Read(bom, 0, 4);
            // Reposition the stream
            conteudo.Position = 0;

            return ObterEncodingPeloBom(bom);
        }

        private static Encoding ObterEncodingPeloBom(byte[] bom)
        {
            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;

            // The first match wins, and these checks and the later character checks look at
            // leading ASCII text, not byte order marks. A file starting "0005" gives UTF-8, while
            // one starting "1234" falls through to ASCII.
            if (bom[0] == '0' && bom[1] == '0' && bom[2] == '0' && bom[3] == '5') return Encoding.UTF8;
            if (bom[0] == '0' && bom[1] == '3' && bom[2] == '0' && bom[3] == '0') return Encoding.UTF8;

            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;

            if (bom[0] == 'A' && bom[1] == '0' && bom[2] == '0' && bom[3] == '0') return Encoding.UTF8; // Arquivos de DOC TED Bradesco 
            if (bom[0] == '0' && bom[1] == '0' && bom[2] == '0' && bom[3] == '0') return Encoding.UTF8; // Arquivos de conciliacao Bradesco

            return Encoding.ASCII;
        }

        virtual public IConciliacaoCartao LeiaArquivoDeRetorno(string nomeDoArquivo)
        {
            try
            {
                var listaDeRegistroDoArquivoDeRetorno = ObtenhaListaDeRegistros(nomeDoArquivo);
                var conciliacaoDeCartao = ConvertaListaDeRegistrosEmTransacaoCartao(listaDeRegistroDoArquivoDeRetorno);
                return conciliacaoDeCartao;
            }
            catch (Exception e)
            {
                // Only the inner message is kept when there is one; the new exception carries
                // neither the original type nor the inner exception.
                string errMsg = e.InnerException == null ? e.Message : e.InnerException.Message;
                throw new Exception(errMsg);
            }
        }
        virtual public IConciliacaoCartao LeiaArquivoDeRetorno(string nomeDoArquivo, Stream conteudo)
        {
            try
            {
                var listaDeRegistroDoArquivoDeRetorno = ObtenhaListaDeRegistros(nomeDoArquivo, conteudo);
                var conciliacaoDeCartao = ConvertaListaDeRegistrosEmTransacaoCartao(listaDeRegistroDoArquivoDeRetorno);
                return conciliacaoDeCartao;
            }
            catch (Exception e)
            {
                // Unlike the path overload, this keeps the outer message and attaches the original
                // exception as inner.
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Subclasses turn the engine's record array into the reconciliation result that
        /// LeiaArquivoDeRetorno returns.
        /// </summary>
        protected abstract IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno);

        protected static string LerTexto(Stream conteudo)
        {
            // Rewinds the stream and reads all of it as text in the detected encoding, leaving the
            // stream open.
            var encoding = GetEncoding(conteudo);
            using (var reader = new StreamReader(conteudo, encoding,
                                 false, 1024, leaveOpen: true))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
