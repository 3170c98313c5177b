using System;
using System.IO;
using System.Text;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Base of every billing return layout: the file is parsed into its records by the FileHelpers
    /// engine, and the layout turns them into occurrences on the account.
    /// </summary>
    public abstract class BaseLeitorDeArquivosCobranca : BaseServicosFileHelpers
    {
        /// <summary>
        /// Account that receives the file data and the occurrences read.
        /// </summary>
        public ContaCorrenteCobranca ContaCorrenteCobranca { get; set; }

        /// <summary>
        /// Reads the whole file; any malformed record stops the read with an exception, so a file
        /// is never imported partly. The progress callback may be null.
        /// </summary>
        public ContaCorrenteCobranca LeiaArquivo(string nomeELocalDoArquivo, Action<int, int, string> progresso = null)
        {
            CorrigirArquivosQuandoNecessario(nomeELocalDoArquivo);
            ContaCorrenteCobranca.NomeArquivo = nomeELocalDoArquivo;

            EngineDeGeracaoDoArquivo.Encoding = ObterEncoding(nomeELocalDoArquivo);
            EngineDeGeracaoDoArquivo.ErrorMode = ErrorMode.ThrowException;
            var listaDeRegistros = EngineDeGeracaoDoArquivo.ReadFile(nomeELocalDoArquivo);

            return ConvertaListaDeRegistrosEmOcorrenciaCobranca(listaDeRegistros, progresso);
        }

        protected abstract ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso);

        /// <summary>
        /// A file with a UTF-8 byte order mark is read as UTF-8; bank files without it are read as
        /// Latin-1, so accented letters keep one column each.
        /// </summary>
        private static Encoding ObterEncoding(string nomeDoArquivo)
        {
            var bom = new byte[3];
            using (var arquivo = new FileStream(nomeDoArquivo, FileMode.Open, FileAccess.Read))
            {
                arquivo.Read(bom, 0, 3);
            }

            return bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf ? Encoding.UTF8 : Encoding.GetEncoding("ISO-8859-1");
        }
    }
}
