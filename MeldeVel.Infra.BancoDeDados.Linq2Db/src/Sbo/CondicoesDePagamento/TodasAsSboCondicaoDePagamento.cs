/*
 * Reads payment term rows by code, by a list of codes, in full, or by pick-list search, through
 * the Repositorio base. All but ObterTodas accept a database name and fall back to the logged
 * company's CompanyDb when it is null.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CondicoesDePagamento;

/// <summary>
/// Payment terms of the SAP company (OCTG).
/// </summary>
public class TodasAsSboCondicaoDePagamento : Repositorio<SboCondicaoDePagamento>, ITodasAsSboCondicaoDePagamento, ITodasListaDeSelecao<SboCondicaoDePagamento>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsSboCondicaoDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public SboCondicaoDePagamento ObterPor(int codigo, string bancoDeDados = null) =>
        ObterSimplesPor(bancoDeDados ?? _empresaLogada.CompanyDb, c => c.Codigo == codigo);

    /// <summary>
    /// Every row whose Codigo is in the list comes back, so duplicate codes in the list bring no
    /// duplicate rows.
    /// </summary>
    public List<SboCondicaoDePagamento> ObterPor(List<int> codigos, string bancoDeDados = null) =>
        ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, c => codigos.Contains(c.Codigo));

    /// <summary>
    /// Takes no database name, so it always reads the logged company.
    /// </summary>
    public List<SboCondicaoDePagamento> ObterTodas() => ObterTodas(_empresaLogada.CompanyDb);

    /// <summary>
    /// Every parameter is optional, so a bare ObterPor() resolves here and builds its predicate
    /// from a null field, value and condition list.
    /// </summary>
    public List<SboCondicaoDePagamento> ObterPor(string campoDePesquisa = null, string valorParaPesquisa = null,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
