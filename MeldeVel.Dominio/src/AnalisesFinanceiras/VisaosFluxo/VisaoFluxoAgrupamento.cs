using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// One grouping level of the view; Ordem is its position, set when the view is saved.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoAgrupamento")]
    public class VisaoFluxoAgrupamento
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public int TipoAgrupamento { get; set; }
        [Column] public int Ordem { get; set; }
        [Column] public int CorDoFundo { get; set; }
    }
}
