using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// A journal entry that the processing of a return posted, with its debit and credit totals.
    /// </summary>
    [Table(Name = "IV_IB_ReturnBankAccountingEntry")]
    public class RetornoCobrancaLancamento
    {
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("ReturnOfBank")] public int RetornoId { get; set; }
        [Column("LcmDocEntry")] public int LancamentoContabilId { get; set; }
        [Column("LcmDebit")] public decimal TotalDebito { get; set; }
        [Column("LcmCredit")] public decimal TotalCredito { get; set; }
        [Column] public DateTime DataLancamento { get; set; }
    }
}
