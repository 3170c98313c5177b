/*
 * Builds a period filter on DataVencimento from two optional bounds. Depending on which bounds are
 * set, it produces a two-sided predicate, a one-sided predicate, or none.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using System;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros
{
    public class FiltraDocumentoImpressaoPorDataDeVencimento :
        IFiltraDocumentoImpressaoPorDataDeVencimento, IFiltroPorPeriodo
    {
        public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
        {
            if (DataDeInicio.HasValue && DataDeTermino.HasValue)
            {
                // Both comparisons include equality, so a DataVencimento equal to DataDeInicio or
                // DataDeTermino is kept.
                return m => m.DataVencimento >= DataDeInicio && m.DataVencimento <= DataDeTermino;
            }
            else if (!DataDeInicio.HasValue && DataDeTermino.HasValue)
            {
                return m => m.DataVencimento <= DataDeTermino;
            }
            else if (DataDeInicio.HasValue && !DataDeTermino.HasValue)
            {
                return m => m.DataVencimento >= DataDeInicio;
            }
            // When neither bound is set there is no predicate, and the caller gets null instead of
            // an expression that always holds.
            return null;
        }
        public DateTime? DataDeInicio { get; set; }
        public DateTime? DataDeTermino { get; set; }
    }
}
