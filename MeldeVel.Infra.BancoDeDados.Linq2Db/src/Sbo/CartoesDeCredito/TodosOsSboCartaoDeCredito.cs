/*
 * Reads credit card rows through the Repositorio base, and every query names its database: the
 * logged company's CompanyDb, or for pick-list searches the caller's bancoDeDados when it is
 * non-null. The empty mapping override adds nothing to the base configuration. Lookups by one
 * code, by a list of codes, of all rows, or by a field/value search with extra conditions all end
 * in base query helpers.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CartoesDeCredito;

/// <summary>
/// Credit cards of the SAP company (OCRC).
/// </summary>
public class TodosOsSboCartaoDeCredito : Repositorio<SboCartaoDeCredito>, ITodosOsSboCartaoDeCredito, ITodasListaDeSelecao<SboCartaoDeCredito>
{
    /// <summary>
    /// Source of CompanyDb; it is read again on every call, not kept from construction.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboCartaoDeCredito(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public SboCartaoDeCredito ObterPor(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.Codigo == codigo);

    /// <summary>
    /// The list is captured by the predicate, and each row's Codigo is tested against it, so
    /// duplicates in the list bring no extra rows.
    /// </summary>
    public List<SboCartaoDeCredito> ObterPor(List<int> codigos) => ObterPor(_empresaLogada.CompanyDb, c => codigos.Contains(c.Codigo));

    public List<SboCartaoDeCredito> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public List<SboCartaoDeCredito> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // A non-null bancoDeDados wins, so a pick list can search another company's database; null
        // falls back to the logged company.
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
