/*
 * Builds a predicate that keeps custody cheques whose StatusId is in StatusIds.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros
{
    public class FiltraCustodiaDeChequePorStatus : IFiltraCustodiaDeChequePorStatus
    {
        public List<int> StatusIds { get; set; }

        public Expression<Func<CustodiaDeCheque, bool>> ObterExpressaoParaFiltro()
        {
            // Membership is tested against the list as it stands when the query is evaluated.
            return x => StatusIds.Contains(x.StatusId);
        }
    }
}
