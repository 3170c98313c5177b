/*
 * Stores the journal entries of bank returns through the Repositorio base, in the add-on database,
 * linked to their return by RetornoId. Entries are read and deleted per return, or inserted and
 * deleted as given entity lists. No update method is offered.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;

/// <summary>
/// Journal entries of the bank returns (IV_IB_ReturnBankAccountingEntry), in the add-on database.
/// </summary>
public class TodosOsRetornoCobrancaLancamento : Repositorio<RetornoCobrancaLancamento>, ITodosOsRetornoCobrancaLancamento
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoCobrancaLancamento(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Adds no fluent mapping for RetornoCobrancaLancamento.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Returns every entry of one return, filtered in the query by RetornoId.
    /// </summary>
    public List<RetornoCobrancaLancamento> ObterPor(int retornoId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, l => l.RetornoId == retornoId);

    public void Incluir(List<RetornoCobrancaLancamento> lancamentos) => Incluir(_bancoDeDadosAddon.BancoDeDados, lancamentos.ToArray());

    public void Remover(List<RetornoCobrancaLancamento> lancamentos) => Remover(_bancoDeDadosAddon.BancoDeDados, lancamentos.ToArray());

    /// <summary>
    /// Clears all entries of a return with one predicate delete, whatever entries the caller holds.
    /// </summary>
    public void Remover(int retornoId) => Remover(_bancoDeDadosAddon.BancoDeDados, l => l.RetornoId == retornoId);
}
