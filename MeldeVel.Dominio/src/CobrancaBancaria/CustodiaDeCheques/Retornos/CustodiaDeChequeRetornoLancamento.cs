using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    /// <summary>
    /// A journal entry made when a return file was processed (IV_IB_CustodiaDeChequeRetornoLancamento).
    /// </summary>
    [Table(Name = "IV_IB_CustodiaDeChequeRetornoLancamento")]
    public class CustodiaDeChequeRetornoLancamento
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column]
        public int RetornoId { get; set; }

        /// <summary>
        /// The journal entry's key in the ERP.
        /// </summary>
        [Column]
        public int LancamentoContabilId { get; set; }

        [Column]
        public decimal TotalDebito { get; set; }

        [Column]
        public decimal TotalCredito { get; set; }

        [Column]
        public DateTime DataLancamento { get; set; }
    }
}
