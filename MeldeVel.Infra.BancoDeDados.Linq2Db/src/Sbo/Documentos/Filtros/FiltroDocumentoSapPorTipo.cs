/*
 * Builds a predicate keeping documents whose DocumentoTipo appears in Tipos. The list is read when
 * the expression is evaluated.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

public class FiltroDocumentoSapPorTipo : IFiltroDocumentoSapPorTipo
{
    public List<int> Tipos { get; set; }

    public Expression<Func<DocumentoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        return s => Tipos.Contains(s.DocumentoTipo);
    }
}
