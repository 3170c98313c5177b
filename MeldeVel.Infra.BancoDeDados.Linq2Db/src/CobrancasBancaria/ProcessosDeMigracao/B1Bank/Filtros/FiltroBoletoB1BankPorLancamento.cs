/*
 * Turns an optional start and end into one predicate on DataLancamento for the combined query, and
 * either bound may be missing.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public class FiltroBoletoB1BankPorLancamento : IFiltroBoletoB1BankPorLancamento
    {
        /// <summary>
        /// Both bounds are inclusive; with neither set, null is returned.
        /// </summary>
        public Expression<Func<BoletoB1Bank, bool>> ObterExpressaoParaFiltro()
        {
            if (DataDeInicio == null && DataDeTermino == null)
                return null;

            // A missing bound makes its half true, so a start alone keeps rows at or after it. If
            // the end is midnight of a day, later values on that day that carry a time part fall
            // outside.
            return m => (DataDeInicio == null || m.DataLancamento >= DataDeInicio) && (DataDeTermino == null || m.DataLancamento <= DataDeTermino);
        }

        public DateTime? DataDeInicio { get; set; }
        public DateTime? DataDeTermino { get; set; }
    }
}
