using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A cash account of the view, with the opening balance typed in by hand.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoContaCaixa")]
    public class VisaoFluxoContaCaixa
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public string ContaContabil { get; set; }
        [Column] public string ContaContabilNome { get; set; }
        [Column] public decimal SaldoConta { get; set; }
    }
}
