/*
 * Data shapes for the FitBank V14 JSON responses, filled by RestSharp's JsonDeserializer; one root
 * type serves both payer registration and the bill query.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.FitBank.DdaV14.Retornos
{
    public class RetornoFitBankDdaV14
    {
        /// <summary>
        /// When false, the reader throws with Message, except for a registration whose message says
        /// the payer already exists.
        /// </summary>
        public bool Success { get; set; }
        public string Message { get; set; }
        public List<Validador> Validation { get; set; }
        public Pagador Payer { get; set; }
        /// <summary>
        /// Null or fewer than 60 entries ends the reader's paging.
        /// </summary>
        public List<Boleto> Boletos { get; set; }
    }

    public class Validador
    {
        public string Key { get; set; }
        public List<string> Value { get; set; }
    }
    public class Pagador
    {
        public string Name { get; set; }
        public string TaxNumber { get; set; }
    }

    public class Boleto
    {
        public Beneficiario Beneficiary { get; set; }
        /// <summary>
        /// Serves as the duplicate key, and its first three digits give the beneficiary bank code.
        /// </summary>
        public string Barcode { get; set; }
        public string DigitableLine { get; set; }
        /// <summary>
        /// Text parsed as dd/MM/yyyy into the transaction's due date.
        /// </summary>
        public string DueDate { get; set; }
        public decimal PrincipalValue { get; set; }
        /// <summary>
        /// Supplies the discount, interest, fine and rebate values copied into each transaction.
        /// </summary>
        public ValoresCalculados CalculatedValues { get; set; }
        public string Situation { get; set; }
    }

    public class Beneficiario
    {
        public string Name { get; set; }
        public string TradingName { get; set; }
        public string TaxNumber { get; set; }
    }

    public class ValoresCalculados
    {
        public decimal InterestValue { get; set; }
        public decimal FineValue { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal RebateValue { get; set; }
        public decimal FinalValue { get; set; }
    }
}
