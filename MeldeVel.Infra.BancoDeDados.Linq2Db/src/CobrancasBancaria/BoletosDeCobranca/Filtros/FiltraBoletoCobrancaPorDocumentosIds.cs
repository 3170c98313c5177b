/*
 * Builds a billing-slip filter keeping slips whose DocumentoId is among the given document ids.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;

public class FiltraBoletoCobrancaPorDocumentosIds : IFiltraBoletoCobrancaPorDocumentosIds
{
    public List<int> DocumentosIds { get; set; } = [];

    public Expression<Func<BoletoDeCobranca, bool>> ObterExpressaoParaFiltro()
    {
        // No ids means null, and the filter adds no condition.
        if (DocumentosIds == null || !DocumentosIds.Any())
            return null;

        return e => DocumentosIds.Contains(e.DocumentoId);
    }
}
