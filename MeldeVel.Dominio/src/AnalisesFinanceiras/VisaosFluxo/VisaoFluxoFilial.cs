using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A branch the view is filtered by.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoFilial")]
    public class VisaoFluxoFilial
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public int FilialId { get; set; }
    }
}
