/*
 * Builds a predicate keeping documents whose ParceiroCodigo equals this filter's ParceiroCodigo,
 * which is read when the expression is evaluated.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

public class FiltroDocumentoSapPorParceiroCodigo : IFiltroDocumentoSapPorParceiroCodigo
{
    public string ParceiroCodigo { get; set; }

    public Expression<Func<DocumentoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        return s => s.ParceiroCodigo == ParceiroCodigo;
    }
}
