/*
 * Turns an optional date range into a predicate on CustodiaDeCheque.DataCheque. Each given bound
 * is inclusive, and a missing bound leaves that side open.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros
{
    public class FiltraCustodiaDeChequePorData : IFiltraCustodiaDeChequePorData
    {
        public DateTime? DataDeInicio { get; set; }

        public DateTime? DataDeTermino { get; set; }

        public Expression<Func<CustodiaDeCheque, bool>> ObterExpressaoParaFiltro()
        {
            // With both bounds set, a cheque dated exactly on either limit is kept, since both
            // comparisons include equality.
            if (DataDeInicio != null && DataDeTermino != null)
            {
                return (m) => m.DataCheque >= DataDeInicio && m.DataCheque <= DataDeTermino;
            }
            else if (DataDeInicio == null && DataDeTermino != null)
            {
                return (m) => m.DataCheque <= DataDeTermino;
            }
            else if (DataDeInicio != null && DataDeTermino == null)
            {
                return (m) => m.DataCheque >= DataDeInicio;
            }

            // With neither bound set, no predicate is built and null is returned. Callers must
            // treat null as no date restriction.
            return null;
        }
    }
}
