/*
 * Stores each user's default dynamic filter per screen in the logged-in company's database. Each
 * operation uses the base repository helpers.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.FiltrosDinamicos;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.FiltrosDinamicos
{
    public class TodosOsFiltrosDinamicosPadrao : Repositorio<FiltroDinamicoPadrao>, ITodosOsFiltrosDinamicosPadrao
    {
        private readonly IEmpresaLogada _empresaLogada;

        public TodosOsFiltrosDinamicosPadrao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

        /// <summary>
        /// Looks up a single default by screen and user through ObterSimplesPor.
        /// </summary>
        public FiltroDinamicoPadrao ObterPor(string tela, string usuario) => ObterSimplesPor(_empresaLogada.CompanyDb, p => p.Tela == tela && p.Usuario == usuario);

        public void Incluir(FiltroDinamicoPadrao padrao) => Incluir(_empresaLogada.CompanyDb, padrao);

        public void Atualizar(FiltroDinamicoPadrao padrao) => Atualizar(_empresaLogada.CompanyDb, padrao);

        public void Remover(FiltroDinamicoPadrao padrao) => Remover(_empresaLogada.CompanyDb, padrao);

        /// <summary>
        /// Removes every default whose CodigoDoFiltro is among the given filter codes, so defaults
        /// pointing at filters being deleted can be cleared in one call.
        /// </summary>
        public void RemoverPorFiltros(List<int> codigosDosFiltros) => Remover(_empresaLogada.CompanyDb, p => codigosDosFiltros.Contains(p.CodigoDoFiltro));
    }
}
