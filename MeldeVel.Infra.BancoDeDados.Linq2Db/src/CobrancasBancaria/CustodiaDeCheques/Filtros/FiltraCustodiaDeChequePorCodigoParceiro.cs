/*
 * Builds the predicate that keeps custody cheques whose CodigoParceiro equals this filter's
 * CodigoParceiro.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros
{
    public class FiltraCustodiaDeChequePorCodigoParceiro : IFiltraCustodiaDeChequePorCodigoParceiro
    {
        public string CodigoParceiro { get; set; }

        public Expression<Func<CustodiaDeCheque, bool>> ObterExpressaoParaFiltro()
        {
            // The expression reads the property through this instance, so it uses the value set
            // when the query runs.
            return x => x.CodigoParceiro == CodigoParceiro;
        }
    }
}
