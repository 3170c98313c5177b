/*
 * Query filter on DataDocumento built from two optional date bounds, both inclusive.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;
using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros
{
    public class FiltraAdministracaoDeCreditoPorEmissao : IFiltraAdministracaoDeCreditoPorEmissao
    {
        /// <summary>
        /// Picks one of four cases. Both bounds give start &lt;= DataDocumento &lt;= end. Only the
        /// end gives &lt;= end, and only the start gives &gt;= start. With neither bound set, the
        /// method returns null rather than a predicate. Example: DataDeInicio set and DataDeTermino
        /// null keeps rows dated on or after that start.
        /// </summary>
        public Expression<Func<ArquivosAdministracaoDeCredito, bool>> ObterExpressaoParaFiltro()
        {
            if (DataDeInicio is not null && DataDeTermino is not null)
                return m => m.DataDocumento >= DataDeInicio && m.DataDocumento <= DataDeTermino;

            if (DataDeInicio is null && DataDeTermino is not null)
                return m => m.DataDocumento <= DataDeTermino;

            if (DataDeInicio is not null && DataDeTermino is null)
                return m => m.DataDocumento >= DataDeInicio;

            return null;
        }

        public DateTime? DataDeInicio { get; set; }
        public DateTime? DataDeTermino { get; set; }
    }
}
