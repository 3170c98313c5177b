/*
 * Models a successful query response for a boleto payment: the debit account and card range, the
 * payment date, the total amount and authentication, plus lists of boleto items and refunds. The
 * constructor creates both lists empty, so a response without them can be iterated without a null
 * check. With Newtonsoft's default settings, an explicit null in the JSON still replaces them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoConsultaSucessoPagBbBoletoV10
    {
        public RetornoConsultaSucessoPagBbBoletoV10()
        {
            listaDevolucao = new List<DevolucaoSisPagV10>();
            listaPagamentos = new List<PagamentoBoleto>();
        }

        public string id { get; set; }
        public string estadoPagamento { get; set; }
        public string tipoCredito { get; set; }
        public string agenciaDebito { get; set; }
        public string contaCorrenteDebito { get; set; }
        public string digitoVerificadorContaCorrente { get; set; }
        public string inicioCartaoCredito { get; set; }
        public string fimCartaoCredito { get; set; }
        public string dataPagamento { get; set; }
        /// <summary>
        /// valorPagamento is a decimal, so an absent amount reads as 0. The item amounts in
        /// PagamentoBoleto stay strings and must be parsed by the caller.
        /// </summary>
        public decimal valorPagamento { get; set; }
        public string documentoDebito { get; set; }
        public string codigoAutenticacaoPagamento { get; set; }
        public string numeroDepositoJudicial { get; set; }
        public string codigoFinalidadeDOC { get; set; }
        public string codigoFinalidadeTED { get; set; }
        public List<PagamentoBoleto> listaPagamentos { get; set; }
        public List<DevolucaoSisPagV10> listaDevolucao { get; set; }
        /// <summary>
        /// JsonRetorno is only a slot for text a caller assigns, and nothing in this class fills
        /// it.
        /// </summary>
        public string JsonRetorno { get; set; }
    }

    public class PagamentoBoleto
    {
        public string codigo { get; set; }
        public string nossoDocumento { get; set; }
        public string seuDocumento { get; set; }
        public string tipoPessoaBeneficiario { get; set; }
        public string documentoBeneficiario { get; set; }
        public string nomeBeneficiario { get; set; }
        public string tipoPessoaPagador { get; set; }
        public string documentoPagador { get; set; }
        public string nomePagador { get; set; }
        public string tipoPessoaAvalista { get; set; }
        public string documentoAvalista { get; set; }
        public string nomeAvalista { get; set; }
        public string dataVencimento { get; set; }
        public string dataAgendamento { get; set; }
        public string valorNominal { get; set; }
        public string valorMoraMulta { get; set; }
        public string valorDesconto { get; set; }
        public string texto { get; set; }
    }
}
