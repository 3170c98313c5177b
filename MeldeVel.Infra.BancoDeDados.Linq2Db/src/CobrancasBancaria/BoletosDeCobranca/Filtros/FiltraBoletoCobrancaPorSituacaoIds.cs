/*
 * Builds a billing-slip filter keeping slips whose Situacao is one of the given ids.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorSituacaoIds : IFiltraBoletoCobrancaPorSituacaoIds
{
    public List<int> SituacaoIds { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // A null or empty list returns null rather than excluding every slip.
        if (SituacaoIds == null || !SituacaoIds.Any())
            return null;

        return e => SituacaoIds.Contains(e.Situacao);
    }
}
