/*
 * A repository for ConsolidadorDeCartao rows in the logged company's CompanyDb. Each consolidator
 * is identified by its string Codigo. It gives a full listing, lookup by one code or by a list of
 * codes, updates, and a code-to-name pair list for selection data that is built from the full
 * listing.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Consolidadores;

/// <summary>
/// The card consolidators (IV_IB_ConsolidadorDeCartao, as the migrations fill it), in the company
/// database.
/// </summary>
public class TodosConsolidadorDeCartao : Repositorio<ConsolidadorDeCartao>, ITodosConsolidadorDeCartao
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosConsolidadorDeCartao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<ConsolidadorDeCartao> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public ConsolidadorDeCartao ObterPor(string codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.Codigo == codigo);

    /// <summary>
    /// This loads every consolidator through ObterTodos and then projects the rows in memory into
    /// Codigo/Nome pairs, keeping their order. Because the result is a List and not a dictionary, a
    /// repeated Codigo would give repeated pairs instead of throwing.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterTodosChavesEValores() =>
        ObterTodos().Select(c => new KeyValuePair<string, string>(c.Codigo, c.Nome)).ToList();

    public void Atualizar(ConsolidadorDeCartao consolidador) => Atualizar(_empresaLogada.CompanyDb, consolidador);

    /// <summary>
    /// An empty codigos list matches no consolidators. ObterPor(string), by contrast, returns a
    /// single row through ObterSimplesPor.
    /// </summary>
    public List<ConsolidadorDeCartao> ObterTodosPor(List<string> codigos) =>
        ObterPor(_empresaLogada.CompanyDb, c => codigos.Contains(c.Codigo));
}
