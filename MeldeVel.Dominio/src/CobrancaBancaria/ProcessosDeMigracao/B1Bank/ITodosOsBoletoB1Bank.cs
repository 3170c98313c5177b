using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    /// <summary>
    /// The slips of the earlier add-on (B1Bank) that can be migrated.
    /// </summary>
    public interface ITodosOsBoletoB1Bank
    {
        BoletoB1Bank ObterPor(int codigo);

        /// <summary>
        /// The slips that meet every filter; a filter that gives no condition adds none.
        /// </summary>
        List<BoletoB1Bank> ObterPor(params IFiltroBoletoB1Bank[] filtros);
    }
}
