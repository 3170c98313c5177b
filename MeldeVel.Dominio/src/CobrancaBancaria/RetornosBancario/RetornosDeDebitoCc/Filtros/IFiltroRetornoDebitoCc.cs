using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros
{
    /// <summary>
    /// A filter of the account-debit retornos; each yields an expression the repository combines
    /// into its query, or null when it adds no condition.
    /// </summary>
    public interface IFiltroRetornoDebitoCc
    {
        Expression<Func<RetornoDeDebitoCc, bool>> ObterExpressaoLambdaParaFiltro();
    }
}
