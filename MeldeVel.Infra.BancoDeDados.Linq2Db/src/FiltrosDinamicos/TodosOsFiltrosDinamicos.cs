/*
 * Stores and queries users' saved dynamic filters in the logged-in company's database. Each method
 * passes that database name and a predicate or entity to the base repository helpers.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.FiltrosDinamicos;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.FiltrosDinamicos
{
    public class TodosOsFiltrosDinamicos : Repositorio<FiltroDinamico>, ITodosOsFiltrosDinamicos
    {
        private readonly IEmpresaLogada _empresaLogada;

        public TodosOsFiltrosDinamicos(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

        /// <summary>
        /// A filter is visible when it belongs to the given screen and is either public or authored
        /// by this user. Another user's private filter on the same screen is excluded.
        /// </summary>
        public List<FiltroDinamico> ObterVisiveisPara(string tela, string usuario) => ObterPor(_empresaLogada.CompanyDb, f => f.Tela == tela && (f.Compartilhamento == CompartilhamentoDoFiltroDinamicoEnum.Publico || f.Autor == usuario));

        public FiltroDinamico ObterPorCodigo(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, f => f.Codigo == codigo);

        /// <summary>
        /// Treats a name as taken only for the same screen and author. The filter's own code is
        /// excluded, so saving an existing filter under its current name does not count as a
        /// duplicate.
        /// </summary>
        public bool ExisteComNome(FiltroDinamico filtro)
        {
            var encontrado = ObterSimplesPor(_empresaLogada.CompanyDb, f => f.Tela == filtro.Tela && f.Autor == filtro.Autor && f.Nome == filtro.Nome && f.Codigo != filtro.Codigo);
            return encontrado != null;
        }

        public void Incluir(FiltroDinamico filtro) => Incluir(_empresaLogada.CompanyDb, filtro);

        public void Atualizar(params FiltroDinamico[] filtros) => base.Atualizar(_empresaLogada.CompanyDb, filtros);

        /// <summary>
        /// Deletes every filter whose code is in the list; an empty list matches nothing.
        /// </summary>
        public void Remover(List<int> codigos) => Remover(_empresaLogada.CompanyDb, f => codigos.Contains(f.Codigo));
    }
}
