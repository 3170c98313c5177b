/*
 * Shapes for the installment listing the reader consumes: a page of TransacaoParcela entries plus
 * paging and summary data. Each entry gives the identifiers, timestamp, amounts, installment
 * position (Split) and status used to build one card transaction.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30.Retornos
{
    public class TransacaoParcela
    {
        public string resource { get; set; }
        public int id { get; set; }
        public string transaction_id { get; set; }
        public string order_number { get; set; }
        public long date { get; set; }
        /// <summary>
        /// amount, rounded to two places, becomes ValorLiquido; integral_amount becomes ValorVenda
        /// and the per-installment net value.
        /// </summary>
        public decimal amount { get; set; }
        public decimal compromissed { get; set; }
        public bool blocked { get; set; }
        public TypeEntry type_entry { get; set; }
        public decimal integral_amount { get; set; }
        public Split split { get; set; }
        public RetornoStatusYapayV30 status { get; set; }
        public RetornoPaginaYapayV30 pagination { get; set; }
    }

    public class RetornoTransacaoParcelasYapayV30
    {
        public string resource { get; set; }
        public RetornoPaginaYapayV30 pagination { get; set; }
        public List<TransacaoParcela> data { get; set; }
        public RetornoOpcaoYapayV30 options { get; set; }
    }

    public class Split
    {
        /// <summary>
        /// current 1 selects ValorLiquidoParcela1; total becomes NumeroDeParcelas.
        /// </summary>
        public int current { get; set; }
        public int total { get; set; }
    }    
    
    public class TypeEntry
    {
        public int id { get; set; }
        public string name { get; set; }
    }    
}
