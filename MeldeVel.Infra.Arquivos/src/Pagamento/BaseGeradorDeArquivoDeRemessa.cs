using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
    /// <summary>
    /// Base of every payment remittance layout: the layout builds its records in file order from
    /// the account's payments, and the file is written through the FileHelpers engine.
    /// </summary>
    public abstract class BaseGeradorDeArquivoDeRemessa : BaseServicosFileHelpers
    {
        /// <summary>
        /// Paying account, its payments and the remittance data the records are built from.
        /// </summary>
        public ContaCorrente ContaCorrente { get; set; }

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

        /// <summary>
        /// The account's payments whose modality is one of those given, in their original order.
        /// </summary>
        protected List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(IEnumerable<EnumModalidadesDePagamentoGenerico> modalidades)
        {
            return ContaCorrente.ListaDePagamentos.Where(c => modalidades.Contains(c.ModalidadeDePagamento)).ToList();
        }
    }
}
