using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A boleto status the view is filtered by.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoStatusBoleto")]
    public class VisaoFluxoStatusBoleto
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public int StatusId { get; set; }
    }
}
