/*
 * Repository of Banco records that queries the logged-in company's database unless another
 * database is named. Lookups by code, by id, by a list of either, or by a named field and search
 * text all hand a predicate or table query to the Repositorio base, which runs it against the
 * chosen database. The field-and-text search also serves the selection-list contract.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Bancos
{
    public class TodosOsBancos : Repositorio<Banco>, ITodosOsBancos, ITodasListaDeSelecao<Banco>
    {
        private readonly IEmpresaLogada _empresaLogada;

        public TodosOsBancos(IControleDeTransacao controleDeTransacao,
                             IEmpresaLogada empresaLogada,
                             MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<Banco> ObterTodos()
        {
            return ObterTodas(_empresaLogada.CompanyDb);
        }

        public List<Banco> ObterTodosPor(string? bancoDeDados = null)
        {
            // A null bancoDeDados falls back to the logged-in company's database; the other
            // overloads with an optional database do the same.
            var empresaDb = bancoDeDados ?? _empresaLogada.CompanyDb;
            return ObterTodas(empresaDb);
        }

        public Banco? ObterPor(string codigo, string? bancoDeDados = null)
        {
            return ObterSimplesPor(bancoDeDados ?? _empresaLogada.CompanyDb, c => c.Codigo == codigo);
        }

        public Banco? ObterPor(int bancoId, string? bancoDeDados = null)
        {
            var empresaDb = bancoDeDados ?? _empresaLogada.CompanyDb;
            return ObterSimplesPor(empresaDb, c => c.Id == bancoId);
        }

        public IEnumerable<Banco> ObterPor(List<string> codigosDebanco)
        {
            // An empty code list returns an empty list without running a query. This overload
            // always uses the logged-in company.
            return !codigosDebanco.Any()
                ? new List<Banco>()
                : ObterPor(_empresaLogada.CompanyDb, s => codigosDebanco.Contains(s.Codigo));
        }

        public List<Banco> ObterPor(List<int> bancosId, string? bancoDeDados = null)
        {
            return ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, b => bancosId.Contains(b.Id));
        }

        public List<Banco> ObterPor(string campoDePesquisa, string valorParaPesquisa,
                                    List<CondicaoListaDeSelecao>? condicaoLista = null,
                                    string? bancoDeDados = null)
        {
            // Only conditions whose Filtros list is empty are passed on; a null list stays null.
            var listaFiltrada = condicaoLista != null
                ? condicaoLista.Where(x => !x.Filtros.Any()).ToList()
                : null;

            var expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, listaFiltrada);
            // With no expression built, every bank is returned; in both cases rows are ordered by
            // Codigo.
            return ExecutarComTabela(bancoDeDados ?? _empresaLogada.CompanyDb, tabela => expressao == null
                                                                    ? tabela.OrderBy(x => x.Codigo).ToList()
                                                                    : tabela.Where(expressao).OrderBy(x => x.Codigo)
                                                                    .ToList());
        }
    }
}
