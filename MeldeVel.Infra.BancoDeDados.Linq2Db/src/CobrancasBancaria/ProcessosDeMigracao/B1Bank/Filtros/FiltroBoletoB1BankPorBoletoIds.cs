/*
 * Filters B1Bank slips to the given codes. A null or empty BoletoIds returns null, so callers that
 * skip null filters apply no id condition rather than matching nothing.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public class FiltroBoletoB1BankPorBoletoIds : IFiltroBoletoB1BankPorBoletoIds
    {
        public List<int> BoletoIds { get; set; } = [];

        public Expression<Func<BoletoB1Bank, bool>> ObterExpressaoParaFiltro()
        {
            if (BoletoIds == null || !BoletoIds.Any())
                return null;

            return m => BoletoIds.Contains(m.Codigo);
        }
    }
}
