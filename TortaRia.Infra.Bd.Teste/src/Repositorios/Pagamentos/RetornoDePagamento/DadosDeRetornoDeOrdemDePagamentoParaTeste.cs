/*
 * Provides a payment-order return fixture as a RetornoDeOrdemDePagamento entity and as a
 * dictionary. The two shapes differ: the entity sets StatusEnum plus the descriptive
 * ContratoDescricao and StatusDescricao, while the dictionary carries the status as an int under
 * Status and has no description keys. Contract code, status, file name, year-month and hash are
 * parameters, so tests can build distinct returns.
 */
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.RetornoDePagamento;

public static class DadosDeRetornoDeOrdemDePagamentoParaTeste
{
    /// <summary>
    /// Defaults for the entity's descriptive texts; they are plain strings not derived from
    /// codigoDoContrato or status, so changing those arguments leaves these texts unchanged.
    /// </summary>
    private const string DescricaoDoContratoDoRetorno = "1 - Contrato de teste";
    private const string DescricaoDoStatusDoRetorno = "Aberto - Aguardando processamento";

    public static RetornoDeOrdemDePagamento ObterRetorno(
        int codigoDoContrato = 1,
        StatusDoRetornoDeOrdemDePagamento status = StatusDoRetornoDeOrdemDePagamento.Aberto,
        string descricao = "arquivo.txt",
        int anoMesArquivo = 202601,
        string hashArquivo = "HASH-001",
        string contratoDescricao = DescricaoDoContratoDoRetorno,
        string statusDescricao = DescricaoDoStatusDoRetorno) =>
        new()
        {
            CodigoDoContrato = codigoDoContrato,
            ContratoDescricao = contratoDescricao,
            DataDeCriacao = DateTime.Today,
            DebitoDoBanco = 100m,
            DefinirManual = false,
            DebitoDoBancoManual = 0m,
            Descricao = descricao,
            UsuarioProcesso = "manager",
            StatusEnum = status,
            StatusDescricao = statusDescricao,
            ErroDeProcessamento = false,
            NrTentativaProcessamento = 0,
            AnoMesArquivo = anoMesArquivo,
            HashArquivo = hashArquivo
        };

    /// <summary>
    /// Status holds (int)status rather than the enum, and DataDeCriacao is DateTime.Today at call
    /// time.
    /// </summary>
    public static Dictionary<string, object> ObterRetornoParaTeste(
        int codigoDoContrato = 1,
        StatusDoRetornoDeOrdemDePagamento status = StatusDoRetornoDeOrdemDePagamento.Aberto,
        string descricao = "arquivo.txt",
        int anoMesArquivo = 202601,
        string hashArquivo = "HASH-001") =>
        new()
        {
            { "CodigoDoContrato", codigoDoContrato },
            { "DataDeCriacao", DateTime.Today },
            { "DebitoDoBanco", 100m },
            { "DefinirManual", false },
            { "DebitoDoBancoManual", 0m },
            { "Descricao", descricao },
            { "UsuarioProcesso", "manager" },
            { "Status", (int)status },
            { "ErroDeProcessamento", false },
            { "NrTentativaProcessamento", 0 },
            { "AnoMesArquivo", anoMesArquivo },
            { "HashArquivo", hashArquivo }
        };
}
