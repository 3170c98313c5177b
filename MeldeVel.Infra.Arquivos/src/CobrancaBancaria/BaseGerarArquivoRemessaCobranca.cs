using System.Collections;
using System.Text;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Base of every billing remittance layout: the layout builds its records in file order from
    /// the account's documents, and the file is written through the FileHelpers engine.
    /// </summary>
    public abstract class BaseGerarArquivoRemessaCobranca : BaseServicosFileHelpers
    {
        /// <summary>
        /// Account, documents and remittance data the records are built from.
        /// </summary>
        public ContaCorrenteCobranca ContaCorrenteCobranca { get; set; }

        protected abstract override IEnumerable CrieListaDeRegistros();

        /// <summary>
        /// Builds the records, writes them to the file, replacing any file with that name, and then
        /// lets the layout adjust the written file.
        /// </summary>
        public void GereArquivo(string nomeELocalDoArquivo)
        {
            var listaDeRegistros = CrieListaDeRegistros();
            // A bank's file carries no byte-order mark: Latin-1, as the readers take a file without one.
            EngineDeGeracaoDoArquivo.Encoding = Encoding.GetEncoding("ISO-8859-1");
            EngineDeGeracaoDoArquivo.WriteFile(nomeELocalDoArquivo, listaDeRegistros);
            CorrigirArquivosQuandoNecessario(nomeELocalDoArquivo);
        }
    }
}
