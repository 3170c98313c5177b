using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao
{
    /// <summary>
    /// The slips already migrated from another system.
    /// </summary>
    public interface ITodosOsBoletoMigracao
    {
        /// <summary>
        /// The migration rows of the given slip ids; empty when none was migrated.
        /// </summary>
        List<BoletoMigracao> ObterPor(List<int> boletoIds);
        void Incluir(BoletoMigracao boletoMigracao);
    }
}
