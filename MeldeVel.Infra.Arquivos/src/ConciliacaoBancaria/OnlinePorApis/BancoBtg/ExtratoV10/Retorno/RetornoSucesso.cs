/*
 * Success reply of the bank statement API: an account id plus a list of transactions. Each
 * transaction has a date, a credit/debit indicator, a type, a description, an amount and a
 * currency. It also links the counterpart account (tax id, bank, branch, number, status) and free
 * tags for order and customer. Property names match the JSON keys so a deserializer can fill them
 * directly.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV10.Retorno
{
    public class RetornoSucessoBancoBtgExtratoV14
    {
        public string accountId { get; set; }
        public List<Transaction> transactions { get; set; }
    }
    
    public class RelatedParty
    {
        public string taxId { get; set; }
        public string bankCode { get; set; }
        public string type { get; set; }
        public string currency { get; set; }
        public string branchCode { get; set; }
        public string number { get; set; }
        public string status { get; set; }
    }

    public class Tags
    {
        public string order { get; set; }
        public string customer { get; set; }
    }

    public class Transaction
    {
        public string transactionId { get; set; }
        /// <summary>
        /// Nullable, so a missing timestamp stays null, whereas date is non-nullable and falls back
        /// to default(DateTime) when absent.
        /// </summary>
        public DateTime? dateTime { get; set; }
        public DateTime date { get; set; }
        public string creditDebitIndicator { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public RelatedParty relatedParty { get; set; }
        public decimal amount { get; set; }
        public string currency { get; set; }
        public Tags tags { get; set; }
    }
}
