/*
 * Each document filter supplies its condition as an expression tree over DocumentoDoSap.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSap
    {
        Expression<Func<DocumentoDoSap, bool>> ObterExpressaoParaFiltro();
    }
}
