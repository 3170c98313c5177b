using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A project the view is filtered by.
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxoProjeto")]
    public class VisaoFluxoProjeto
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int VisaoFluxoId { get; set; }
        [Column] public string Projeto { get; set; }
    }
}
