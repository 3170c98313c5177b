/*
 * Fetches G/L account rows by code, by a list of codes, in full, by branch list, or by pick-list
 * search. Each method turns its argument into a predicate over ContaContabilDoSap and hands it,
 * with the given database name or else the logged company's CompanyDb, to the Repositorio base.
 * The list overload lets a caller resolve many accounts in one query.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasContabils;

/// <summary>
/// G/L accounts of the SAP company (OACT), for lookups and selection lists; every method falls
/// back to the logged company's database when none is given.
/// </summary>
public class TodosOsSboContaContabil : Repositorio<ContaContabilDoSap>, ITodasAsContaContabilDoSap, ITodasListaDeSelecao<ContaContabilDoSap>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboContaContabil(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public ContaContabilDoSap ObterPor(string codigo, string bancoDeDados = null) =>
        ObterSimplesPor(bancoDeDados ?? _empresaLogada.CompanyDb, c => c.Codigo == codigo);

    /// <summary>
    /// Codes are matched by Contains, so repeated codes in the list, e.g. [A, B, B, A], still
    /// return each account once.
    /// </summary>
    public List<ContaContabilDoSap> ObterPor(List<string> codigos, string bancoDeDados = null) =>
        ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, c => codigos.Contains(c.Codigo));

    public List<ContaContabilDoSap> ObterTodosPor(string bancoDeDados = null) =>
        ObterTodos(bancoDeDados ?? _empresaLogada.CompanyDb);

    /// <summary>
    /// Matches CodigoFilial against the given branch ids; for example [1, 3] returns the accounts
    /// of branches 1 and 3.
    /// </summary>
    public List<ContaContabilDoSap> ObterPorFilial(List<int> filialIds, string bancoDeDados = null) =>
        ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, c => filialIds.Contains(c.CodigoFilial));

    /// <summary>
    /// Resolves to the predicate overload, passing the expression that ObterExpressao builds from
    /// the field, value and conditions.
    /// </summary>
    public List<ContaContabilDoSap> ObterPor(string campoDePesquisa, string valorParaPesquisa, List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null) =>
        ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
}
