/*
 * Data classes that mirror the JSON of a successful boleto/Pix charge response. They cover a
 * top-level result with a success flag, message and validation pairs, and a collection order with
 * its QR code, boleto, dates, rates and parties. Boleto details also arrive as an embedded JSON
 * string. Members typed object take whatever the deserializer produces for those keys.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV14BolePix.Retornos
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Internal root of the response. Validation holds key/value pairs, and QRCodeInfo and
    /// CollectionOrder.QrCode share the QrCodeFitBank shape.
    /// </summary>
    internal class RetornoSucessoFitBankApiV14BolePix
    {
            public bool Success { get; set; }
            public string DocumentNumber { get; set; }
            public QrCodeFitBank QRCodeInfo { get; set; }
            public CollectionOrder CollectionOrder { get; set; }
            public string Message { get; set; }
            public List<ValidationFitBank> Validation { get; set; }
            public BoletoInfo BoletoInfo { get; set; }
     }

    public class ValidationFitBank
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class AccountInfo
    {
        public object TaxNumber { get; set; }
        public object Bank { get; set; }
        public object BankBranch { get; set; }
        public object BankAccount { get; set; }
        public object BankAccountDigit { get; set; }
    }

    public class Boleto
    {
        public string BarCode { get; set; }
        public string Pdf { get; set; }
        public string NumeroDocumento { get; set; }
        /// <summary>
        /// Unlike ChargeDate, which keeps its dates as strings, this due date is a DateTime and
        /// must parse as one.
        /// </summary>
        public DateTime DataVencimento { get; set; }
        public string NossoNumero { get; set; }
        public QrCodeFitBank QRCode { get; set; }
        public CodigoBarra CodigoBarra { get; set; }
    }

    public class CodigoBarra
    {
        public string Code { get; set; }
        public string TypefulLine { get; set; }
    }

    public class ChargeDate
    {
        public string DueDate { get; set; }
        public string ExpirationDate { get; set; }
        public string InterestDate { get; set; }
        public string FineDate { get; set; }
    }

    public class QrCodeFitBank
    {
        public string HashCode { get; set; }
        public string Image { get; set; }
        public string EndToEndPixIn { get; set; }
        public string EndToEndRefundPixIn { get; set; }
    }

    public class CollectionOrder
    {
        public QrCodeFitBank QrCode { get; set; }
        public Boleto Boleto { get; set; }
        public Rate Rate { get; set; }
        public Rebate Rebate { get; set; }
        public ChargeDate ChargeDate { get; set; }
        public decimal RateValue { get; set; }
        public Details Details { get; set; }
        public int CollectionOrderType { get; set; }
        /// <summary>
        /// The number here is an int, whereas the top-level response carries DocumentNumber as a
        /// string.
        /// </summary>
        public int DocumentNumber { get; set; }
        public string Identifier { get; set; }
        public object Reason { get; set; }
        /// <summary>
        /// Numeric status code; StatusDescription carries its text.
        /// </summary>
        public int Status { get; set; }
        public string StatusDescription { get; set; }
        public decimal PrincipalValue { get; set; }
        public decimal PaymentValue { get; set; }
        public decimal RebateValue { get; set; }
        /// <summary>
        /// Nullable, so an unpaid or unrefunded order can leave these dates empty, while the
        /// matching value fields stay plain decimals.
        /// </summary>
        public DateTime? PaymentDate { get; set; }
        public DateTime? RefundDate { get; set; }
        public decimal RefundValue { get; set; }
        public Payer Payer { get; set; }
        public Customer Customer { get; set; }
        public List<object> Receivers { get; set; }
    }

    public class Customer
    {
        public string CustomerName { get; set; }
        public string CustomerTaxNumber { get; set; }
    }

    public class Details
    {
        public object Tags { get; set; }
        public object InstructionsToPayer { get; set; }
    }

    public class Payer
    {
        public object Name { get; set; }
        public AccountInfo AccountInfo { get; set; }
    }

    public class Rate
    {
        public decimal FineValue { get; set; }
        public decimal InterestValue { get; set; }
    }

    public class Rebate
    {
        public object RebateValue { get; set; }
    }

    public class BoletoInfo
    {
        public string URL { get; set; }
        /// <summary>
        /// Holds a serialized Boleto as JSON text rather than as a nested object.
        /// </summary>
        public string Boleto { get; set; }

        /// <summary>
        /// Parses Boleto again on every read, with no caching. A null string gives null, and text
        /// that is not valid JSON makes Newtonsoft throw when the property is read.
        /// </summary>
        public Boleto BoletoInfomcao
        {
            get { return this.Boleto == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<Boleto>(this.Boleto); }
        }
    }
}
