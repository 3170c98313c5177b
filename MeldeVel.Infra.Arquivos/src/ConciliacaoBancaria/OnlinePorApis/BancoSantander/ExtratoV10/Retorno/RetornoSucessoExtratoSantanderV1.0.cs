/*
 * Data shapes for one successful Santander statement page: paging totals and a list of entries.
 * Each entry has a credit/debit indicator, a name, a complement and a decimal amount, and its date
 * stays as text until the caller parses it as dd/MM/yyyy.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoSantander.ExtratoV10.Retorno
{
    public class RetornoSucessoBancoSantanderExtratoV1
    {
        public Pageable _pageable { get; set; }
        public List<Content> _content { get; set; }
    }

    public class Content
    {
        public string creditDebitType { get; set; }
        public string transactionName { get; set; }
        public string historicComplement { get; set; }
        public decimal amount { get; set; }
        public string transactionDate { get; set; }

    }

    public class Pageable
    {
        public int totalPages { get; set; }
        public int totalRecords { get; set; }
    }
}
