/*
 * Query filter keeping rows whose status code is listed in StatusIds.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros
{
    public class FiltraAdministracaoDeCreditoPorStatus : IFiltraAdministracaoDeCreditoPorStatus
    {
        /// <summary>
        /// A null AdminCreditoStatus is treated as 0. So StatusIds = [0, 2] matches rows with
        /// status 2, rows with status 0 and rows with no status at all.
        /// </summary>
        public Expression<Func<ArquivosAdministracaoDeCredito, bool>> ObterExpressaoParaFiltro() =>
            b => StatusIds.Contains(b.AdminCreditoStatus ?? 0);

        public List<int> StatusIds { get; set; }
    }
}
