using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.DepositosCheque
{
    /// <summary>
    /// A received cheque of SAP (OCHH) and, for a deposit, the accounts, date and remark of the
    /// deposit that takes it. FilialId comes from the incoming payment (ORCT) that received it.
    /// </summary>
    [Table(Name = "OCHH")]
    public class DepositoChequeSap
    {
        [Column(Name = "CheckKey", IsPrimaryKey = true)]
        public int Codigo { get; set; }

        [Column(Name = "CheckSum")]
        public decimal ValorCheque { get; set; }

        [Column(Name = "CardCode")]
        public string CodigoParceiro { get; set; }

        [Column(Name = "RcptNum")]
        public int ContaAReceberId { get; set; }

        [Column(Name = "CheckDate")]
        public DateTime DataCheque { get; set; }

        [Column(Name = "RcptDate")]
        public DateTime DataRecebimento { get; set; }

        [Column(Name = "Canceled")]
        public string Cancelado { get; set; }

        [Column(Name = "DpstAbs")]
        public int DepositoId { get; set; }

        [NotColumn]
        public bool EhCancelado => Cancelado == "Y";

        /// <summary>
        /// A cheque dated after the day it was received.
        /// </summary>
        [NotColumn]
        public bool EhPreDatado => DataCheque.Date > DataRecebimento.Date;

        [NotColumn]
        public int FilialId { get; set; }

        [NotColumn]
        public string ContaContabil { get; set; }

        [NotColumn]
        public string ContaContabilBanco { get; set; }

        [NotColumn]
        public DateTime DataDeposito { get; set; }

        [NotColumn]
        public string Observacao { get; set; }
    }
}
