/*
 * Models the JSON notification for a bank slip. It covers payer, receiver and address data, the
 * products attached to the slip, the amounts and dates of discounts, interest and fines, the
 * payment and credit results, and the return codes. A separate class at the end holds the status
 * texts that Status can be compared with.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.FitBankV1
{
    public class RetornoFitBankWebHook
    {
        public string BoletoDocumentNumber { get; set; }
        /// <summary>
        /// Interest, fine, rate, total, fine-interest and other values are int, so they hold whole
        /// numbers only, while the discounts and rebate below are decimal.
        /// </summary>
        public int InterestValue { get; set; }
        public int FineValue { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// Every date in this class is a string, so parsing and format are left to the code that
        /// reads it.
        /// </summary>
        public string DueDate { get; set; }
        public string DigitableLine { get; set; }
        /// <summary>
        /// Holds several codes, unlike ReturnCode and ReturnMessage further down, which each hold a
        /// single value.
        /// </summary>
        public List<string> ReturnCodes { get; set; }
        public string PayerBankCode { get; set; }
        public string PayerBankBranchCode { get; set; }
        public string ReceiverTaxNumber { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverBank { get; set; }
        public string ReceiverBankBranch { get; set; }
        public string ReceiverBankAccount { get; set; }
        public string ReceiverBankDigit { get; set; }
        public string CustomerMail { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhone { get; set; }
        public string CustomerTaxNumber { get; set; }
        public int RateValue { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressCity { get; set; }
        public string AddressState { get; set; }
        public string AddressNeighborhood { get; set; }
        public List<ProdutosFitBankWebHook> Products { get; set; }
        public List<string> Tags { get; set; }
        public int PartnerId { get; set; }
        public string DocumentNumber { get; set; }
        public string Identifier { get; set; }
        public int EntryId { get; set; }
        public string Status { get; set; }
        public int TotalValue { get; set; }
        public string PaymentDate { get; set; }
        public int FineInterest { get; set; }
        /// <summary>
        /// Up to three discount tiers, each amount paired with the date that has the same suffix,
        /// for example DiscountValue2 with DiscountDate2.
        /// </summary>
        public decimal DiscountValue { get; set; }
        public decimal DiscountValue2 { get; set; }
        public decimal DiscountValue3 { get; set; }
        public string DiscountDate { get; set; }
        public string DiscountDate2 { get; set; }
        public string DiscountDate3 { get; set; }
        public decimal RebateValue { get; set; }
        /// <summary>
        /// IofValue and PaidValue are text, unlike the numeric amounts around them, so they must be
        /// parsed before any arithmetic.
        /// </summary>
        public string IofValue { get; set; }
        public string PaidValue { get; set; }
        public int OtherValues { get; set; }
        public string CreditDate { get; set; }
        public string OccurrenceDate { get; set; }
        public string URL { get; set; }
        public string BankCode { get; set; }
        public string BankBranch { get; set; }
        public string BankAccount { get; set; }
        public string BankAccountDigit { get; set; }
        public string ReturnCode { get; set; }
        public string ReturnMessage { get; set; }
        public string PaymentProtocol { get; set; }
        public string Method { get; set; }
        public int BusinessUnitId { get; set; }
    }

    /// <summary>
    /// One product line on the slip, with seller and receiver each given by person type, name and
    /// tax number, and quantity and value as whole numbers.
    /// </summary>
    public class ProdutosFitBankWebHook
    {
        public int SellerPersonType { get; set; }
        public string SellerName { get; set; }
        public string SellerTaxNumber { get; set; }
        public int ReceiverPersonType { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverTaxNumber { get; set; }
        public string Reference { get; set; }
        public string ProductName { get; set; }
        public int ProductQty { get; set; }
        public int ProductValue { get; set; }
    }

    /// <summary>
    /// Status text is compared with these constants using ordinary C# string equality, which is
    /// case-sensitive.
    /// </summary>
    public class StatusBoletoFitBankWebHook
    {
        public const string Registered = "Registered";
        public const string Paid = "Paid";
        /// <summary>
        /// The value is "Cancel" rather than "Canceled", so comparisons must use the constant and
        /// not the field name.
        /// </summary>
        public const string Canceled = "Cancel";
    }
}
