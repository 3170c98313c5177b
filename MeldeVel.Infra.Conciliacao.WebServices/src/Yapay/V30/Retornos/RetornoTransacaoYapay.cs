/*
 * Plain data holders for a paged reply of received transactions, with no logic of their own.
 * RetornoTransacaoRecebidoYapayV30 holds a resource name, paging, options and a list of
 * TransacaoRecebido entries. Each entry carries ids, amounts, a type entry, a split and a status.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30.Retornos
{
    public class TransacaoRecebido
    {
        public string resource { get; set; }
        public int id { get; set; }
        public string transaction_id { get; set; }
        public string order_number { get; set; }
        /// <summary>
        /// The date is kept as a raw long, not a DateTime, so any caller that needs a date must
        /// convert it itself.
        /// </summary>
        public long date { get; set; }
        public decimal amount { get; set; }
        public decimal compromissed { get; set; }
        public bool blocked { get; set; }
        public TypeEntry type_entry { get; set; }
        public decimal integral_amount { get; set; }
        public Split split { get; set; }
        public RetornoStatusYapayV30 status { get; set; }
    }

    public class RetornoTransacaoRecebidoYapayV30
    {
        public string resource { get; set; }
        public RetornoPaginaYapayV30 pagination { get; set; }
        public List<TransacaoRecebido> data { get; set; }
        public RetornoOpcaoYapayV30 options { get; set; }
    }
}
