/*
 * Shapes a page of available bank slips is deserialized into: paging data, plus Content items
 * holding bar code, dates, amount text, beneficiary and final beneficiary. Dates and the amount
 * stay text here and are converted when mapped into transactions.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander.DdaV10.Retornos
{
    internal class RetornoSucessoSantanderApiDdaV10
    {
        /// <summary>
        /// _pageNumber and _totalPages decide whether another page is requested after this one.
        /// </summary>
        public Pageable _pageable { get; set; }
        public List<Content> _content { get; set; }
    }

    public class Pageable
    {
        public int _limit { get; set; }
        public int _offset { get; set; }
        public int _pageNumber { get; set; }
        public int _pageElements { get; set; }
        public int _totalPages { get; set; }
        public int _totalElements { get; set; }
    }

    public class Beneficiary
    {
        public string beneficiaryType { get; set; }
        public string beneficiaryDocument { get; set; }
        public string beneficiaryName { get; set; }
    }

    public class FinalBeneficiary
    {
        public string finalBeneficiaryType { get; set; }
        public string finalBeneficiaryDocument { get; set; }
        public string finalBeneficiaryName { get; set; }
    }

    public class Content
    {
        public string dueDate { get; set; }
        public string code { get; set; }
        public string paymentLimitDate { get; set; }
        public string payerDocumentNumber { get; set; }
        public string nominalValue { get; set; }

        /// <summary>
        /// Converts the nominalValue text with To&lt;decimal&gt;; a null value gives 0.
        /// </summary>
        public decimal ValorNominal
        {
            get
            {
                var valorNominal = nominalValue;
                return valorNominal != null ? valorNominal.To<decimal>() : default(decimal);
            }
        }

        public Beneficiary beneficiary { get; set; }
        public FinalBeneficiary finalBeneficiary { get; set; }
    }
}
