/*
 * Carries an ordering choice in TipoOrdenacao and supplies no predicate. ObterExpressaoParaFiltro
 * returns null, so nothing is filtered by it.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

public class FiltroDocumentoSapPorOrder : IFiltroDocumentoSapPorOrder
{
    public TipoOrdenacaoEnum TipoOrdenacao { get; set; }

    public Expression<Func<DocumentoDoSap, bool>>? ObterExpressaoParaFiltro()
    {
        return null;
    }
}
