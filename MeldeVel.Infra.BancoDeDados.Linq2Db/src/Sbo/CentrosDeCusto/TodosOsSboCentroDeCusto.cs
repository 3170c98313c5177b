/*
 * Reads cost centre rows by code, in full, by dimension, or by pick-list search, through the
 * Repositorio base. The first three take an optional IEmpresaLocal whose BancoDeDados, when
 * non-null, replaces the logged company's CompanyDb; the search instead takes the database name as
 * a plain string. Codes here are strings, while dimensions are matched by integer id.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CentrosDeCusto;

/// <summary>
/// Cost centres of the SAP company (OOCR), read from the local company's database or the logged company's.
/// </summary>
public class TodosOsSboCentroDeCusto : Repositorio<SboCentroDeCusto>, ITodosOsSboCentroDeCusto, ITodasListaDeSelecao<SboCentroDeCusto>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboCentroDeCusto(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The code is compared as a string, so it must match the stored value exactly, including case
    /// as the database compares it.
    /// </summary>
    public SboCentroDeCusto ObterPor(string codigo, IEmpresaLocal empresaLocal = null) =>
        ObterSimplesPor(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb, c => c.Codigo == codigo);

    public List<SboCentroDeCusto> ObterTodos(IEmpresaLocal empresaLocal = null) =>
        ObterTodos(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb);

    /// <summary>
    /// Returns every centre whose DimensaoId equals the given id, for example all centres under
    /// dimension 2 in one list.
    /// </summary>
    public List<SboCentroDeCusto> ObterTodosPor(int dimensaoId, IEmpresaLocal empresaLocal = null) =>
        ObterPor(empresaLocal?.BancoDeDados ?? _empresaLogada.CompanyDb, c => c.DimensaoId == dimensaoId);

    public List<SboCentroDeCusto> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // Unlike the other methods, the database comes as a name rather than an IEmpresaLocal;
        // null selects the logged company.
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
