using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// A statement history text and the ledger account its entries post to, for a category
    /// (CategoriaId) or for one of its accounts (ContaId).
    /// </summary>
    [Table(Name = "IV_IB_ExtratoConfiguracaoHistoricoContaContabil")]
    public class ExtratoConfiguracaoHistoricoContaContabil
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int CategoriaId { get; set; }
        [Column] public int ContaId { get; set; }
        [Column] public string Historico { get; set; }
        [Column] public string ContaContabil { get; set; }
        [Column] public string ContaContabilDescricao { get; set; }
    }
}
