/*
 * Supplies a predicate that keeps custody cheques of the contract in ContratoId.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros
{
    public class FiltraCustodiaDeChequePorContratoId : IFiltraCustodiaDeChequePorContratoId
    {
        /// <summary>
        /// Defaults to 0 when never set, and the filter then matches ContratoId 0.
        /// </summary>
        public int ContratoId { get; set; }

        public Expression<Func<CustodiaDeCheque, bool>> ObterExpressaoParaFiltro()
        {
            return x => x.ContratoId == ContratoId;
        }
    }
}
