using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Bandeiras
{
    /// <summary>
    /// A card brand as an operator of a consolidator codes it.
    /// </summary>
    [Table(Name = "IV_IB_BandeirasDaOperadora")]
    public class BandeiraDaOperadora
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public string ConsolidadorCodigo { get; set; }
        [Column] public string OperadoraCodigo { get; set; }
        [Column] public string Codigo { get; set; }
        [Column] public string Descricao { get; set; }
    }
}
