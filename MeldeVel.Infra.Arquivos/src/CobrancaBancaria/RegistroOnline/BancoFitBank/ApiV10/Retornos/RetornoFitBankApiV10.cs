/*
 * Models the JSON reply of the slip calls for Newtonsoft.Json, which matches properties by name
 * without regard to case. A reply fills only the parts its call returns and leaves the others
 * null, so callers need Success and Validation before reading BoletoInfo or CollectionOrder.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV10.Retornos
{
    /// <summary>
    /// Reply of every FitBank slip call: Success, Message and Validation tell the outcome; the
    /// registration brings the slip in BoletoInfo, the query in CollectionOrder.
    /// </summary>
    public class RetornoFitBankApiV10
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// Key-value validation messages; null when the reply omits the field.
        /// </summary>
        public List<ValidacaoFitBankApiV10> Validation { get; set; }
        public BoletoInfoFitBankApiV10 BoletoInfo { get; set; }
        public OrdemDeCobrancaFitBankApiV10 CollectionOrder { get; set; }
    }

    public class ValidacaoFitBankApiV10
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class BoletoInfoFitBankApiV10
    {
        public string URL { get; set; }

        /// <summary>
        /// The slip comes as JSON text inside the reply.
        /// </summary>
        public string Boleto { get; set; }

        /// <summary>
        /// Parses the Boleto text again on every read, so read it once and keep the result. It
        /// yields the barcode, nosso número and due date of the registered slip.
        /// </summary>
        public BoletoFitBankApiV10 BoletoInfomacao =>
            JsonConvert.DeserializeObject<BoletoFitBankApiV10>(Boleto);
    }

    public class BoletoFitBankApiV10
    {
        public string BarCode { get; set; }
        public string NossoNumero { get; set; }
        public string NumeroDocumento { get; set; }
        public DateTime DataVencimento { get; set; }
        public CodigoBarraFitBankApiV10 CodigoBarra { get; set; }
    }

    public class CodigoBarraFitBankApiV10
    {
        public string Code { get; set; }
        public string TypefulLine { get; set; }
    }

    public class OrdemDeCobrancaFitBankApiV10
    {
        public int Status { get; set; }
        public BoletoFitBankApiV10 Boleto { get; set; }
        public DataDeCobrancaFitBankApiV10 ChargeDate { get; set; }
        /// <summary>
        /// The payment date is text while the due date is a DateTime, so the caller parses this
        /// one.
        /// </summary>
        public string PaymentDate { get; set; }
        /// <summary>
        /// Non-nullable, so these amounts stay zero when the reply omits them.
        /// </summary>
        public decimal PaymentValue { get; set; }
        public decimal PrincipalValue { get; set; }
        public TaxaFitBankApiV10 Rate { get; set; }
    }

    public class DataDeCobrancaFitBankApiV10
    {
        public DateTime DueDate { get; set; }
    }

    public class TaxaFitBankApiV10
    {
        public decimal FineValue { get; set; }
        public decimal InterestValue { get; set; }
    }
}
