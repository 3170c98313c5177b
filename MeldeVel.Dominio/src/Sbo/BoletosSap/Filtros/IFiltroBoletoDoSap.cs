/*
 * Declares filter objects for BoletoDoSap queries. The base method returns an expression over
 * BoletoDoSap. Each derived interface adds one criterion: branch ids, document types, payment
 * form, ids, status ids or type.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Sbo.BoletosSap.Filtros
{
    public interface IFiltroBoletoDoSap
    {
        Expression<System.Func<BoletoDoSap, bool>> ObterExpressaoParaFiltro();
    }

    public interface IFiltroBoletoDoSapFilialIds : IFiltroBoletoDoSap
    {
        List<int> FilialIds { get; set; }
    }

    public interface IFiltroBoletoDoSapPorDocumentoTipo : IFiltroBoletoDoSap
    {
        List<int> DocumentoTipos { get; set; }
    }

    public interface IFiltroBoletoDoSapPorFormaDePagamento : IFiltroBoletoDoSap
    {
        string FormaDePagamento { get; set; }
    }

    public interface IFiltroBoletoDoSapPorIds : IFiltroBoletoDoSap
    {
        List<int> Ids { get; set; }
    }

    /// <summary>
    /// Status ids are strings here, while the other id lists hold ints.
    /// </summary>
    public interface IFiltroBoletoDoSapPorStatusIds : IFiltroBoletoDoSap
    {
        List<string> StatusIds { get; set; }
    }

    public interface IFiltroBoletoDoSapPorTipo : IFiltroBoletoDoSap
    {
        string Tipo { get; set; }
    }
}
