/*
 * Stores the reasons of bank return occurrences through the Repositorio base, in the add-on
 * database, linked by OcorrenciaId. Reads and predicate deletes take lists of occurrence ids, so
 * the reasons of many occurrences are loaded or cleared in one call. Entity lists are inserted or
 * deleted as arrays, and there is no update.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;

/// <summary>
/// Reasons of the occurrences of the bank returns (IV_IB_ReturnBankOcurrenceReason), in the add-on database.
/// </summary>
public class TodosOsRetornoCobrancaOcorrenciaMotivo : Repositorio<RetornoCobrancaOcorrenciaMotivo>, ITodosOsRetornoCobrancaOcorrenciaMotivo
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoCobrancaOcorrenciaMotivo(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Contains over the captured ids makes this a single query for every listed occurrence.
    /// </summary>
    public List<RetornoCobrancaOcorrenciaMotivo> ObterPor(List<int> ocorrenciaIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, m => ocorrenciaIds.Contains(m.OcorrenciaId));

    public void Incluir(List<RetornoCobrancaOcorrenciaMotivo> motivos) => Incluir(_bancoDeDadosAddon.BancoDeDados, motivos.ToArray());

    public void Remover(List<RetornoCobrancaOcorrenciaMotivo> motivos) => Remover(_bancoDeDadosAddon.BancoDeDados, motivos.ToArray());

    /// <summary>
    /// Removes every reason of the listed occurrences, whether or not the caller loaded them.
    /// </summary>
    public void Remover(List<int> ocorrenciaIds) => Remover(_bancoDeDadosAddon.BancoDeDados, m => ocorrenciaIds.Contains(m.OcorrenciaId));
}
