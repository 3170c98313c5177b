using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A user the view is restricted to.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoUsuario")]
    public class VisaoFluxoUsuario
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public string Usuario { get; set; }
    }
}
