/*
 * Models a successful query response for a GRU payment. It holds header fields about the debit and
 * authentication, a list of GRU items and a list of refunds. Unlike the other query response
 * classes, it has no constructor. listaPagamentos and listaDevolucao therefore stay null unless
 * the source supplies them, and callers must check them before iterating.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoConsultaSucessoPagBBGruV10
    {
        public string id { get; set; }
        public string estadoPagamento { get; set; }
        public string agenciaDebito { get; set; }
        public string contaCorrenteDebito { get; set; }
        public string digitoVerificadorContaCorrenteDebito { get; set; }
        public string inicioCartaoCredito { get; set; }
        public string fimCartaoCredito { get; set; }
        public string dataPagamento { get; set; }
        public decimal valorPagamento { get; set; }
        public string documentoDebito { get; set; }
        public string codigoAutenticacaoPagamento { get; set; }
        public List<PagamentoGruItem> listaPagamentos { get; set; }
        public List<DevolucaoSisPagV10> listaDevolucao { get; set; }
        /// <summary>
        /// JsonRetorno is only a slot for text a caller assigns, and nothing in this class fills
        /// it.
        /// </summary>
        public string JsonRetorno { get; set; }
    }

    public class PagamentoGruItem
    {
        public string codigo { get; set; }
        public string nomeRecebedor { get; set; }
        public string numeroReferencia { get; set; }
        public string mesAnoCompetencia { get; set; }
        public string dataVencimento { get; set; }
        public string identificacaoContribuinte { get; set; }
        /// <summary>
        /// Item amounts are decimals, so an absent value reads as 0 rather than null and cannot be
        /// told apart from an explicit zero.
        /// </summary>
        public decimal valorPrincipal { get; set; }
        public decimal valorDesconto { get; set; }
        public decimal valorOutroDeducao { get; set; }
        public decimal valorMulta { get; set; }
        public decimal valorJuroEncargo { get; set; }
        public decimal valorOutro { get; set; }
        public string texto { get; set; }
    }
}
