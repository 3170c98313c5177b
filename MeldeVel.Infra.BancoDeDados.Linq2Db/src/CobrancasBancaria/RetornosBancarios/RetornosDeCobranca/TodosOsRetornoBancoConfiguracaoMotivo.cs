/*
 * Stores the reasons attached to bank return configurations through the Repositorio base, in the
 * add-on database, linked to their configuration by ConfiguracaoId. Reads and predicate deletes
 * take one configuration or a list. Incluir, Atualizar and the entity-list Remover pass whole
 * reasons to the base as arrays.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;

/// <summary>
/// Reasons of the bank return configurations (IV_IB_ReturnOfBankConfigurationReason), in the add-on database.
/// </summary>
public class TodosOsRetornoBancoConfiguracaoMotivo : Repositorio<RetornoBancoConfiguracaoMotivo>, ITodosOsRetornoBancoConfiguracaoMotivo
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoBancoConfiguracaoMotivo(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Adds no fluent mapping for RetornoBancoConfiguracaoMotivo.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<RetornoBancoConfiguracaoMotivo> ObterPor(int configuracaoId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, m => m.ConfiguracaoId == configuracaoId);

    /// <summary>
    /// One query covers all listed configurations, using Contains over the captured list.
    /// </summary>
    public List<RetornoBancoConfiguracaoMotivo> ObterPor(List<int> configuracaoIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, m => configuracaoIds.Contains(m.ConfiguracaoId));

    public void Incluir(List<RetornoBancoConfiguracaoMotivo> motivos) => Incluir(_bancoDeDadosAddon.BancoDeDados, motivos.ToArray());

    public void Atualizar(List<RetornoBancoConfiguracaoMotivo> motivos) => Atualizar(_bancoDeDadosAddon.BancoDeDados, motivos.ToArray());

    public void Remover(List<RetornoBancoConfiguracaoMotivo> motivos) => Remover(_bancoDeDadosAddon.BancoDeDados, motivos.ToArray());

    /// <summary>
    /// Removes every reason of the listed configurations, including reasons the caller never
    /// loaded, unlike the entity-list overload above.
    /// </summary>
    public void Remover(List<int> configuracaoIds) => Remover(_bancoDeDadosAddon.BancoDeDados, m => configuracaoIds.Contains(m.ConfiguracaoId));
}
