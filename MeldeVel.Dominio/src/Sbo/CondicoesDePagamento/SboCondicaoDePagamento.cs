/*
 * Maps payment term rows from the OCTG table with their description, discount and late charge
 * percentages, instalment count and discount code.
 */
#region

using LinqToDB.Mapping;

#endregion

namespace MeldeVel.Dominio.Sbo.CondicoesDePagamento
{
    [Table(Name = "OCTG")]
    public class SboCondicaoDePagamento
    {
        [Column("GroupNum")]
        public int Codigo { get; set; }

        [Column("PymntGroup")]
        public string Descricao { get; set; }

        /// <summary>
        /// Held as decimal, exactly as stored, with no scaling applied here.
        /// </summary>
        [Column("VolumDscnt")]
        public decimal PercentualDesconto { get; set; }

        [Column("LatePyChrg")]
        public decimal PercentualJuros { get; set; }

        /// <summary>
        /// Number of instalments the term defines.
        /// </summary>
        [Column("InstNum")]
        public int NumeroPrestacao { get; set; }

        [Column("DiscCode")]
        public string CodigoDesconto { get; set; }
    }
}
