/*
 * Builds a predicate that keeps custody cheques whose NumeroCheque is one of NumerosDoCheques.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros
{
    public class FiltraCustodiaDeChequePorNumerosCheques : IFiltraCustodiaDeChequePorNumerosCheques
    {
        public List<int> NumerosDoCheques { get; set; }

        public Expression<Func<CustodiaDeCheque, bool>> ObterExpressaoParaFiltro()
        {
            // The list is reached through this instance when the query runs, so items added after
            // this call are still included.
            return x => NumerosDoCheques.Contains(x.NumeroCheque);
        }
    }
}
