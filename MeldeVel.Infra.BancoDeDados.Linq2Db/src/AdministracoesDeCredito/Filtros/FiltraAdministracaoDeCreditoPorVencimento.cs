/*
 * Query filter on BoletoVencimento built from two optional date bounds, both inclusive.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;
using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros
{
    public class FiltraAdministracaoDeCreditoPorVencimento : IFiltraAdministracaoDeCreditoPorVencimento
    {
        /// <summary>
        /// Uses the same four cases as the emission filter: both bounds, end only, start only, or
        /// null when neither is set. Here the bounds are unwrapped with .Value inside the lambda,
        /// but only in branches where that bound was found non-null when the expression was built.
        /// Example: only DataDeTermino set keeps rows due on or before it.
        /// </summary>
        public Expression<Func<ArquivosAdministracaoDeCredito, bool>> ObterExpressaoParaFiltro()
        {
            if (DataDeInicio is not null && DataDeTermino is not null)
                return m => m.BoletoVencimento >= DataDeInicio.Value && m.BoletoVencimento <= DataDeTermino.Value;

            if (DataDeInicio is null && DataDeTermino is not null)
                return m => m.BoletoVencimento <= DataDeTermino.Value;

            if (DataDeInicio is not null && DataDeTermino is null)
                return m => m.BoletoVencimento >= DataDeInicio.Value;

            return null;
        }

        public DateTime? DataDeInicio { get; set; }
        public DateTime? DataDeTermino { get; set; }
    }
}
