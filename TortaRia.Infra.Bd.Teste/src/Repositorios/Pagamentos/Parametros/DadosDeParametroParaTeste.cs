/*
 * Supplies one Parametro configuration in two forms that must stay in step. ObterParametro builds
 * the domain object, and ObterParametroParaTeste builds a dictionary from column name to value for
 * inserting the row straight into the table. Tests insert the dictionary and compare what comes
 * back with the object built from the same arguments, so a value changed in only one builder makes
 * those comparisons fail. ObterParametroParaCriacaoDeCampoDeUsuario returns a Parametro that sets
 * only three flags.
 */
using System.Text;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Parametros;

/// <summary>
/// Holds only constants, so each call returns a new object that a test may change freely.
/// </summary>
public static class DadosDeParametroParaTeste
{
    /// <summary>
    /// Default argument values must be compile-time constants, so the shared defaults are const
    /// fields. Both builders use the same ones, so calling either with no arguments gives matching
    /// data.
    /// </summary>
    private const TipoEnvioEmailEnum EmailTipoEnvioEnumPadrao = TipoEnvioEmailEnum.SmtpNativo;
    private const string EmailAuth2Comunicacao1Padrao = "auth2.comunicacao1@teste.com";
    private const string EmailAuth2Comunicacao2Padrao = "auth2.comunicacao2@teste.com";
    private const string EmailAuth2Comunicacao3Padrao = "auth2.comunicacao3@teste.com";
    /// <summary>
    /// Kept here as text. The dictionary stores its UTF-8 bytes under EmailAuth2Json, and the
    /// object builder assigns the text to EmailAuth2JsonTxt.
    /// </summary>
    private const string EmailAuth2JsonTxtPadrao = "{\"token\":\"token-teste\"}";

    /// <summary>
    /// Assigns only part of the properties. The ones it leaves out keep the values a new Parametro
    /// starts with, and ValidarParametro compares those with what the dictionary writes for them
    /// (false, null or 0). DiasAntecedenciaGerarPagamento 5 and
    /// NumeroMaximoTentativasGerarPagamento 3 are fixed both here and in the dictionary.
    /// </summary>
    public static Parametro ObterParametro(
        bool permitirAlterarDiretorioRemessa = false,
        bool gerarPagamentoAutomatico = false,
        TipoEnvioEmailEnum emailTipoEnvioEnum = EmailTipoEnvioEnumPadrao,
        string emailAuth2Comunicacao1 = EmailAuth2Comunicacao1Padrao,
        string emailAuth2Comunicacao2 = EmailAuth2Comunicacao2Padrao,
        string emailAuth2Comunicacao3 = EmailAuth2Comunicacao3Padrao,
        string emailAuth2JsonTxt = EmailAuth2JsonTxtPadrao) => new()
        {
            PermitirAlterarDiretorioRemessa = permitirAlterarDiretorioRemessa,
            FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento = false,
            DefinirItemDeFormulario = false,
            PermitirCnpjCpfTerceiro = false,
            LancamentoPrevisaoDataPagamento = false,
            PagamentoParcialDescontoPorInstrucao = false,
            EnviarConprovanteFornecedor = false,
            EnviarComprovanteContatosFornecedor = false,
            ServidorSmtp = "smtp.teste.com",
            PortaSmtp = 587,
            EnderecoEmail = "teste@teste.com",
            HabilitarTls = true,
            EmailUsuario = "usuario@teste.com",
            EmailSenha = "senha",
            EmailCco = "cco@teste.com",
            EmailTeste = "teste@teste.com",
            TipoDeJurosPadrao = 0,
            ConsiderarValorMoedaDocumento = 0,
            MeioPagamentoPadraoTransferenciaEmLote = 0,
            EmailTipoEnvioEnum = emailTipoEnvioEnum,
            EmailAuth2Comunicacao1 = emailAuth2Comunicacao1,
            EmailAuth2Comunicacao2 = emailAuth2Comunicacao2,
            EmailAuth2Comunicacao3 = emailAuth2Comunicacao3,
            EmailAuth2JsonTxt = emailAuth2JsonTxt,
            GerarPagamentoAutomatico = gerarPagamentoAutomatico,
            DiasAntecedenciaGerarPagamento = 5,
            NumeroMaximoTentativasGerarPagamento = 3
        };

