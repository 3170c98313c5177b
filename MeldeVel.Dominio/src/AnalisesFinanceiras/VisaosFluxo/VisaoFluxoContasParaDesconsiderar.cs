using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A ledger account left out of the view.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoContasParaDesconsiderar")]
    public class VisaoFluxoContasParaDesconsiderar
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public string ContaContabil { get; set; }
    }
}
