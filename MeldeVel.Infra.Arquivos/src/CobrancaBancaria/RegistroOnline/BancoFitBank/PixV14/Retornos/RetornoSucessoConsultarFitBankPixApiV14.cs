/*
 * Shapes for deserializing a charge-order query reply. The root carries Success, Message and one
 * CollectionOrder, which nests QR code data, fine and interest rates, rebate, dates, payer and
 * customer. Success is a string, not a bool, so callers compare text. Every date is kept as a raw
 * string and is never parsed here.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14.Retornos
{
    public class RetornoSucessoConsultaFitBankPixApiV14
    {
        public string Success { get; set; }
        public string Message { get; set; }
        public CollectionOrder CollectionOrder { get; set; }
        public string JsonRetorno { get; set; }
    }

    public class AccountInfo
    {
        public string TaxNumber { get; set; }
        public string Bank { get; set; }
        public string BankBranch { get; set; }
        public string BankAccount { get; set; }
        public string BankAccountDigit { get; set; }
    }

    public class ChargeDate
    {
        public string DueDate { get; set; }
        public string ExpirationDate { get; set; }
        public string InterestDate { get; set; }
        public string FineDate { get; set; }
    }

    public class CollectionOrder
    {
        public QrCode QrCode { get; set; }
        public Rate Rate { get; set; }
        public Rebate Rebate { get; set; }
        public ChargeDate ChargeDate { get; set; }
        /// <summary>
        /// Type and Status are bare ints, and StatusDescription holds separate text.
        /// </summary>
        public int CollectionOrderType { get; set; }
        public int DocumentNumber { get; set; }
        public string Identifier { get; set; }
        public string Reason { get; set; }
        public int Status { get; set; }
        public string StatusDescription { get; set; }
        /// <summary>
        /// Amounts are nullable, so an absent value can stay null instead of reading as 0.
        /// </summary>
        public decimal? PrincipalValue { get; set; }
        public decimal? PaymentValue { get; set; }
        public string PaymentDate { get; set; }
        public string RefundDate { get; set; }
        public decimal? RefundValue { get; set; }
        public Payer Payer { get; set; }
        public Customer Customer { get; set; }
        /// <summary>
        /// Receivers is untyped, so each entry comes back as whatever object the deserializer
        /// produces.
        /// </summary>
        public List<object> Receivers { get; set; }
    }

    public class Customer
    {
        public string CustomerName { get; set; }
        public string CustomerTaxNumber { get; set; }
    }

    public class Payer
    {
        public string Name { get; set; }
        /// <summary>
        /// The payer's account is split into bank, branch, account and check-digit strings, with no
        /// numeric parsing.
        /// </summary>
        public AccountInfo AccountInfo { get; set; }
    }

    public class QrCode
    {
        public string ReceiptUrl { get; set; }
        public string HashCode { get; set; }
        public string Image { get; set; }
        public string EndToEndPixIn { get; set; }
        public string EndToEndRefundPixIn { get; set; }
    }

    public class Rate
    {
        public decimal? FineValue { get; set; }
        public decimal? InterestValue { get; set; }
    }

    public class Rebate
    {
        public decimal? RebateValue { get; set; }
    }
}
