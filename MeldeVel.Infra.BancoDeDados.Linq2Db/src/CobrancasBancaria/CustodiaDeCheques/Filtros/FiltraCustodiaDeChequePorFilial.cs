/*
 * Supplies a predicate that keeps custody cheques of the branch in FilialId.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros
{
    public class FiltraCustodiaDeChequePorFilial : IFiltraCustodiaDeChequePorFilial
    {
        /// <summary>
        /// This is an int, so an unset filter matches FilialId 0 rather than every branch.
        /// </summary>
        public int FilialId { get; set; }

        public Expression<Func<CustodiaDeCheque, bool>> ObterExpressaoParaFiltro()
        {
            return x => x.FilialId == FilialId;
        }
    }
}
