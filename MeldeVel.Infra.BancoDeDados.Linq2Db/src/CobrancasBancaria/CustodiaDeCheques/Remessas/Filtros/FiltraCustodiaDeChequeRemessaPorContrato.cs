/*
 * Supplies a predicate that keeps cheque custody remittances of the contract in ContratoId.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas.Filtros
{
    public class FiltraCustodiaDeChequeRemessaPorContrato : IFiltraCustodiaDeChequeRemessaPorContrato
    {
        public int ContratoId { get; set; }

        public Expression<Func<CustodiaDeChequeRemessa, bool>> ObterExpressaoParaFiltro()
        {
            // ContratoId is read from this instance when the query is translated, so later changes
            // to it still apply.
            return x => x.ContratoId == ContratoId;
        }
    }
}
