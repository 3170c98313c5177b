/*
 * Builds a predicate that keeps documents whose model code is in ModeloCodigos; a null or empty
 * list returns null rather than a predicate that would match nothing.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorModeloCodigos : IFiltraDocumentoImpressaoPorModeloCodigos
{
    public List<string> ModeloCodigos { get; set; } = [];

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        if (ModeloCodigos == null || !ModeloCodigos.Any())
            return null;

        return e => ModeloCodigos.Contains(e.ModeloCodigo);
    }
}
