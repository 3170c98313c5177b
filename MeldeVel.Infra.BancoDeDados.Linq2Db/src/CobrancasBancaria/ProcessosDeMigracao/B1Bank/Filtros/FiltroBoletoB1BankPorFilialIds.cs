/*
 * Turns a list of FilialId values into a Contains predicate for the combined query. A null or
 * empty list gives null, so the filter adds no condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public class FiltroBoletoB1BankPorFilialIds : IFiltroBoletoB1BankPorFilialIds
    {
        public List<int> FilialIds { get; set; } = [];

        public Expression<Func<BoletoB1Bank, bool>> ObterExpressaoParaFiltro()
        {
            if (FilialIds == null || !FilialIds.Any())
                return null;

            // The expression reads FilialIds from this instance, so the list in place when the
            // query is evaluated is the one used.
            return m => FilialIds.Contains(m.FilialId);
        }
    }
}
