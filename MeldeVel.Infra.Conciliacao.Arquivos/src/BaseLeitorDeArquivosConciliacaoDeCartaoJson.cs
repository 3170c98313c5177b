using System;
using System.IO;
using System.Text;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
    /// <summary>
    /// Base class for JSON readers: reads the whole file as text and passes it to the subclass for
    /// conversion.
    /// </summary>
    public abstract class BaseLeitorDeArquivosConciliacaoDeCartaoJson
    {
        private string _nomeDoArquivo;
        public IConciliacaoCartao ConciliacaoDeCartao { get; set; }
        public ILayoutDeConciliacaoDeCartao LayoutDeConciliacaoDeCartao { get; set; }

        virtual public IConciliacaoCartao LeiaArquivoDeRetorno(string nomeDoArquivo)
        {
            try
            {
                NomeDoArquivo = nomeDoArquivo;
                // The file is opened twice, once to sniff the encoding and once to read it all.
                var encoding = GetEncoding(nomeDoArquivo);
                string conteudo = File.ReadAllText(nomeDoArquivo, encoding);
                var conciliacaoDeCartao = ConvertaConteudoEmTransacaoCartao(conteudo);
                return conciliacaoDeCartao;
            }
            catch (Exception e)
            {
                // Only the innermost message is kept; the original exception and its stack trace
                // are dropped.
                throw new Exception(e.InnerException?.Message ?? e.Message);
            }
        }
        virtual public IConciliacaoCartao LeiaArquivoDeRetorno(string nomeDoArquivo, Stream conteudo)
        {
            try
            {
                NomeDoArquivo = nomeDoArquivo;
                var conciliacaoDeCartao = ConvertaConteudoEmTransacaoCartao(LerTexto(conteudo));
                return conciliacaoDeCartao;
            }
            catch (Exception e)
            {
                // Only the message is rethrown, without the original exception.
                throw new Exception(e.Message);
            }
        }

        protected abstract IConciliacaoCartao ConvertaConteudoEmTransacaoCartao(string conteudo);

        /// <summary>
        /// Encoding detection rewinds the stream to 0, so the whole content is read. leaveOpen
        /// keeps the caller's stream open.
        /// </summary>
        protected static string LerTexto(Stream conteudo)
        {
            var encoding = BaseLeitorDeArquivosConciliacaoDeCartaoJson.GetEncoding(conteudo);
            using (var reader = new StreamReader(conteudo, encoding,
                                 false, 1024, leaveOpen: true))
            {
                return reader.ReadToEnd();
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
                // Keeps only the file name, without the directory.
                _nomeDoArquivo = Path.GetFileName(value);
            }
        }

        /// <summary>
        /// Determines a text file's encoding by analyzing its byte order mark (BOM).
        /// Defaults to UTF-8 when detection of the text file's endianness fails.
        /// </summary>
        /// <param name="filename">The text file to analyze.</param>
        /// <returns>The detected encoding.</returns>
        public static Encoding GetEncoding(string filename)
        {
            // Read the BOM
            var bom = new byte[4];
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                file.Read(bom, 0, 4);
            }
            return ObterEncodingPeloBom(bom);
        }

        public static Encoding GetEncoding(Stream conteudo)
        {
            var bom = new byte[4];

            // The stream must be seekable. It is rewound both before and after the four bytes are
            // read.
            conteudo.Position = 0;
            // Read the BOM
            conteudo.Read(bom, 0, 4);
            // Reposition the stream
            conteudo.Position = 0;

            return ObterEncodingPeloBom(bom);
        }

        /// <summary>
        /// Based on the fixed-layout reader's rules: the first match wins, some checks look at leading
        /// digits rather than byte order marks, and the fallback is UTF-8.
        /// </summary>
        private static Encoding ObterEncodingPeloBom(byte[] bom)
        {
            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;

            if (bom[0] == '0' && bom[1] == '0' && bom[2] == '0' && bom[3] == '5') return Encoding.UTF8;
            if (bom[0] == '0' && bom[1] == '3' && bom[2] == '0' && bom[3] == '0') return Encoding.UTF8;

            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;

            if (bom[0] == 'A' && bom[1] == '0' && bom[2] == '0' && bom[3] == '0') return Encoding.UTF8; // Arquivos de DOC TED Bradesco 
            if (bom[0] == '0' && bom[1] == '0' && bom[2] == '0' && bom[3] == '0') return Encoding.UTF8; // Arquivos de conciliacao Bradesco

            return Encoding.UTF8;
        }
    }
}
