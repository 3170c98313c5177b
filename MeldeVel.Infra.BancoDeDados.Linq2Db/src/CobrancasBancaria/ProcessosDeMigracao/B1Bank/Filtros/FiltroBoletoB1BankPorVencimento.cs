/*
 * Builds a due-date filter from two optional bounds, each inclusive. When only one bound is set,
 * only that side is tested. When neither is set, it returns null.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public class FiltroBoletoB1BankPorVencimento : IFiltroBoletoB1BankPorVencimento
    {
        public Expression<Func<BoletoB1Bank, bool>> ObterExpressaoParaFiltro()
        {
            if(DataDeInicio.HasValue && DataDeTermino.HasValue)
            {
                // The lambdas read the properties through this object, so the values in force when
                // the expression is evaluated are the ones used.
                return (m) => m.DataVencimento >= DataDeInicio && m.DataVencimento <= DataDeTermino;
            }
            else if(DataDeInicio == null && DataDeTermino.HasValue)
            {
                return (m) => m.DataVencimento <= DataDeTermino;
            }
            else if (DataDeInicio.HasValue && DataDeTermino == null)
            {
                return (m) => m.DataVencimento >= DataDeInicio;
            }

            return null;
        }

        public DateTime? DataDeInicio { get; set; }
        public DateTime? DataDeTermino { get; set; }
    }
}
