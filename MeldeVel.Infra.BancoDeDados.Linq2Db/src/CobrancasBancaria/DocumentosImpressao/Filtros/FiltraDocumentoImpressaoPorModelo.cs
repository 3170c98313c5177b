/*
 * Builds a predicate on ModeloId with no empty case: it always returns an expression, so an unset
 * ModeloId (0) keeps only documents whose ModeloId is 0.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorModelo : IFiltraDocumentoImpressaoPorModelo
{
    public int ModeloId { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        // The lambda reads ModeloId through this object when the query is translated, not when the
        // expression is built.
        return e => e.ModeloId == ModeloId;
    }
}