    /// <summary>
    /// Keys are column names, and values are in storage form. The enum is written as its int value
    /// under EmailTipoEnvio (SmtpNativo by default). The JSON text is written as UTF-8 bytes, so
    /// the 23-character default becomes 23 bytes. Entries that ObterParametro never sets, such as
    /// the email templates and the EmailAuth2 token fields, are written as false, null or 0.
    /// </summary>
    public static Dictionary<string, object> ObterParametroParaTeste(
        bool permitirAlterarDiretorioRemessa = false,
        bool gerarPagamentoAutomatico = false,
        TipoEnvioEmailEnum emailTipoEnvioEnum = EmailTipoEnvioEnumPadrao,
        string emailAuth2Comunicacao1 = EmailAuth2Comunicacao1Padrao,
        string emailAuth2Comunicacao2 = EmailAuth2Comunicacao2Padrao,
        string emailAuth2Comunicacao3 = EmailAuth2Comunicacao3Padrao,
        string emailAuth2JsonTxt = EmailAuth2JsonTxtPadrao) => new()
        {
            { "PermitirAlterarDiretorioRemessa", permitirAlterarDiretorioRemessa },
            { "FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento", false },
            { "DefinirItemDeFormulario", false },
            { "PermitirCnpjCpfTerceiro", false },
            { "LancamentoPrevisaoDataPagamento", false },
            { "PagamentoParcialDescontoPorInstrucao", false },
            { "EnviarConprovanteFornecedor", false },
            { "EnviarComprovanteContatosFornecedor", false },
            { "ServidorSmtp", "smtp.teste.com" },
            { "PortaSmtp", 587 },
            { "EnderecoEmail", "teste@teste.com" },
            { "HabilitarTls", true },
            { "EmailUsuario", "usuario@teste.com" },
            { "EmailSenha", "senha" },
            { "EmailCco", "cco@teste.com" },
            { "EmailTeste", "teste@teste.com" },
            { "NaoSugerirComoPadraoAgruparParcelas", false },
            { "FiltrarContratosPorProjetoProvisaoPagamento", false },
            { "SugerirDescontoPorInstrucao", false },
            { "UtilizarNomeDaFilial", false },
            { "NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras", false },
            { "ConsiderarDescontoCondicaoPagamento", false },
            { "NaoListaDocumentoComBloqueioPagmento", false },
            { "SugerirObservacaoDoumentoNaPrevisao", false },
            { "EmailAssuntoCustomizadoTemplate", null },
            { "EmailMensagemCustomizadaTemplate", null },
            { "NaoGerarPagamentoParaFornecedorComCredito", false },
            { "ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto", false },
            { "NaoPermitirAlterarMultasJuros", false },
            { "TipoDeJurosPadrao", 0 },
            { "UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao", false },
            { "PermitirInformarContaPagamentoDocumento", false },
            { "PermitirInformarPagamentoTerceiroDocumento", false },
            { "PagarContratoPadraoFilial", false },
            { "PagarDataVencimentoParcela", false },
            { "DefinirContaProvisorioTransferenciaEntreConta", false },
            { "ExecutarValidacaoGeracaoPrevisaoPagamento", false },
            { "NaoUtilizarFuncionalidadeBoletosSap", false },
            { "ConsiderarValorMoedaDocumento", 0 },
            { "SugerirHistoricoBaixaManual", false },
            { "TemplateBaixaManualObservacaoDiario", null },
            { "MeioPagamentoPadraoTransferenciaEmLote", 0 },
            { "InstrucaoJurosEMultaPadrao", false },
            { "EmailTipoEnvio", (int)emailTipoEnvioEnum },
            { "EmailAuth2Comunicacao1", emailAuth2Comunicacao1 },
            { "EmailAuth2Comunicacao2", emailAuth2Comunicacao2 },
            { "EmailAuth2Comunicacao3", emailAuth2Comunicacao3 },
            { "EmailAuth2Json", Encoding.UTF8.GetBytes(emailAuth2JsonTxt) },
            { "EmailAuth2AcessToken", null },
            { "EmailAuth2ValidadeAcessToken", null },
            { "GerarPagamentoAutomatico", gerarPagamentoAutomatico },
            { "DiasAntecedenciaGerarPagamento", 5 },
            { "NumeroMaximoTentativasGerarPagamento", 3 }
        };

    /// <summary>
    /// Sets just these three flags from its arguments. Every other property, SMTP settings
    /// included, keeps the value a new Parametro starts with.
    /// </summary>
    public static Parametro ObterParametroParaCriacaoDeCampoDeUsuario(
        bool considerarJurosMultaCampoUsuarioParcelaPagamentoImposto = false,
        bool gerarPagamentoAutomatico = false,
        bool permitirInformarContaPagamentoDocumento = false) => new()
        {
            ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto = considerarJurosMultaCampoUsuarioParcelaPagamentoImposto,
            GerarPagamentoAutomatico = gerarPagamentoAutomatico,
            PermitirInformarContaPagamentoDocumento = permitirInformarContaPagamentoDocumento
        };
}
