/*
 * Maps OACP rows by their key and period category, with two linked account codes.
 */
#region

using LinqToDB.Mapping;
#endregion

namespace MeldeVel.Dominio.Sbo.ContasContabils
{
    [Table(Name = "OACP")]
    public class ContaDeteminacaoRazaoSap
    {
        /// <summary>
        /// Primary key used to identify each row.
        /// </summary>
        [Column("AbsEntry", IsPrimaryKey = true)]
        public int Codigo { get; set; }

        [Column("PeriodCat")]
        public string Periodo { get; set; }

        [Column("LinkAct_1")]
        public string ContaRebimentoNacional { get; set; }

        [Column("LinkAct_2")]
        public string ContaRebimentoCheque { get; set; }
    }
}
