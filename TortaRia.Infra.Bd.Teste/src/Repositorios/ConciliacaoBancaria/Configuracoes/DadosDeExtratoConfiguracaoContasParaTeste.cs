/*
 * Supplies an ExtratoConfiguracaoContas for repository tests, both as a domain object and as a
 * dictionary of expected values keyed by property name. Both methods accept the same four optional
 * arguments. Both resolve a null validadeTokenApi to ValidadeTokenApiPadrao, so the two forms
 * agree when called with the same arguments.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

public static class DadosDeExtratoConfiguracaoContasParaTeste
{
    public const int IdDaConfiguracaoPadrao = 1;
    public const string ContaPadrao = "12345-6";
    public const string TokenApiPadrao = "token-de-acesso-da-api";
    /// <summary>
    /// This is static readonly, not const, because a DateTime cannot be a compile-time constant.
    /// For the same reason the methods take a nullable DateTime that defaults to null, instead of
    /// this value.
    /// </summary>
    public static readonly DateTime ValidadeTokenApiPadrao = new(2026, 12, 31, 23, 59, 0);
    private const string BancoCodigo = "001";
    private const string Agencia = "0001-9";
    private const int CodigoDaFilial = 1;
    private const string ChaveAutenticacao1Api = "client-id-da-api";
    private const string ChaveAutenticacao2Api = "client-secret-da-api";
    private const string ChaveAutenticacao3Api = "developer-key-da-api";
    /// <summary>
    /// Fixed integer copied into both forms; callers cannot override it.
    /// </summary>
    private const int CertificadoApi = 7;

    /// <summary>
    /// Only the id, account, token and token validity vary. For example, passing null for
    /// validadeTokenApi, or omitting it, yields ValidadeTokenApi equal to ValidadeTokenApiPadrao.
    /// </summary>
    public static ExtratoConfiguracaoContas ObterExtratoConfiguracaoContas(
        int idDaConfiguracao = IdDaConfiguracaoPadrao,
        string conta = ContaPadrao,
        string tokenApi = TokenApiPadrao,
        DateTime? validadeTokenApi = null)
    {
        return new ExtratoConfiguracaoContas
        {
            IdDaConfiguracao = idDaConfiguracao,
            BancoCodigo = BancoCodigo,
            Agencia = Agencia,
            Conta = conta,
            CodigoDaFilial = CodigoDaFilial,
            ChaveAutenticacao1Api = ChaveAutenticacao1Api,
            ChaveAutenticacao2Api = ChaveAutenticacao2Api,
            ChaveAutenticacao3Api = ChaveAutenticacao3Api,
            TokenApi = tokenApi,
            ValidadeTokenApi = validadeTokenApi ?? ValidadeTokenApiPadrao,
            CertificadoApi = CertificadoApi
        };
    }

    public static Dictionary<string, object> ObterExtratoConfiguracaoContasParaTeste(
        int idDaConfiguracao = IdDaConfiguracaoPadrao,
        string conta = ContaPadrao,
        string tokenApi = TokenApiPadrao,
        DateTime? validadeTokenApi = null)
    {
        // ValidadeTokenApi is kept as a DateTime, not converted to text. Every other entry holds
        // the same value the object builder assigns for equal arguments.
        return new Dictionary<string, object>
        {
            [nameof(ExtratoConfiguracaoContas.IdDaConfiguracao)] = idDaConfiguracao,
            [nameof(ExtratoConfiguracaoContas.BancoCodigo)] = BancoCodigo,
            [nameof(ExtratoConfiguracaoContas.Agencia)] = Agencia,
            [nameof(ExtratoConfiguracaoContas.Conta)] = conta,
            [nameof(ExtratoConfiguracaoContas.CodigoDaFilial)] = CodigoDaFilial,
            [nameof(ExtratoConfiguracaoContas.ChaveAutenticacao1Api)] = ChaveAutenticacao1Api,
            [nameof(ExtratoConfiguracaoContas.ChaveAutenticacao2Api)] = ChaveAutenticacao2Api,
            [nameof(ExtratoConfiguracaoContas.ChaveAutenticacao3Api)] = ChaveAutenticacao3Api,
            [nameof(ExtratoConfiguracaoContas.TokenApi)] = tokenApi,
            [nameof(ExtratoConfiguracaoContas.ValidadeTokenApi)] = validadeTokenApi ?? ValidadeTokenApiPadrao,
            [nameof(ExtratoConfiguracaoContas.CertificadoApi)] = CertificadoApi
        };
    }
}
