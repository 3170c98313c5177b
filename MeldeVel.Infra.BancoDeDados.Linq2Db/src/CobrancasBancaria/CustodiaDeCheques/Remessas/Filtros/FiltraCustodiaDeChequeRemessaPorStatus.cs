/*
 * Builds a predicate that keeps cheque custody remittances whose Status is one of StatusIds.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas.Filtros
{
    public class FiltraCustodiaDeChequeRemessaPorStatus : IFiltraCustodiaDeChequeRemessaPorStatus
    {
        public List<int> StatusIds { get; set; }

        public Expression<Func<CustodiaDeChequeRemessa, bool>> ObterExpressaoParaFiltro()
        {
            // The Status column is compared with the int ids in the list, and the list is read
            // when the query runs.
            return x => StatusIds.Contains(x.Status);
        }
    }
}
