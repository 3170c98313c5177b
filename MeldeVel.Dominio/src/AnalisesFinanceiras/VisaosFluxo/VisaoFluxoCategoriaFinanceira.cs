/*
 * Maps one financial category of a cash-flow view to a row of IV_IB_VisaoFluxoCategoriaFinanceira,
 * linked to its view by VisaoFluxoId.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A financial category the view is filtered by.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoCategoriaFinanceira")]
    public class VisaoFluxoCategoriaFinanceira
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        /// <summary>
        /// The category id is a string here, unlike the int ids of the view's other filter rows.
        /// </summary>
        [Column] public string CategoriaId { get; set; }
        [Column] public string CategoriaNome { get; set; }
    }
}
