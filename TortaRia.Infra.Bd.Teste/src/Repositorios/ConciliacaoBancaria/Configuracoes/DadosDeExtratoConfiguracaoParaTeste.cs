/*
 * Supplies a fully populated ExtratoConfiguracao for repository tests, both as a domain object and
 * as a dictionary of expected values keyed by property name. Both methods accept the same five
 * optional arguments: bank code, bank name, certificate, token and token validity. Every other
 * member comes from the private constants or the literal true. A null validadeTokenApi becomes
 * ValidadeTokenApiPadrao in both forms. The environment enum is set as an enum on the object but
 * stored as its int value in the dictionary, under a member name without the Enum suffix.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

public static class DadosDeExtratoConfiguracaoParaTeste
{
    /// <summary>
    /// Public defaults for the arguments callers can override, exposed so tests can assert against
    /// them.
    /// </summary>
    public const string BancoCodigoPadrao = "001";
    public const string BancoNomePadrao = "BeldeLor";
    public const int CertificadoApiPadrao = 7;
    public const string TokenApiPadrao = "TokenApiOriginal";
    /// <summary>
    /// This is static readonly because a DateTime cannot be const. The methods therefore default
    /// validadeTokenApi to null and substitute this value with ??.
    /// </summary>
    public static readonly DateTime ValidadeTokenApiPadrao = new(2026, 10, 2, 10, 30, 0);
    /// <summary>
    /// These private values are the same for every call; neither method lets a test change them.
    /// </summary>
    private const string Layout = "LayoutExtratoCnab240";
    private const string DiretorioRetorno = @"C:\TortaRia\Extratos\Retorno";
    private const string FiltroParaArquivo = "*.ret";
    /// <summary>
    /// Assigned as an enum to TipoAmbienteApiEnum in the object, and cast to int under the
    /// TipoAmbienteApi key in the dictionary.
    /// </summary>
    private const EnumTipoAmbienteProcessoApi TipoAmbienteApi = EnumTipoAmbienteProcessoApi.Producao;
    private const string VersaoApi = "v2";
    private const string ChaveAutenticacao1Api = "ClientId";
    private const string ChaveAutenticacao2Api = "ClientSecret";
    private const string ChaveAutenticacao3Api = "DeveloperKey";
    /// <summary>
    /// The directory and URL constants are plain strings copied into both forms; nothing in these
    /// methods reads or contacts them.
    /// </summary>
    private const string UrlTokenApi = "https://api.banco.com.br/oauth/token";
    private const string UrlProcessoApi = "https://api.banco.com.br/extratos";
    private const int VanApiCodigo = 3;
    /// <summary>
    /// The {DATA} part stays as literal text; these methods perform no substitution on it.
    /// </summary>
    private const string TemplateNomeArquivoRetornoVan = "EXTRATO_{DATA}.ret";

    /// <summary>
    /// Every boolean member set here is true, in this object and in the dictionary alike. A test
    /// that needs to see one flag's effect must set it to false in both forms, or build its own
    /// value.
    /// </summary>
    public static ExtratoConfiguracao ObterExtratoConfiguracao(
        string bancoCodigo = BancoCodigoPadrao,
        string bancoNome = BancoNomePadrao,
        int certificadoApi = CertificadoApiPadrao,
        string tokenApi = TokenApiPadrao,
        DateTime? validadeTokenApi = null)
    {
        // For example, calling with bancoCodigo "999" and omitting the other arguments yields
        // BancoNome "BeldeLor", CertificadoApi 7 and ValidadeTokenApi equal to
        // ValidadeTokenApiPadrao.
        return new ExtratoConfiguracao
        {
            BancoCodigo = bancoCodigo,
            BancoNome = bancoNome,
            Layout = Layout,
            ProcessarPeloServico = true,
            ConciliacaoAutomatica = true,
            DiretorioRetorno = DiretorioRetorno,
            ConcatenarHistoricoComNrDocumentoNoRetorno = true,
            DefinirComoPadrao = true,
            FiltroParaArquivo = FiltroParaArquivo,
            PermitirAlteracaoNoProcessamento = true,
            PermitirAlterarOperacaoNoProcessamento = true,
            AlterProjetoEDimensoesProcessamento = true,
            ConcatenarDescricaoHistoricoComplamentoExtrato = true,
            ConcatenarCodigoHistoricoCategoriaLancamento = true,
            UsarAgenciaParaIdentificacaoDaContaBancaria = true,
            ExtratoOnlineApi = true,
            TipoAmbienteApiEnum = TipoAmbienteApi,
            VersaoApi = VersaoApi,
            ChaveAutenticacao1Api = ChaveAutenticacao1Api,
            ChaveAutenticacao2Api = ChaveAutenticacao2Api,
            ChaveAutenticacao3Api = ChaveAutenticacao3Api,
            UrlTokenApi = UrlTokenApi,
            UrlProcessoApi = UrlProcessoApi,
            TokenApi = tokenApi,
            ValidadeTokenApi = validadeTokenApi ?? ValidadeTokenApiPadrao,
            CertificadoApi = certificadoApi,
            IntegracaoVanApi = true,
            VanApiCodigo = VanApiCodigo,
            BuscarArquivoRetornoPorNomeConfigurado = true,
            TemplateNomeArquivoRetornoVan = TemplateNomeArquivoRetornoVan,
            PermitirImportarArquivosComMesmoNome = true,
            ConcatenarCodigoLancamentoHistorico = true,
            PreencheRef1NumDocumento = true,
            ConsiderarFilialDaContaBancaria = true,
            NaoImportarLoteDeExtratoDeFilialNaoCadastrada = true,
            HabilitarAutenticacaoApiPorContaBacaria = true,
            ConsideraCodigoOperacaoAoIdentificarConta = true
        };
    }

    /// <summary>
    /// Mirrors ObterExtratoConfiguracao entry for entry. Keys come from nameof, so a property
    /// rename changes the key with it.
    /// </summary>
    public static Dictionary<string, object> ObterExtratoConfiguracaoParaTeste(
        string bancoCodigo = BancoCodigoPadrao,
        string bancoNome = BancoNomePadrao,
        int certificadoApi = CertificadoApiPadrao,
        string tokenApi = TokenApiPadrao,
        DateTime? validadeTokenApi = null)
    {
        // The environment constant is the only value transformed, cast to int. Every other entry,
        // including ValidadeTokenApi kept as a DateTime, holds the value the object receives for
        // equal arguments.
        return new Dictionary<string, object>
        {
            [nameof(ExtratoConfiguracao.BancoCodigo)] = bancoCodigo,
            [nameof(ExtratoConfiguracao.BancoNome)] = bancoNome,
            [nameof(ExtratoConfiguracao.Layout)] = Layout,
            [nameof(ExtratoConfiguracao.ProcessarPeloServico)] = true,
            [nameof(ExtratoConfiguracao.ConciliacaoAutomatica)] = true,
            [nameof(ExtratoConfiguracao.DiretorioRetorno)] = DiretorioRetorno,
            [nameof(ExtratoConfiguracao.ConcatenarHistoricoComNrDocumentoNoRetorno)] = true,
            [nameof(ExtratoConfiguracao.DefinirComoPadrao)] = true,
            [nameof(ExtratoConfiguracao.FiltroParaArquivo)] = FiltroParaArquivo,
            [nameof(ExtratoConfiguracao.PermitirAlteracaoNoProcessamento)] = true,
            [nameof(ExtratoConfiguracao.PermitirAlterarOperacaoNoProcessamento)] = true,
            [nameof(ExtratoConfiguracao.AlterProjetoEDimensoesProcessamento)] = true,
            [nameof(ExtratoConfiguracao.ConcatenarDescricaoHistoricoComplamentoExtrato)] = true,
            [nameof(ExtratoConfiguracao.ConcatenarCodigoHistoricoCategoriaLancamento)] = true,
            [nameof(ExtratoConfiguracao.UsarAgenciaParaIdentificacaoDaContaBancaria)] = true,
            [nameof(ExtratoConfiguracao.ExtratoOnlineApi)] = true,
            [nameof(ExtratoConfiguracao.TipoAmbienteApi)] = (int)TipoAmbienteApi,
            [nameof(ExtratoConfiguracao.VersaoApi)] = VersaoApi,
            [nameof(ExtratoConfiguracao.ChaveAutenticacao1Api)] = ChaveAutenticacao1Api,
            [nameof(ExtratoConfiguracao.ChaveAutenticacao2Api)] = ChaveAutenticacao2Api,
            [nameof(ExtratoConfiguracao.ChaveAutenticacao3Api)] = ChaveAutenticacao3Api,
            [nameof(ExtratoConfiguracao.UrlTokenApi)] = UrlTokenApi,
            [nameof(ExtratoConfiguracao.UrlProcessoApi)] = UrlProcessoApi,
            [nameof(ExtratoConfiguracao.TokenApi)] = tokenApi,
            [nameof(ExtratoConfiguracao.ValidadeTokenApi)] = validadeTokenApi ?? ValidadeTokenApiPadrao,
            [nameof(ExtratoConfiguracao.CertificadoApi)] = certificadoApi,
            [nameof(ExtratoConfiguracao.IntegracaoVanApi)] = true,
            [nameof(ExtratoConfiguracao.VanApiCodigo)] = VanApiCodigo,
            [nameof(ExtratoConfiguracao.BuscarArquivoRetornoPorNomeConfigurado)] = true,
            [nameof(ExtratoConfiguracao.TemplateNomeArquivoRetornoVan)] = TemplateNomeArquivoRetornoVan,
            [nameof(ExtratoConfiguracao.PermitirImportarArquivosComMesmoNome)] = true,
            [nameof(ExtratoConfiguracao.ConcatenarCodigoLancamentoHistorico)] = true,
            [nameof(ExtratoConfiguracao.PreencheRef1NumDocumento)] = true,
            [nameof(ExtratoConfiguracao.ConsiderarFilialDaContaBancaria)] = true,
            [nameof(ExtratoConfiguracao.NaoImportarLoteDeExtratoDeFilialNaoCadastrada)] = true,
            [nameof(ExtratoConfiguracao.HabilitarAutenticacaoApiPorContaBacaria)] = true,
            [nameof(ExtratoConfiguracao.ConsideraCodigoOperacaoAoIdentificarConta)] = true
        };
    }
}
