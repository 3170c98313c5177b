using System.Collections;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// Base of every credit-bureau remittance layout: the layout builds its records in file order
    /// from AdministracaoCredito, and the file is written through the FileHelpers engine.
    /// </summary>
    public abstract class BaseGerarArquivoRemessaAdminCredito : BaseServicosFileHelpers
    {
        /// <summary>
        /// Remittance data and transactions the records are built from.
        /// </summary>
        public AdministracaoCredito AdministracaoCredito { get; set; }

        protected abstract override IEnumerable CrieListaDeRegistros();

        /// <summary>
        /// Builds the records, writes them to the file, replacing any file with that name, and then
        /// lets the layout adjust the written file.
        /// </summary>
        public void GereArquivo(string nomeELocalDoArquivo)
        {
            var listaDeRegistros = CrieListaDeRegistros();
            EngineDeGeracaoDoArquivo.WriteFile(nomeELocalDoArquivo, listaDeRegistros);
            CorrigirArquivosQuandoNecessario(nomeELocalDoArquivo);
        }
    }
}
