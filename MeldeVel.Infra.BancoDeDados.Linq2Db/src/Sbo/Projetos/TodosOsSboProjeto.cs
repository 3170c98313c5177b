/*
 * Reads projects from a named database, or from the logged-in company's database when no name is
 * given. A caller can ask for one project by code, for all projects, or for a pick-list search
 * over a field, a value and optional conditions. All three reads go through ObterQuery, which
 * projects each row into a new SboProjeto with its code, name and a display text for Active.
 * Filters are therefore applied to the projected object, so a condition on Active compares against
 * "Sim" or "Não" and not against the stored code.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Projetos;

public class TodosOsSboProjeto : Repositorio<SboProjeto>, ITodosOsSboProjeto, ITodasListaDeSelecao<SboProjeto>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboProjeto(
        IControleDeTransacao controleDeTransacao,
        IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    { }

    public SboProjeto? ObterPor(string? bancoDeDados, string codigo)
    {
        // Only null falls back to CompanyDb, and an empty string is passed on unchanged.
        var dataBase = bancoDeDados ?? _empresaLogada.CompanyDb;

        return this.Executar(dataBase, db =>
        {
            var query = ObterQuery(db);
            // Returns null when no project has this code.
            return query.FirstOrDefault(p => p.PrjCode == codigo);
        });
    }

    private IQueryable<SboProjeto> ObterQuery(DataConnection db)
    {
        var query = from prj in ObterTabela<SboProjeto>(db, (string?)null)
                    select new SboProjeto
                    {
                        PrjCode = prj.PrjCode,
                        PrjName = prj.PrjName,
                        Active = prj.Active == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) ? "Sim" : "Não"
                    };
        return query;
    }

    public List<SboProjeto> ObterTodosPor(string? bancoDeDados)
    {
        var dataBase = bancoDeDados ?? _empresaLogada.CompanyDb;

        return this.Executar(dataBase, db =>
        {
            var query = ObterQuery(db);
            var lista = query.ToList();
            return lista;
        });
    }

    public List<SboProjeto> ObterPor(string campoDePesquisa, string valorParaPesquisa, List<Dominio.Comum.ListaDeSelecao.CondicaoListaDeSelecao>? condicaoLista = null, string? bancoDeDados = null)
    {
        // The predicate is built before Executar, outside the connection, and only applied to the
        // query inside the callback.
        var expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista);
        var dataBase = bancoDeDados ?? _empresaLogada.CompanyDb;

        return this.Executar(dataBase, db =>
        {
            var query = ObterQuery(db);
            // When no expression is produced, the query runs without a filter and every project is
            // returned.
            return expressao != null ? query.Where(expressao).ToList() : query.ToList();
        });
    }
}
