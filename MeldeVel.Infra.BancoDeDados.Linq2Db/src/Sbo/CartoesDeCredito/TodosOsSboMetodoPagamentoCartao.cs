/*
 * Serves card payment method rows to the list-all call and to pick-list searches, through the
 * Repositorio base. Every query names its database: the logged company's CompanyDb, or for
 * searches the caller's bancoDeDados when it is non-null. The empty mapping override adds nothing
 * to the base configuration, and no lookup by code is offered here.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CartoesDeCredito;

/// <summary>
/// Card payment methods of the SAP company (OCRP).
/// </summary>
public class TodosOsSboMetodoPagamentoCartao : Repositorio<SboMetodoPagamentoCartao>, ITodosOsSboMetodoPagamentoCartao, ITodasListaDeSelecao<SboMetodoPagamentoCartao>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboMetodoPagamentoCartao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<SboMetodoPagamentoCartao> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public List<SboMetodoPagamentoCartao> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // ObterExpressao turns the field name, value and conditions into one predicate; null
        // bancoDeDados keeps the search on the logged company.
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
