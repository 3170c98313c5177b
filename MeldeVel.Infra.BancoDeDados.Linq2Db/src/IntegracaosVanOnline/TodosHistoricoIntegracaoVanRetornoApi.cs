/*
 * Stores and reads the API responses of a VAN integration history entry, always in the logged
 * company's database. Lists from callers are turned into arrays for the base repository's batch
 * insert and update, and reads return every response whose HistoricoIntegracaoId matches.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline;

/// <summary>
/// The API answers kept for each VAN integration (IV_IB_HistoricoIntegracaoVanRetornoApi), linked
/// by HistoricoIntegracaoId, in the logged-in company database.
/// </summary>
public class TodosHistoricoIntegracaoVanRetornoApi : Repositorio<HistoricoIntegracaoVanRetornoApi>, ITodosHistoricoIntegracaoVanRetornoApi
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosHistoricoIntegracaoVanRetornoApi(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Returns all responses linked to the history id. An id with no responses gives whatever the
    /// base ObterPor returns for no rows.
    /// </summary>
    public List<HistoricoIntegracaoVanRetornoApi> ObterPor(int historicoIntegracaoVanApiId) =>
        ObterPor(_empresaLogada.CompanyDb, r => r.HistoricoIntegracaoId == historicoIntegracaoVanApiId);

    /// <summary>
    /// ToArray is called on the list, so a null list throws before the base repository is reached.
    /// An empty list is passed on as an empty array.
    /// </summary>
    public void Incluir(List<HistoricoIntegracaoVanRetornoApi> historicosVanRetornoApi) =>
        Incluir(_empresaLogada.CompanyDb, historicosVanRetornoApi.ToArray());

    /// <summary>
    /// Updates the whole batch in one base call in the company database, with the same null and
    /// empty behaviour as Incluir.
    /// </summary>
    public void Atualizar(List<HistoricoIntegracaoVanRetornoApi> historicosVanRetornoApi) =>
        Atualizar(_empresaLogada.CompanyDb, historicosVanRetornoApi.ToArray());
}
