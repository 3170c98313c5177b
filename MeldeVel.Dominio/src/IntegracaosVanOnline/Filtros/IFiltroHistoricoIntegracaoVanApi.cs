/*
 * Declares filters for VAN integration history records: each filter yields a LINQ expression over
 * HistoricoIntegracaoVanApi, and three sub-interfaces add the process, status or bank value that
 * the expression can test.
 */
using System;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Filtros
{
    public interface IFiltroHistoricoIntegracaoVanApi
    {
        /// <summary>
        /// An expression tree, unlike a plain delegate, can be inspected or translated by a LINQ
        /// provider.
        /// </summary>
        Expression<Func<HistoricoIntegracaoVanApi, bool>> ObterExpressaoParaFiltro();
    }

    public interface IFiltroHistoricoIntegracaoVanApiPorProcesso : IFiltroHistoricoIntegracaoVanApi
    {
        int ProcessoVan { get; set; }
    }

    /// <summary>
    /// Status is an int here; StatusProcessamentoVanEnum holds values 0 to 3.
    /// </summary>
    public interface IFiltroHistoricoIntegracaoVanApiPorStatus : IFiltroHistoricoIntegracaoVanApi
    {
        int Status { get; set; }
    }

    public interface IFiltroHistoricoIntegracaoVanApiPorBanco : IFiltroHistoricoIntegracaoVanApi
    {
        string BancoCodigo { get; set; }
    }
}
