/*
 * Exposes the connection string read-only beside a settable DbConnectionStringBuilder; the
 * interface itself does not link the two.
 */
using System.Data.Common;

namespace MeldeVel.UI.Inicializacao.Migracoes
{
    public interface IStringDeConexaoCorrente
    {
        public string StringDeConexao { get; }
        public DbConnectionStringBuilder ConnectionStringBuilder { get; set; }
    }
}
