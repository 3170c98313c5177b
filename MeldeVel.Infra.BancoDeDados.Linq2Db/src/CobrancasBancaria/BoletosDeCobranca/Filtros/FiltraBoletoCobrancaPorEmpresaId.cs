/*
 * Builds a billing-slip filter keeping slips whose EmpresaId is in the given list.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorEmpresaId : IFiltraBoletoCobrancaPorEmpressaId
{
    public List<int> EmpresaIds { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list returns null, so no company restriction applies.
        if (EmpresaIds == null || !EmpresaIds.Any())
            return null;

        return e => EmpresaIds.Contains(e.EmpresaId);
    }
}
