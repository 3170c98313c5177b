/*
 * Query filter keeping rows whose EmpresaId appears in EmpresaIds.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros
{
    public class FiltraAdministracaoDeCreditoPorEmpressaId : IFiltraAdministracaoDeCreditoPorEmpressaId
    {
        /// <summary>
        /// Contains on the captured list becomes a membership test over all the ids. The list is
        /// read when the query is translated, not when this method runs.
        /// </summary>
        public Expression<Func<ArquivosAdministracaoDeCredito, bool>> ObterExpressaoParaFiltro() => 
            b => EmpresaIds.Contains(b.EmpresaId);

        public List<int> EmpresaIds { get; set; }
    }
}
