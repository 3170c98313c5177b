using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    /// <summary>
    /// A condition on the slips read for migration; null means the filter adds nothing.
    /// </summary>
    public interface IFiltroBoletoB1Bank
    {
        Expression<Func<BoletoB1Bank, bool>> ObterExpressaoParaFiltro();
    }
}
