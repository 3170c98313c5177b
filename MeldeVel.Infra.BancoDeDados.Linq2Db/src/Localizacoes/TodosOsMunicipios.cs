/*
 * Municipalities are looked up by code, by a list of codes, by state and name, or through the
 * selection list. Each call resolves its database first, using a named database when one is given
 * and the logged company's database when the name is null. The selection-list query is the only
 * one that sorts, ordering by Nome inside the database query.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Localizacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Localizacoes;

/// <summary>
/// The municipalities of SAP (OCNT), in the logged company's database unless another is named.
/// </summary>
public class TodosOsMunicipios : Repositorio<Municipio>, ITodosOsMunicipios, ITodasListaDeSelecao<Municipio>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsMunicipios(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Only null picks the company database; any other string, empty included, is used as the
    /// database name.
    /// </summary>
    private string Banco(string bancoDeDados) => bancoDeDados ?? _empresaLogada.CompanyDb;

    public Municipio ObterPor(string codigoDoMunicipio, string bancoDeDados = null) =>
        ObterSimplesPor(Banco(bancoDeDados), m => m.Codigo == codigoDoMunicipio);

    public List<Municipio> ObterTodosPor(string bancoDeDados = null) => ObterTodos(Banco(bancoDeDados));

    /// <summary>
    /// A null or empty list returns an empty list without querying.
    /// </summary>
    public List<Municipio> ObterTodosPor(List<string> codigosDosMunicipios, string bancoDeDados = null) =>
        codigosDosMunicipios is null || !codigosDosMunicipios.Any()
            ? new List<Municipio>()
            : ObterPor(Banco(bancoDeDados), m => codigosDosMunicipios.Contains(m.Codigo));

    /// <summary>
    /// Both the state code and the name must match exactly, so several municipalities can come back
    /// only if they share both.
    /// </summary>
    public List<Municipio> ObterPor(string codigoEstado, string nomeMunicipio, string bancoDeDados = null) =>
        ObterPor(Banco(bancoDeDados), m => m.Estado == codigoEstado && m.Nome == nomeMunicipio);

    public List<Municipio> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // Unlike the payment-method list, conditions are passed as given, without dropping those
        // whose value is null.
        var expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista);
        // When the base builds no expression, the whole table is read. The OrderBy runs within
        // ExecutarComTabela as part of the query.
        return ExecutarComTabela(Banco(bancoDeDados), tabela => (expressao == null ? tabela : tabela.Where(expressao))
            .OrderBy(m => m.Nome)
            .ToList());
    }
}
