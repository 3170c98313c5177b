/*
 * Query filter matching ParceiroCodigo exactly.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros
{
    public class FiltraAdministracaoDeCreditoPorParceiro : IFiltraAdministracaoDeCreditoPorParceiro
    {
        /// <summary>
        /// A predicate is returned whatever ParceiroCodigo holds; unlike the date filters, no case
        /// yields null.
        /// </summary>
        public Expression<Func<ArquivosAdministracaoDeCredito, bool>> ObterExpressaoParaFiltro() => 
            b => b.ParceiroCodigo == ParceiroCodigo;

        public string ParceiroCodigo { get; set; }
    }
}
