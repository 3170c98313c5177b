/*
 * Maps the OMTH table through LinqToDB, keyed by MatchNum together with the account code; the type
 * and the line are NotColumn, so table reads and writes skip them.
 */
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.ReconciliacoesExternas
{
    [Table(Name = "OMTH")]
    public class ReconciliacaoExternaSap
    {
        [Column(Name = "MatchNum", IsPrimaryKey = true)]
        public int ReconciliacaoId { get; set; }
        
        [Column(Name = "MthAcctCod", IsPrimaryKey = true)]
        public string ContaContabil { get; set; }

        [NotColumn]
        public int Tipo { get; set; }

        [NotColumn]
        public TipoReconcilicaoExternaEnum TipoEnum
        {
            // The cast does not check the value, so an int with no matching enum member is
            // returned as is.
            get => (TipoReconcilicaoExternaEnum)Tipo;
            set => Tipo = (int)value;
        }

        [NotColumn]
        public ReconciliacaoExternaLinhaSap Linha { get; set; }
    }
}
