/*
 * Builds a predicate keeping documents whose DocumentoId is in DocumentosIds. The list is read
 * when the expression is evaluated, not when it is built.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

public class FiltroDocumentoSapPorDocumentoIds : IFiltroDocumentoSapPorDocumentoIds
{
    public List<int> DocumentosIds { get; set; }

    public Expression<Func<DocumentoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        return s => DocumentosIds.Contains(s.DocumentoId);
    }
}
