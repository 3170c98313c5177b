/*
 * Models a successful query response for a normal DARF payment. It shares the debit, amount and
 * authentication fields of the boleto response, but its items carry only code, receiver name, own
 * number and text. Both lists start empty from the constructor, so iteration needs no null check
 * unless the source sets them to null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoConsultaSucessoPagBbDarfNormalV10
    {
        public RetornoConsultaSucessoPagBbDarfNormalV10()
        {
            listaDevolucao = new List<DevolucaoSisPagV10>();
            listaPagamentos = new List<PagamentoDarfNormal>();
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
        /// An absent valorPagamento reads as 0 because the property is a decimal.
        /// </summary>
        public decimal valorPagamento { get; set; }
        public string documentoDebito { get; set; }
        public string codigoAutenticacaoPagamento { get; set; }
        public string numeroDepositoJudicial { get; set; }
        public string codigoFinalidadeDOC { get; set; }
        public string codigoFinalidadeTED { get; set; }
        public List<PagamentoDarfNormal> listaPagamentos { get; set; }
        public List<DevolucaoSisPagV10> listaDevolucao { get; set; }
        public string JsonRetorno { get; set; }
    }

    public class PagamentoDarfNormal
    {
        public string codigo { get; set; }
        public string nomeRecebedor { get; set; }
        public string seuNumero { get; set; }
        public string texto { get; set; }
    }
}
