using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A SAP document type (TransType) the view is filtered by.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoTipoDeDocumento")]
    public class VisaoFluxoTipoDeDocumento
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public int TipoDocumento { get; set; }
    }
}
