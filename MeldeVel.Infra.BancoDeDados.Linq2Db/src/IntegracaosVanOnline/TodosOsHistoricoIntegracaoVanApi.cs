using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline;

/// <summary>
/// The history of the VAN API integrations (IV_IB_HistoricoIntegracaoVanApi) in the logged-in
/// company database.
/// </summary>
public class TodosOsHistoricoIntegracaoVanApi : Repositorio<HistoricoIntegracaoVanApi>, ITodosOsHistoricoIntegracaoVanApi
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsHistoricoIntegracaoVanApi(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public HistoricoIntegracaoVanApi ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, h => h.Id == id);

    /// <summary>
    /// The rows that every filter accepts; a filter whose expression is null does not restrict. Each
    /// comes with no VAN answers (the stored ones are ITodosHistoricoIntegracaoVanRetornoApi's), as
    /// a resend saves the answers its history carries as new rows.
    /// </summary>
    public List<HistoricoIntegracaoVanApi> ObterPor(params IFiltroHistoricoIntegracaoVanApi[] filtros)
    {
        return ExecutarComTabela(_empresaLogada.CompanyDb, tabela =>
        {
            IQueryable<HistoricoIntegracaoVanApi> query = tabela;
            foreach (var expressao in filtros.Select(f => f.ObterExpressaoParaFiltro()).Where(e => e != null))
                query = query.Where(expressao);
            var historicos = query.OrderBy(h => h.Id).ToList();
            historicos.ForEach(h => h.HistoricoRetornosApi = new List<HistoricoIntegracaoVanRetornoApi>());
            return historicos;
        });
    }

    public void Incluir(List<HistoricoIntegracaoVanApi> historicosIntegracaoVanApi) =>
        Incluir(_empresaLogada.CompanyDb, historicosIntegracaoVanApi.ToArray());

    /// <summary>
    /// Inserts the row and hands back (and sets) its new id.
    /// </summary>
    public int Incluir(HistoricoIntegracaoVanApi historicoIntegracaoVanApi)
    {
        historicoIntegracaoVanApi.Id = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, historicoIntegracaoVanApi));
        return historicoIntegracaoVanApi.Id;
    }

    public void Atualizar(List<HistoricoIntegracaoVanApi> historicosIntegracaoVanApi) =>
        Atualizar(_empresaLogada.CompanyDb, historicosIntegracaoVanApi.ToArray());

    public void Remover(List<HistoricoIntegracaoVanApi> historicosIntegracaoVanApi) =>
        Remover(_empresaLogada.CompanyDb, historicosIntegracaoVanApi.ToArray());
}
