/*
 * Turns an optional date range into a predicate on CustodiaDeChequeRemessa.Data. Each given bound
 * is inclusive, and a missing bound leaves that side open.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros;
using System;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas.Filtros
{
    public class FiltraCustodiaDeChequeRemessaPorData : IFiltraCustodiaDeChequeRemessaPorData
    {
        public DateTime? DataDeInicio { get; set; }

        public DateTime? DataDeTermino { get; set; }

        public Expression<Func<CustodiaDeChequeRemessa, bool>> ObterExpressaoParaFiltro()
        {
            if (DataDeInicio != null && DataDeTermino != null)
            {
                return (m) => m.Data >= DataDeInicio && m.Data <= DataDeTermino;
            }
            else if (DataDeInicio == null && DataDeTermino != null)
            {
                // With only an end date, every remittance up to and including DataDeTermino is
                // kept.
                return (m) => m.Data <= DataDeTermino;
            }
            else if (DataDeInicio != null && DataDeTermino == null)
            {
                return (m) => m.Data >= DataDeInicio;
            }

            // With no bounds, this returns null instead of an always-true predicate, so the caller
            // must skip the filter when it gets null.
            return null;
        }
    }
}
