/*
 * Looks up transaction codes by string code or lists them all, through the Repositorio base. Each
 * lookup has one overload taking an explicit database name and one without it, which forwards the
 * logged company's CompanyDb, so the query itself is written once.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CodigosTransacao;

/// <summary>
/// Transaction codes of the SAP company (OTRC).
/// </summary>
public class TodosOsCodigoTransacaoDoSap : Repositorio<CodigoTransacao>, ITodosOsCodigoTransacaoDoSap
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsCodigoTransacaoDoSap(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Here bancoDeDados is used exactly as given, with no fallback to the logged company.
    /// </summary>
    public CodigoTransacao ObterPor(string bancoDeDados, string codigo) => ObterSimplesPor(bancoDeDados, c => c.Codigo == codigo);

    /// <summary>
    /// Forwards to the overload above with CompanyDb as the database.
    /// </summary>
    public CodigoTransacao ObterPor(string trnsCode) => ObterPor(_empresaLogada.CompanyDb, trnsCode);

    public List<CodigoTransacao> ObterTodosPor(string bancoDeDados) => ObterTodos(bancoDeDados);

    public List<CodigoTransacao> ObterTodosPor() => ObterTodosPor(_empresaLogada.CompanyDb);
}
