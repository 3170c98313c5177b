/*
 * Query filter that matches ArquivosAdministracaoDeCredito rows by ConvenioId.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros
{
    public class FiltraAdministracaoDeCreditoPorConvenio : IFiltraAdministracaoDeCreditoPorConvenio
    {
        public int ConvenioId { get; set; }

        /// <summary>
        /// The lambda reads the ConvenioId property through this, so the value used is the one the
        /// property holds when the query is translated.
        /// </summary>
        public Expression<Func<ArquivosAdministracaoDeCredito, bool>> ObterExpressaoParaFiltro() => 
            b => b.ConvenioId == ConvenioId;
    }
}
