/*
 * Stores the occurrences of bank returns through the Repositorio base, in the add-on database,
 * linked to their return by RetornoId. Reads take a single return, while the predicate delete
 * takes a list of returns. Entity lists are inserted, updated and deleted as arrays.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;

/// <summary>
/// Occurrences of the bank returns (IV_IB_ReturnBankOcurrence), in the add-on database.
/// </summary>
public class TodosOsRetornoCobrancaOcorrencia : Repositorio<RetornoCobrancaOcorrencia>, ITodosOsRetornoCobrancaOcorrencia
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoCobrancaOcorrencia(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Adds no fluent mapping for RetornoCobrancaOcorrencia.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<RetornoCobrancaOcorrencia> ObterPor(int retornoId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, o => o.RetornoId == retornoId);

    public void Incluir(List<RetornoCobrancaOcorrencia> ocorrencias) => Incluir(_bancoDeDadosAddon.BancoDeDados, ocorrencias.ToArray());

    public void Atualizar(List<RetornoCobrancaOcorrencia> ocorrencias) => Atualizar(_bancoDeDadosAddon.BancoDeDados, ocorrencias.ToArray());

    public void Remover(List<RetornoCobrancaOcorrencia> ocorrencias) => Remover(_bancoDeDadosAddon.BancoDeDados, ocorrencias.ToArray());

    /// <summary>
    /// Deletes all occurrences of every listed return with one predicate. Their reasons and credit
    /// apportionments are kept by other repositories and are not touched here.
    /// </summary>
    public void Remover(List<int> retornoIds) => Remover(_bancoDeDadosAddon.BancoDeDados, o => retornoIds.Contains(o.RetornoId));
}
