/*
 * Serves the pick list of bank-statement settings. A search field, a search value and optional
 * extra conditions are turned into a predicate through ObterExpressao, which is then run with the
 * base ObterPor.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// Pick list of the bank-statement settings (IV_IB_ExtratoConfiguracao).
/// </summary>
public class TodaListaDeSelecaoExtratoConfiguracao : Repositorio<ExtratoConfiguracao>, ITodasListaDeSelecao<ExtratoConfiguracao>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodaListaDeSelecaoExtratoConfiguracao(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<ExtratoConfiguracao> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // Without an explicit database the logged company's CompanyDb is used, so passing a name
        // reads the same list from another database.
        return base.ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
