/*
 * Models a successful GRU payment submission. Its header uses the names quantidadeTotal and
 * valorTotal and a pagamentos list, where the other submission responses use lancamentos, so code
 * reading these responses must use the matching names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoSucessoPagBbGruV10
    {
        public int numeroRequisicao { get; set; }
        public int estadoRequisicao { get; set; }
        public int quantidadeTotal { get; set; }
        public decimal valorTotal { get; set; }
        public int quantidadeTotalValido { get; set; }
        public decimal valorTotalValido { get; set; }
        /// <summary>
        /// pagamentos has no default and is null when absent.
        /// </summary>
        public List<PagamentoGru> pagamentos { get; set; }
    }

    public class PagamentoGru
    {
        /// <summary>
        /// Each PagamentoGru starts with an empty erros list.
        /// </summary>
        public PagamentoGru()
        {
            erros = new List<string>();
        }

        /// <summary>
        /// idPagamento takes the place of the codigoIdentificadorPagamento used by the other entry
        /// types.
        /// </summary>
        public string idPagamento { get; set; }
        public string nomeRecebedor { get; set; }
        public string codigoBarras { get; set; }
        public string dataVencimento { get; set; }
        public string dataPagamento { get; set; }
        public decimal valorPagamento { get; set; }
        public string numeroDocumentoDebito { get; set; }
        public string descricaoPagamento { get; set; }
        public string numeroReferencia { get; set; }
        public string mesAnoCompetencia { get; set; }
        public string idContribuinte { get; set; }
        /// <summary>
        /// The breakdown amounts are decimals, so absent values read as 0.
        /// </summary>
        public decimal valorPrincipal { get; set; }
        public decimal valorDesconto { get; set; }
        public decimal valorOutraDeducao { get; set; }
        public decimal valorMulta { get; set; }
        public decimal valorJuroEncargo { get; set; }
        public decimal valorOutrosAcrescimos { get; set; }
        public string indicadorMovimentoAceito { get; set; }
        public List<string> erros { get; set; }
    }
}
