using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A boleto situation the view is filtered by.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoSituacaoBoleto")]
    public class VisaoFluxoSituacaoBoleto
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public int SituacaoId { get; set; }
    }
}
