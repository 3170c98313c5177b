/*
 * Builds a predicate keeping documents whose NumeroDocumento equals this filter's NumeroDocumento.
 * The property is read when the expression is evaluated.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

public class FiltroDocumentoSapPorNumeroDocumento : IFiltroDocumentoSapPorNumeroDocumento
{
    public int NumeroDocumento { get; set; }

    public Expression<Func<DocumentoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        return s => s.NumeroDocumento == NumeroDocumento;
    }
}
