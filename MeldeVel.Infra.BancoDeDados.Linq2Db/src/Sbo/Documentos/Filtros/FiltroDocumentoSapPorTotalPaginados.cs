/*
 * Carries a page size in RegistrosPaginados but supplies no predicate. ObterExpressaoParaFiltro
 * returns null, so nothing is filtered by it.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

public class FiltroDocumentoSapPorTotalPaginados : IFiltroDocumentoSapPorTotalPaginados
{
    public int RegistrosPaginados { get; set; }

    public Expression<Func<DocumentoDoSap, bool>>? ObterExpressaoParaFiltro()
    {
        return null;
    }
}
