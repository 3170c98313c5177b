/*
 * Models a successful query response for a GPS payment: the shared debit, amount and
 * authentication fields plus GPS items and refunds. The constructor creates both lists empty, so
 * callers can iterate them when the source omits them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoConsultaSucessoPagBbGpsV10
    {
        public RetornoConsultaSucessoPagBbGpsV10()
        {
            listaDevolucao = new List<DevolucaoSisPagV10>();
            listaPagamentos = new List<PagamentoGps>();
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
        public decimal valorPagamento { get; set; }
        public string documentoDebito { get; set; }
        public string codigoAutenticacaoPagamento { get; set; }
        public string numeroDepositoJudicial { get; set; }
        public string codigoFinalidadeDOC { get; set; }
        public string codigoFinalidadeTED { get; set; }
        public List<PagamentoGps> listaPagamentos { get; set; }
        public List<DevolucaoSisPagV10> listaDevolucao { get; set; }
        /// <summary>
        /// JsonRetorno is not set anywhere within this class.
        /// </summary>
        public string JsonRetorno { get; set; }
    }

    public class PagamentoGps
    {
        public string codigo { get; set; }
        public string tipoContribuinte { get; set; }
        public string identificacaoContribuinte { get; set; }
        public string identificacaoGPS { get; set; }
        public string mesAnoCompetencia { get; set; }
        /// <summary>
        /// The INSS and monetary update amounts are strings, so summing them or comparing them with
        /// valorPagamento needs parsing by the caller. An absent field is null, not zero.
        /// </summary>
        public string valorINSS { get; set; }
        public string valorAtualizacaoMonetaria { get; set; }
        public string texto { get; set; }
    }
}
