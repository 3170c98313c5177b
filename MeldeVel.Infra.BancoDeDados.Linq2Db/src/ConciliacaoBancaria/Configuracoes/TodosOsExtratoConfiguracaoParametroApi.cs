/*
 * Stores the API name-value parameters of bank-statement settings in the logged company's
 * database, keyed by IdDaCategoria. Parameters are read and deleted either for a whole category or
 * per entity, and are added or updated as whole lists.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// The API parameters (name and value) of each statement setting (IV_IB_ExtratoConfiguracaoParametroApi), linked by IdDaCategoria, in the company database.
/// </summary>
public class TodosOsExtratoConfiguracaoParametroApi : Repositorio<ExtratoConfiguracaoParametroApi>, ITodosOsExtratoConfiguracaoParametroApi
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsExtratoConfiguracaoParametroApi(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<ExtratoConfiguracaoParametroApi> ObterTodosPor(List<int> idDaCategoria) => ObterPor(_empresaLogada.CompanyDb, p => idDaCategoria.Contains(p.IdDaCategoria));

    /// <summary>
    /// Returns a list, not one item: every parameter whose IdDaCategoria equals the value.
    /// </summary>
    public List<ExtratoConfiguracaoParametroApi> ObterPor(int idDaCategoria) => ObterPor(_empresaLogada.CompanyDb, p => p.IdDaCategoria == idDaCategoria);

    /// <summary>
    /// Adicionar is the insert: the list is passed as one array to the base Incluir.
    /// </summary>
    public void Adicionar(List<ExtratoConfiguracaoParametroApi> parametrosApi) => Incluir(_empresaLogada.CompanyDb, parametrosApi.ToArray());

    public void Atualizar(List<ExtratoConfiguracaoParametroApi> parametrosApi) => Atualizar(_empresaLogada.CompanyDb, parametrosApi.ToArray());

    /// <summary>
    /// Deletes every parameter of the category by predicate, without loading them first.
    /// RemoverPor(List) deletes only the given entities.
    /// </summary>
    public void RemoverPor(int idDaCategoria) => Remover(_empresaLogada.CompanyDb, p => p.IdDaCategoria == idDaCategoria);

    public void RemoverPor(List<ExtratoConfiguracaoParametroApi> parametrosApi) => Remover(_empresaLogada.CompanyDb, parametrosApi.ToArray());
}
