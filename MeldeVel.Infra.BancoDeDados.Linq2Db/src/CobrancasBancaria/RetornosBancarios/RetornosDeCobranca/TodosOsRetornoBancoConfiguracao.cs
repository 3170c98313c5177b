/*
 * Stores bank return configurations through the Repositorio base, in the add-on database, reading
 * the database name from IBancoDeDadosAddon on every call. Lookups go by bank, or by bank,
 * modality and occurrence code. A duplicate check compares bank, occurrence and modality while
 * excluding the record's own Codigo.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;

/// <summary>
/// What each bank's return occurrence does to a slip (IV_IB_ReturnOfBankConfiguration), in the add-on database.
/// </summary>
public class TodosOsRetornoBancoConfiguracao : Repositorio<RetornoBancoConfiguracao>, ITodosOsRetornoBancoConfiguracao
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsRetornoBancoConfiguracao(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    /// <summary>
    /// Adds no fluent mapping for RetornoBancoConfiguracao.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Returns every configuration of the bank, across all modalities and occurrences.
    /// </summary>
    public List<RetornoBancoConfiguracao> ObterPor(int bancoId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.BancoId == bancoId);

    /// <summary>
    /// The occurrence code is compared without its leading zeros ("2" finds "02").
    /// </summary>
    public List<RetornoBancoConfiguracao> ObterPor(int bancoId, string ocorrenciaCodigo, ModalidadeDeBoletoEnum modalidade)
    {
        // The bank and modality filter runs in the query, and the zero-trimmed occurrence
        // comparison runs afterwards in memory on the returned list. A null ocorrenciaCodigo stays
        // null, so it matches only configurations whose code is null.
        var codigo = ocorrenciaCodigo?.TrimStart('0');
        return ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.BancoId == bancoId && c.ModalidadeId == (int)modalidade)
            .Where(c => c.OcorrenciaCodigo?.TrimStart('0') == codigo)
            .ToList();
    }

    /// <summary>
    /// Whether another configuration holds the same bank, occurrence and modality.
    /// </summary>
    public bool ValidaSeExisteConfiguracaoCadastrada(RetornoBancoConfiguracao configuracao) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, c => c.BancoId == configuracao.BancoId
            && c.OcorrenciaCodigo == configuracao.OcorrenciaCodigo
            && c.ModalidadeId == configuracao.ModalidadeId
            && c.Codigo != configuracao.Codigo) != null;

    /// <summary>
    /// Returns the identity as int without assigning it to configuracao.Codigo, so the caller must
    /// keep the returned value.
    /// </summary>
    public int Incluir(RetornoBancoConfiguracao configuracao) => Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, configuracao));

    public void Atualizar(List<RetornoBancoConfiguracao> configuracoes) => Atualizar(_bancoDeDadosAddon.BancoDeDados, configuracoes.ToArray());

    /// <summary>
    /// Deletes the given configurations as entities, while the overload below deletes every
    /// configuration of a bank by predicate.
    /// </summary>
    public void Remover(List<RetornoBancoConfiguracao> configuracoes) => Remover(_bancoDeDadosAddon.BancoDeDados, configuracoes.ToArray());

    public void Remover(int bancoId) => Remover(_bancoDeDadosAddon.BancoDeDados, c => c.BancoId == bancoId);
}
