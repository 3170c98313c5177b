using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// The ledger account, transit account, project and dimensions a category uses for one bank
    /// account. Its history rules are not mapped; the service loads them by ContaId.
    /// </summary>
    [Table(Name = "IV_IB_ExtratoConfiguracaoCategoriaConta")]
    public class ExtratoConfiguracaoCategoriaConta
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int CategoriaId { get; set; }
        [Column] public string Agencia { get; set; }
        [Column] public string ContaBancaria { get; set; }
        [Column] public string ContaContabil { get; set; }
        [Column] public string ContaTransitoria { get; set; }
        [Column] public string Projeto { get; set; }
        [Column] public string Dimensao1 { get; set; }
        [Column] public string Dimensao2 { get; set; }
        [Column] public string Dimensao3 { get; set; }
        [Column] public string Dimensao4 { get; set; }
        [Column] public string Dimensao5 { get; set; }

        [NotColumn] public List<ExtratoConfiguracaoHistoricoContaContabil> HistoricoContaContabil { get; set; } = new List<ExtratoConfiguracaoHistoricoContaContabil>();
    }
}
