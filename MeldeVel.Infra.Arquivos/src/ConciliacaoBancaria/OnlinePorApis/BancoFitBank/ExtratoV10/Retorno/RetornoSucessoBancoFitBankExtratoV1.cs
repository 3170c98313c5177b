/*
 * Maps a FitBank statement reply. Success is kept as text, and the processor compares it with
 * "true" or "false" to choose success or error. Entry arrives as a JSON string rather than an
 * array, and Extratos parses it into Entry objects. Balances also stay as text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoFitBank.ExtratoV10.Retorno
{
    public class RetornoSucessoBancoFitBankExtratoV1
    {
        public string JsonRetorno { get; set; }

        public string Success { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public List<Validation> Validation { get; set; }
        public string Entry { get; set; }
        /// <summary>
        /// Parses Entry again on every read, so each access costs a full parse and returns a new
        /// list.
        /// </summary>
        public List<Entry> Extratos => JsonConvert.DeserializeObject<List<Entry>>(Entry);
        public string Balance { get; set; }
        public string BlockedBalance { get; set; }

    }

    /// <summary>
    /// Pairs a field key with its messages. The processor flattens all the message lists into its
    /// error text.
    /// </summary>
    public class Validation
    {
        public string Key { get; set; }
        public List<string> Value { get; set; }
    }

    public class Entry
    {
        public string InternalIdentifier { get; set; }
        public string EntryId { get; set; }
        public string Description { get; set; }
        public string Subtype { get; set; }
        /// <summary>
        /// The processor reads the part before 'T' as yyyy-MM-dd. EntryValue is parsed to two
        /// decimals and made positive, so its sign is lost.
        /// </summary>
        public string EntryDate { get; set; }
        public string EntryValue { get; set; }
        public string Type { get; set; }
        public string UsedGuaranteed { get; set; }
        public string GuaranteedValue { get; set; }
        public string Details { get; set; }
        public string ReceiptUrl { get; set; }
        public string BankDetails { get; set; }
        public string DocumentNumber { get; set; }
        public string TransactionId { get; set; }
        public string Bank { get; set; }
        public string BankBranch { get; set; }
        public string BankAccount { get; set; }
        public string BankAccountDigit { get; set; }
        public string OperationId { get; set; }
        public string NoteId { get; set; }
        public string NoteEntry { get; set; }
        public string OperationType { get; set; }
        public string ManualEntryCategory { get; set; }
        public string ReceiptFileName { get; set; }
        public List<object> Tags { get; set; }
    }
}
