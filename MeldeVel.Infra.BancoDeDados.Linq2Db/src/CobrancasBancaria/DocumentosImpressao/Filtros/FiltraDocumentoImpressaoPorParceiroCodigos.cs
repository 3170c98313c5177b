/*
 * Builds a predicate that keeps documents of any partner listed in ParceirosCodigos; a null or
 * empty list returns null rather than a predicate that would match nothing.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorParceiroCodigos : IFiltraDocumentoImpressaoPorParceiroCodigos
{
    public List<string> ParceirosCodigos { get; set; } = [];

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (ParceirosCodigos == null || !ParceirosCodigos.Any())
            return null;

        return e => ParceirosCodigos.Contains(e.ParceiroCodigo);
    }
}
