/*
 * Maps chart-of-accounts rows from the OACT table and turns its Y/N flag columns and validity date
 * ranges into boolean properties. The active and frozen date windows feed ContaAtiva, which
 * decides whether an account can be treated as active today.
 */
#region

using System;
using LinqToDB.Mapping;
#endregion

namespace MeldeVel.Dominio.Sbo.ContasContabils
{
    [Table(Name = "OACT")]
    public class ContaContabilDoSap
    {
        [Column("AcctCode", IsPrimaryKey = true)]
        public string Codigo { get; set; }
        [Column("AcctName")]
        public string Nome { get; set; }

        [Column("Levels")]
        public int Nivel { get; set; }

        [Column("ActType")]
        public string Tipo { get; set; }

        [Column("ValidFor")]
        public string Ativo { get; set; }

        [Column("ValidFrom")]
        public DateTime? DataInicioAtivacao { get; set; }

        [Column("ValidTo")]
        public DateTime? DataFimAtivacao { get; set; }

        [Column("FrozenFor")]
        public string Inativo { get; set; }

        [Column("FrozenFrom")]
        public DateTime? DataInicioInativacao { get; set; }

        [Column("FrozenTo")]
        public DateTime? DataFimInativacao { get; set; }

        /// <summary>
        /// Stored as double, unlike the decimal amounts used in the payment classes.
        /// </summary>
        [Column("CurrTotal")]
        public double Saldo { get; set; }

        [NotColumn]
        public bool EhPeriodoAtivo
        {
            get
            {
                // Start date is inclusive and end date exclusive: start yesterday and end tomorrow
                // gives true, but an end of today gives false. A null bound is treated as open.
                return
                    ((this.DataInicioAtivacao == null || this.DataInicioAtivacao <= DateTime.Today) && (this.DataFimAtivacao > DateTime.Today || DataFimAtivacao == null));
            }
        }

        [NotColumn]
        public bool EhPeriodoInativo
        {
            get
            {
                // Same window rule as EhPeriodoAtivo, applied to the frozen dates instead of the
                // active dates.
                return
                    ((this.DataInicioInativacao == null || this.DataInicioInativacao <= DateTime.Today) && (this.DataFimInativacao > DateTime.Today || DataFimInativacao == null));
            }
        }

        /// <summary>
        /// An int property carrying the Nullable attribute, so the CLR value itself cannot be null
        /// and reads 0 when unset.
        /// </summary>
        [Column("BPLId")]
        [Nullable]
        public int CodigoFilial { get; set; }

        [Column("VATRegNum")]
        public string CnpjFilial { get; set; }

        [Column("CfwRlvnt")]
        public string RelevanteNoFluxoDeCaixa { get; set; }

        [NotColumn]
        public bool EhReleventeFluxoCaixa => RelevanteNoFluxoDeCaixa == "Y";

        [Column("LocManTran")]
        public string ContaControle { get; set; }

        [NotColumn]
        public bool EhContaControle
        {
            get { return ContaControle == "Y"; }
            // The setter writes "Y" or "N" straight into the mapped column, so the boolean and
            // string views stay in step.
            set { ContaControle = value ? "Y" : "N"; }
        }

        [Column("Postable")]
        public string ContaTitulo { get; set; }

        [NotColumn]
        public bool EhContaTitulo
        {
            get { return ContaTitulo == "Y"; }
            set { ContaTitulo = value ? "Y" : "N"; }
        }

        [Column("Finanse")]
        public string ContaCaixa { get; set; }

        [NotColumn]
        public bool EhContaCaixa
        {
            get { return ContaCaixa == "Y"; }
            set { ContaCaixa = value ? "Y" : "N"; }
        }

        [NotColumn]
        public bool ContaAtiva
        {
            // With Inativo "N", the account counts as active only inside its active window; with
            // "Y", only outside its frozen window. For example, "Y" with a frozen end date of
            // yesterday gives true. Any other value, including null, gives false.
            get { return (Inativo == "N" && EhPeriodoAtivo) || (Inativo == "Y" && !EhPeriodoInativo); }
            // Writes only the Inativo flag and leaves every date untouched, so reading back may
            // differ from the assigned value when the date windows disagree.
            set { Inativo = (value ? "N" : "Y"); }
        }

        [Column("ActCurr")]
        public string Moeda { get; set; }

        [Column("ActId")]
        public string IdDaContaNoSap { get; set; }
    }
}
