/*
 * Reads and writes the add-on's local companies against the add-on database name; only the
 * selection-list search accepts another name. Queries cover one company by code, all companies,
 * AND-combined filter objects, a field search and companies using either tax flag. Writes are
 * batch insert, update and delete of whole entities, plus two narrow updates that touch only the
 * token columns of one row. The mapping hook is empty, and MapearEstrutura only forwards to it.
 */
using System.Linq.Expressions;
using LinqToDB;
using LinqToDB.Mapping;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal;

/// <summary>
/// The local companies of the add-on (table CompanyLocal of the add-on database); EmpresaLocal
/// carries its own column mapping.
/// </summary>
public class TodasAsEmpresaLocal : Repositorio<EmpresaLocal>, ITodasAsEmpresaLocal, ITodasListaDeSelecao<EmpresaLocal>
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsEmpresaLocal(IControleDeTransacao controleDeTransacao,
                               IBancoDeDadosAddon bancoDeDadosAddon,
                               MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

    /// <summary>
    /// For the repositories that join the local company in their own queries.
    /// </summary>
    public void MapearEstrutura(FluentMappingBuilder fluentMappingBuilder) => DefinirExtrutura(fluentMappingBuilder);

    public EmpresaLocal ObterPor(int id) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, e => e.Codigo == id);

    public List<EmpresaLocal> ObterTodas() => ObterTodas(_bancoDeDadosAddon.BancoDeDados);

    /// <summary>
    /// The filters are combined with AND; with none, every company is returned.
    /// </summary>
    public List<EmpresaLocal> ObterPor(params IFiltroEmpresaLocal[] filtros)
    {
        // Null until the first filter, whose expression is used as it is. Each later one is joined
        // with AND, so filters A and B give A && B.
        Expression<Func<EmpresaLocal, bool>> todosOsFiltros = null;
        foreach (var filtro in filtros)
        {
            var expressao = filtro.ObterExpressaoLambdaParaFiltro();
            todosOsFiltros = todosOsFiltros is null ? expressao : todosOsFiltros.CombinarComAClausulaAnd(expressao);
        }

        return base.ObterPor(_bancoDeDadosAddon.BancoDeDados, todosOsFiltros);
    }

    public List<EmpresaLocal> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // Only here can a caller point the query at another database; a null name falls back to
        // the add-on database.
        return base.ObterPor(bancoDeDados ?? _bancoDeDadosAddon.BancoDeDados,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }

    /// <summary>
    /// Keeps a company if either flag is set; a company with both flags set still appears once.
    /// </summary>
    public List<EmpresaLocal> ObterTodasPorTaxNfeOuTaxNfse() =>
        base.ObterPor(_bancoDeDadosAddon.BancoDeDados, e => e.UsaTaxNfe || e.UsaTaxNfse);

    public void Incluir(List<EmpresaLocal> empresas) => Incluir(_bancoDeDadosAddon.BancoDeDados, empresas.ToArray());

    public void Atualizar(List<EmpresaLocal> empresas) => Atualizar(_bancoDeDadosAddon.BancoDeDados, empresas.ToArray());

    public void Remover(List<EmpresaLocal> empresas) => Remover(_bancoDeDadosAddon.BancoDeDados, empresas.ToArray());

    public void AtualizarTokenApiWhatsApp(EmpresaLocal empresaLocal)
    {
        // Updates only the WhatsApp token and its expiry on the row whose Codigo matches, leaving
        // every other column as stored. A Codigo with no row updates nothing.
        ExecutarComTabela(_bancoDeDadosAddon.BancoDeDados, tabela => tabela
            .Where(e => e.Codigo == empresaLocal.Codigo)
            .Set(e => e.AcessoTokenApiWhatsApp, empresaLocal.AcessoTokenApiWhatsApp)
            .Set(e => e.DataExpiracaoToken, empresaLocal.DataExpiracaoToken)
            .Update());
    }

    public void AtualizarTokenApiEmail(EmpresaLocal empresaLocal)
    {
        // Applies the same narrow update to the e-mail OAuth token, its validity and the JSON, so
        // an outdated in-memory EmpresaLocal can't overwrite other columns.
        ExecutarComTabela(_bancoDeDadosAddon.BancoDeDados, tabela => tabela
            .Where(e => e.Codigo == empresaLocal.Codigo)
            .Set(e => e.EmailAuth2AcessToken, empresaLocal.EmailAuth2AcessToken)
            .Set(e => e.EmailAuth2ValidadeAcessToken, empresaLocal.EmailAuth2ValidadeAcessToken)
            .Set(e => e.EmailAuth2Json, empresaLocal.EmailAuth2Json)
            .Update());
    }
}
