/*
 * Holds one adjustment or fee entry from the statement API, with every field kept as raw text.
 * PreencherDadosDaRespostaAjusteETarifa turns these fields into dates, amounts and installment
 * numbers. It picks credito or debito by the value of produto.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93.Retorno
{
    public class DetalhesDeAjusteETarifaV93
    {
        /// <summary>
        /// A nested list of the same type. The converter only walks the ajustesV9 list it is
        /// handed, so any ajustesV9 set on an individual entry is never read.
        /// </summary>
        public List<DetalhesDeAjusteETarifaV93> ajustesV9 { get; set; }
        public string dataVenda { get; set; }
        public string nsu { get; set; }
        public string autorizacao { get; set; }
        public string plano { get; set; }
        public string rede { get; set; }
        public string bandeira { get; set; }
        public string produto { get; set; }
        public string numeroLote { get; set; }
        public string areaCliente { get; set; }
        public string banco { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string codigoLojaErp { get; set; }
        public string codigoEstabelecimento { get; set; }
        public string statusConciliacao { get; set; }
        public string dataCreditoDebito { get; set; }
        public string credito { get; set; }
        public string debito { get; set; }
        public string historico { get; set; }
        public string mesReferencia { get; set; }
        public string tid { get; set; }
        public string tipoProduto { get; set; }
        public string codigoProduto { get; set; }
        public string parcela { get; set; }
    }
}
