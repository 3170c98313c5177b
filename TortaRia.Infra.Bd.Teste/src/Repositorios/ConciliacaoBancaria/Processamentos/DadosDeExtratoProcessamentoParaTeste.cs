/*
 * Supplies sample data for statement processing records through an entity builder and a dictionary
 * builder that take the same parameters and defaults and fill the same fields. Both put
 * dataExtrato into DataExtrato and DataArquivo, and both take the error flag and attempt count
 * from private constants, so callers cannot vary those.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Processamentos;

public static class DadosDeExtratoProcessamentoParaTeste
{
    /// <summary>
    /// File names differ by bank and date so tests can tell imports apart by Descricao; two entries
    /// exist for BeldeLor to cover more than one import per bank.
    /// </summary>
    public const string DescricaoDoExtratoDoBeldeLor = "extrato-beldelor-20260915.ret";

    /// <summary>
    /// A second BeldeLor file name under the same bank code, for tests that need two processings of
    /// one bank.
    /// </summary>
    public const string DescricaoDoSegundoExtratoDoBeldeLor = "extrato-beldelor-20260916.ret";

    public const string DescricaoDoExtratoDoItau = "extrato-itau-20260915.ret";

    public const string DescricaoDoExtratoDoBradesco = "extrato-bradesco-20260915.ret";

    /// <summary>
    /// Bank codes for BancoCodigo; Bradesco has a file name here but no code constant.
    /// </summary>
    public const string CodigoDoBeldeLor = "001";

    public const string CodigoDoItau = "341";

    public const string UsuarioProcessoPadrao = "manager";

    /// <summary>
    /// Default hash, so every default processing shares the same HashArquivo unless the caller
    /// passes another.
    /// </summary>
    public const string HashArquivoPadrao = "9f86d081884c7d659a2feaa0c55ad015a3bf4f1b2b0b822cd15d6c15b0f00a08";

    public const int ConfiguracaoExtratoIdPadrao = 1;

    public const ExtratoProcessamentoStatusEnum StatusPadrao = ExtratoProcessamentoStatusEnum.EmProcessamento;

    /// <summary>
    /// Neither builder reads this constant; their saldoInicial default is the same 15230.75m
    /// literal, which also equals DadosDeExtratoProcessamentoLinhaParaTeste.SaldoInicial.
    /// </summary>
    public const decimal SaldoInicialPadrao = 15230.75m;

    /// <summary>
    /// A DateTime cannot be a parameter default, so the builders take nullable dates and fall back
    /// to these; creation falls one day after the statement date.
    /// </summary>
    public static readonly DateTime DataExtratoPadrao = new(2026, 9, 15);

    public static readonly DateTime DataDeCriacaoPadrao = new(2026, 9, 16, 10, 30, 0);

    /// <summary>
    /// Fixed for every record from both builders: marked with a processing error and an attempt
    /// count of 2.
    /// </summary>
    private const bool ErroDeProcessamento = true;

    private const int NrTentativaProcessamento = 2;

    public static ExtratoProcessamento ObterExtratoProcessamento(
        string descricao = DescricaoDoExtratoDoBeldeLor,
        string bancoCodigo = CodigoDoBeldeLor,
        string usuarioProcesso = UsuarioProcessoPadrao,
        string hashArquivo = HashArquivoPadrao,
        int configuracaoExtratoId = ConfiguracaoExtratoIdPadrao,
        ExtratoProcessamentoStatusEnum status = StatusPadrao,
        decimal saldoInicial = 15230.75m,
        DateTime? dataExtrato = null,
        DateTime? dataDeCriacao = null)
    {
        // DataArquivo reuses dataExtrato, so the two dates are always equal here; passing null for
        // either date uses the defaults.
        return new ExtratoProcessamento
        {
            Descricao = descricao,
            BancoCodigo = bancoCodigo,
            UsuarioProcesso = usuarioProcesso,
            HashArquivo = hashArquivo,
            ConfiguracaoExtratoId = configuracaoExtratoId,
            StatusEnum = status,
            SaldoInicial = saldoInicial,
            DataExtrato = dataExtrato ?? DataExtratoPadrao,
            DataArquivo = dataExtrato ?? DataExtratoPadrao,
            DataDeCriacao = dataDeCriacao ?? DataDeCriacaoPadrao,
            ErroDeProcessamento = ErroDeProcessamento,
            NrTentativaProcessamento = NrTentativaProcessamento
        };
    }

    public static Dictionary<string, object> ObterExtratoProcessamentoParaTeste(
        string descricao = DescricaoDoExtratoDoBeldeLor,
        string bancoCodigo = CodigoDoBeldeLor,
        string usuarioProcesso = UsuarioProcessoPadrao,
        string hashArquivo = HashArquivoPadrao,
        int configuracaoExtratoId = ConfiguracaoExtratoIdPadrao,
        ExtratoProcessamentoStatusEnum status = StatusPadrao,
        decimal saldoInicial = 15230.75m,
        DateTime? dataExtrato = null,
        DateTime? dataDeCriacao = null)
    {
        // Status is stored as its int value, unlike StatusEnum on the entity; the other keys
        // mirror the entity's properties with the same values.
        return new Dictionary<string, object>
        {
            ["Descricao"] = descricao,
            ["BancoCodigo"] = bancoCodigo,
            ["UsuarioProcesso"] = usuarioProcesso,
            ["HashArquivo"] = hashArquivo,
            ["ConfiguracaoExtratoId"] = configuracaoExtratoId,
            ["Status"] = (int)status,
            ["SaldoInicial"] = saldoInicial,
            ["DataExtrato"] = dataExtrato ?? DataExtratoPadrao,
            ["DataArquivo"] = dataExtrato ?? DataExtratoPadrao,
            ["DataDeCriacao"] = dataDeCriacao ?? DataDeCriacaoPadrao,
            ["ErroDeProcessamento"] = ErroDeProcessamento,
            ["NrTentativaProcessamento"] = NrTentativaProcessamento
        };
    }
}
