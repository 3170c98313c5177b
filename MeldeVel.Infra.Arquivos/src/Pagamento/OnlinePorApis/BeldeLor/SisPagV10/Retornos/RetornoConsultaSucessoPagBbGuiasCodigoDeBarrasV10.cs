/*
 * Models a successful query response for a payment of barcode guides. It has the same header
 * fields as the other query responses, and its items hold code, receiver name, own number and
 * text. The constructor creates listaPagamentos and listaDevolucao empty, so a response lacking
 * them still yields empty lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoConsultaSucessoPagBbGuiasCodigoDeBarrasV10
    {
        public RetornoConsultaSucessoPagBbGuiasCodigoDeBarrasV10()
        {
            listaPagamentos = new List<PagamentoGuiasCodigoDeBarras>();
            listaDevolucao = new List<DevolucaoSisPagV10>();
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
        /// valorPagamento is a decimal, so a missing amount becomes 0 and a non-numeric one makes
        /// deserialization fail.
        /// </summary>
        public decimal valorPagamento { get; set; }
        public string documentoDebito { get; set; }
        public string codigoAutenticacaoPagamento { get; set; }
        public string numeroDepositoJudicial { get; set; }
        public string codigoFinalidadeDOC { get; set; }
        public string codigoFinalidadeTED { get; set; }
        public List<PagamentoGuiasCodigoDeBarras> listaPagamentos { get; set; }
        public List<DevolucaoSisPagV10> listaDevolucao { get; set; }
        /// <summary>
        /// JsonRetorno is a plain slot that nothing here fills.
        /// </summary>
        public string JsonRetorno { get; set; }
    }

    public class PagamentoGuiasCodigoDeBarras
    {
        public string codigo { get; set; }
        public string nomeRecebedor { get; set; }
        public string seuNumero { get; set; }
        public string texto { get; set; }
    }
}
