/*
 * Supplies one composite format pattern, with a single {0} placeholder, for both table and field
 * names.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;

namespace MeldeVel.UI
{
    public class DefaultNamespace : IDefaultNamespace
    {
        public string TableNameBase => "IV_IB_{0}";
        public string FieldName => "IV_IB_{0}";
    }
}
