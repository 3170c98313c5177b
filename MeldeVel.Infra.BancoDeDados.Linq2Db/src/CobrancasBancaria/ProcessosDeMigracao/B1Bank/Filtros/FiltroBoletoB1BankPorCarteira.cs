/*
 * Turns a wallet code into a predicate on BoletoB1Bank.CodCarteira for the combined query. A null
 * or empty code gives null, and the caller then adds no condition for it.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public class FiltroBoletoB1BankPorCarteira : IFiltroBoletoB1BankPorCarteira
    {
        public string CarteiraCodigo { get; set; }

        public Expression<Func<BoletoB1Bank, bool>> ObterExpressaoParaFiltro()
        {
            if (string.IsNullOrEmpty(CarteiraCodigo))
                return null;

            // The expression reads CarteiraCodigo from this instance, so the value used is the one
            // present when the query is evaluated.
            return m => m.CodCarteira == CarteiraCodigo;
        }
    }
}
