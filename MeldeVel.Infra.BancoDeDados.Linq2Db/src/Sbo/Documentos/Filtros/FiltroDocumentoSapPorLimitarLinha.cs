/*
 * Carries a row limit in LimiteRegistro but supplies no predicate. ObterExpressaoParaFiltro
 * returns null, so the limit never becomes a where condition.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

public class FiltroDocumentoSapPorLimitarLinha : IFiltroDocumentoSapPorLimitarLinha
{
    public int LimiteRegistro { get; set; }

    public Expression<Func<DocumentoDoSap, bool>>? ObterExpressaoParaFiltro()
    {
        return null;
    }
}
