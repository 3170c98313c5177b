/*
 * Builds a predicate that keeps printable documents whose FilialCodigo is in FilialIds, so [1, 3]
 * keeps branches 1 and 3; a null or empty list returns null rather than a predicate matching
 * nothing.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorFilial : IFiltraDocumentoImpressaoPorFilial
{
    public List<int> FilialIds { get; set; } = [];

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (FilialIds == null || !FilialIds.Any())
            return null;

        return e => FilialIds.Contains(e.FilialCodigo);
    }
}
