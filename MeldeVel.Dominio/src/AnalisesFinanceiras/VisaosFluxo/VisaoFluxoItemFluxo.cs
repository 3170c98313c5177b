using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A cash-flow item the view is filtered by.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoItemFluxo")]
    public class VisaoFluxoItemFluxo
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public int ItemFluxoId { get; set; }
    }
}
