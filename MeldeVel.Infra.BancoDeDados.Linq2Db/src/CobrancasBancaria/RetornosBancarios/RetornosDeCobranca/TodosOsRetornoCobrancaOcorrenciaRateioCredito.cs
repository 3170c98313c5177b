/*
 * Stores the credit apportionments of bank return occurrences through the Repositorio base, in the
 * add-on database. The id-list read and the predicate delete compare the given ids against
 * OcorrenciaCodigo. Insert, update and the entity-list delete pass whole apportionments to the
 * base as arrays.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;

/// <summary>
/// Credit apportionments of the occurrences of the bank returns (IV_IB_RetornoCobrancaOcorrenciaRateioCredito), in the add-on database.
/// </summary>
public class TodosOsRetornoCobrancaOcorrenciaRateioCredito : Repositorio<RetornoCobrancaOcorrenciaRateioCredito>, ITodosOsRetornoCobrancaOcorrenciaRateioCredito
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoCobrancaOcorrenciaRateioCredito(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Adds no fluent mapping for RetornoCobrancaOcorrenciaRateioCredito.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The ids are matched against the OcorrenciaCodigo of each apportionment, not against its own
    /// key.
    /// </summary>
    public List<RetornoCobrancaOcorrenciaRateioCredito> ObterPor(List<int> ocorrenciaIds) => ObterPor(_bancoDeDadosAddon.BancoDeDados, r => ocorrenciaIds.Contains(r.OcorrenciaCodigo));

    public void Incluir(List<RetornoCobrancaOcorrenciaRateioCredito> rateios) => Incluir(_bancoDeDadosAddon.BancoDeDados, rateios.ToArray());

    public void Atualizar(List<RetornoCobrancaOcorrenciaRateioCredito> rateios) => Atualizar(_bancoDeDadosAddon.BancoDeDados, rateios.ToArray());

    public void Remover(List<RetornoCobrancaOcorrenciaRateioCredito> rateios) => Remover(_bancoDeDadosAddon.BancoDeDados, rateios.ToArray());

    /// <summary>
    /// Removes all apportionments of the listed occurrences with one predicate, whether or not the
    /// caller loaded them.
    /// </summary>
    public void Remover(List<int> ocorrenciaIds) => Remover(_bancoDeDadosAddon.BancoDeDados, r => ocorrenciaIds.Contains(r.OcorrenciaCodigo));
}
