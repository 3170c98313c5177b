/*
 * Reads SAP items through the base repository, either all of them or those matching a search
 * field, value and optional conditions. When no database is given, the logged company's database
 * is used, and no extra mapping is added.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Itens;

/// <summary>
/// Items of the SAP company (OITM), read from the given database or the logged company's.
/// </summary>
public class TodosOsSboItem : Repositorio<SboItem>, ITodosOsSboItem, ITodasListaDeSelecao<SboItem>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboItem(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Only null selects the logged company's database; an empty string is passed on unchanged.
    /// </summary>
    public List<SboItem> ObterTodosPor(string bancoDeDados = null) => ObterTodos(bancoDeDados ?? _empresaLogada.CompanyDb);

    public List<SboItem> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // The filter is built by the base ObterExpressao from the field, value and conditions,
        // then run against the chosen database.
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
