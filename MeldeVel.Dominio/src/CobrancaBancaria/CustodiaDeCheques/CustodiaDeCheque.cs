/*
 * Maps one row of table IV_IB_CustodiaDeCheque to a LinqToDB entity for a cheque held in custody.
 * The entity holds the cheque's bank data, dates, value and the ids that link it to a contract,
 * deposit, remittance and ledger entries. Its status is stored as an integer in StatusId and read
 * or written through the unmapped Status enum view. LogErro lives only in memory.
 */
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques
{
    [Table(Name = "IV_IB_CustodiaDeCheque")]
    public class CustodiaDeCheque
    {
        /// <summary>
        /// IsIdentity means the database generates Codigo on insert, so new rows leave it at its
        /// default.
        /// </summary>
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column]
        public int CodigoCheque { get; set; }

        [Column]
        public int NumeroCheque { get; set; }

        [Column]
        public string? PaisBanco { get; set; }

        [Column]
        public string? NumeroBanco { get; set; }

        [Column]
        public string? Agencia { get; set; }

        [Column]
        public string? Conta { get; set; }

        [Column]
        public string? ContaContabil { get; set; }

        [Column]
        public int StatusId { get; set; }

        /// <summary>
        /// Casts both ways with no check, so a StatusId with no matching enum member still gives an
        /// unnamed enum value. Being NotColumn, query filters go through StatusId.
        /// </summary>
        [NotColumn]
        public CustodiaDeChequeStatusEnum Status
        {
            get => (CustodiaDeChequeStatusEnum)StatusId;
            set => StatusId = (int)value;
        }

        [Column]
        public int ContratoId { get; set; }

        /// <summary>
        /// Non-nullable dates such as DataCheque and DataRemessa hold DateTime.MinValue when unset,
        /// unlike the nullable ones.
        /// </summary>
        [Column]
        public DateTime DataCheque { get; set; }

        [Column]
        public DateTime? DataCredito { get; set; }

        [Column]
        public DateTime? DataDeposito { get; set; }

        [Column]
        public string? Detalhes { get; set; }

        [Column]
        public string? CodigoParceiro { get; set; }

        [Column]
        public string? NomeParceiro { get; set; }

        [Column]
        public DateTime? DataRecibo { get; set; }

        [Column]
        public int CotasAReceberId { get; set; }

        [Column]
        public decimal ValorCheque { get; set; }

        [Column]
        public bool EhPreDatado { get; set; }

        [Column]
        public int DepositoId { get; set; }

        [Column]
        public string? Moeda { get; set; }

        /// <summary>
        /// Only code in this assembly can assign RemessaId.
        /// </summary>
        [Column]
        public int RemessaId { get; internal set; }

        [Column]
        public int FilialId { get; set; }

        [Column]
        public DateTime DataRemessa { get; set; }

        [Column]
        public string? AgenciaEntrega { get; set; }

        [Column]
        public int LancamentoCustodiaId { get; set; }

        [Column]
        public DateTime? LancamentoCustodiaData { get; set; }

        [Column]
        public int LancamentoCompensacaoId { get; set; }

        [Column]
        public string? CodigoDeBarra { get; set; }

        [Column]
        public string? AgenciaContrato { get; set; }

        [Column]
        public string? ContaContrato { get; set; }

        [Column]
        public int LancamentoEstrono { get; set; }

        /// <summary>
        /// Not mapped, so LogErro is never read from or written to the table.
        /// </summary>
        [NotColumn]
        public string? LogErro { get; set; }
    }
}
