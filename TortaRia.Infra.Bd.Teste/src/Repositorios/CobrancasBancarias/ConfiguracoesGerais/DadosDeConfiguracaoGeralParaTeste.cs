/*
 * Supplies default values for a general banking-collection configuration used by repository tests,
 * both as named constants and as a builder that returns the configuration as a string-keyed
 * dictionary. ObterConfiguracaoParaTeste takes one optional parameter per setting and stores each
 * in one dictionary entry, so a test overrides only the settings it cares about through named
 * arguments. ObterConfiguracoesParaTeste wraps one all-defaults dictionary in a list. Each call
 * allocates a fresh dictionary and list, so a test may mutate what it receives without affecting
 * another test.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ConfiguracoesGerais;

/// <summary>
/// Holds no instance state; it exposes constants, three read-only decimals and two factory methods.
/// </summary>
public static class DadosDeConfiguracaoGeralParaTeste
{
    /// <summary>
    /// The constants repeat the builder's parameter defaults as separate literals and are not
    /// referenced by them, so changing a constant alone leaves the builder's default unchanged; an
    /// assertion comparing a built dictionary against these constants holds only while both carry
    /// the same value.
    /// </summary>
    public const bool UsarTaxLogonPadrao = true;
    public const int ProjetoOrigemPadrao = 1;
    /// <summary>
    /// Every boolean default here and in the builder is true, so a test that needs a feature
    /// switched off must pass false explicitly for that parameter.
    /// </summary>
    public const bool PermiteAgruparBoletoPadrao = true;
    public const bool PermiteUsarMotivoNaConfiguracaoDeRetornoPadrao = true;
    public const bool HabilitaAuditoriaFinanceiraPadrao = true;
    public const bool PermiteSelecionarContratoNaGeracaoDeBoletoPadrao = true;
    public const bool PermiteConfigurarParceiroComBoletoGeradoPorPadrao = true;
    public const bool PermiteSelecionarModalidadeDaCarteiraNoRetornoPadrao = true;
    public const bool HabilitaBloqueioDevolucaoDeNotaPadrao = true;
    public const bool AtualizaMeioDePagamentoPorUsuarioPadrao = true;
    public const bool ListarDocumentoSomenteDaBaseLogadaPadrao = true;
    public const bool GerarBoletoAgrupadoDeMultiplasFiliaisPadrao = true;
    public const bool GerarPdfAoGerarBoletoPadrao = true;
    public const bool UsarProcessadorAlternativoImpressaoBoletoPadrao = true;
    public const bool ExportarBoletosAgrupadosPorDocumentoPadrao = true;
    public const bool ConsiderarFormaPagamentoDaParcelaPadrao = true;
    public const bool UsarEnderecoEDadosFiscaisDoDocumentoPadrao = true;
    public const bool ListarTituloEContratosSomenteDaBaseLogadaPadrao = true;
    public const bool HabilitarCustomizacaoParceiroImprimirBoletoPadrao = true;
    public const bool GravarValorDoDescontoCondicionalNoBoletoPadrao = true;
    public const bool DesconsiderarBoletosInconsistentesRemessaPadrao = true;
    public const bool UtilizarTemplatesEmailCustomizadoPadrao = true;
    public const bool SelecionarDiretorioNaExportacaoBoletoPadrao = true;
    public const bool ImprimirLoteBoletosAgrupadoPadrao = true;
    public const bool PermitirAlterarBoletoParaAguardandoCancelamentoPadrao = true;
    /// <summary>
    /// The percentages are static readonly rather than const, so they are read at run time and
    /// cannot appear where a compile-time constant is required, such as an attribute argument;
    /// their values equal the builder defaults 1.5m, 2.5m and 3.5m.
    /// </summary>
    public static readonly decimal JurosPercentualPadrao = 1.5m;
    public static readonly decimal DescontoPercentualPadrao = 2.5m;
    public static readonly decimal MultaPercentualPadrao = 3.5m;
    /// <summary>
    /// Compared as a string, so any difference in accents or spacing between this constant and the
    /// observacaoDoDiario default would make an equality check against a built dictionary fail.
    /// </summary>
    public const string ObservacaoDoDiarioPadrao = "Observação de teste";
    public const bool PermitirEditarDescontoJurosMultaPadrao = true;
    public const bool NaoPermitirBaixarParcelaBoletoAbertoPadrao = true;
    public const bool UsarConsolidadorDocumentoComoPagadorBoletoPadrao = true;
    public const bool NaoExigirDataNaRemessaAlteracaoVencimentoPadrao = true;
    public const bool AtualizarValorJurosDataLancamentoPadrao = true;
    public const bool GerarBoletoAgrupadoNumeroDaFaturaPadrao = true;
    public const bool DefinirDadosPagadorDoBoletoNoEnderecoPnPadrao = true;
    public const bool ProcessoAlternativoContabilizacaoRenegociacaoPadrao = true;
    /// <summary>
    /// Values placed in the dictionary are boxed, so reading them back needs an unbox to the exact
    /// type: (int) for these two entries, (bool) for the switches and (decimal) for the
    /// percentages; casting the boxed "JurosPercentual" value to double throws
    /// InvalidCastException.
    /// </summary>
    public const int DataAgrupamentoPadrao = 1;
    public const int TipoDeDataDocumentoPadrao = 1;
    public const bool HabilitaJurosGlobalNaRenegociacaoPadrao = true;

    /// <summary>
    /// Returns a new list holding exactly one dictionary built with every default, for callers that
    /// expect a collection of configuration rows; its single element has, for example,
    /// "UseTaxLogon" = true and "MultaPercentual" = 3.5m.
    /// </summary>
    public static List<Dictionary<string, object>> ObterConfiguracoesParaTeste() => new()
    {
        ObterConfiguracaoParaTeste()
    };

    /// <summary>
    /// Maps each of the 40 parameters to one key through index initializers, and keys are matched
    /// with the default case-sensitive comparer, so "prjcodesource" would not find "PrjCodeSource".
    /// Index initializers call the indexer setter, so a repeated key would overwrite the earlier
    /// entry instead of throwing as Add would. Example: ObterConfiguracaoParaTeste(jurosPercentual:
    /// 0m, projetoOrigem: 7) yields "JurosPercentual" = 0m and "PrjCodeSource" = 7, while the other
    /// 38 entries keep their defaults.
    /// </summary>
    public static Dictionary<string, object> ObterConfiguracaoParaTeste
    (
        bool usarTaxLogon = true,
        int projetoOrigem = 1,
        bool permiteAgruparBoleto = true,
        bool permiteUsarMotivoNaConfiguracaoDeRetorno = true,
        bool habilitaAuditoriaFinanceira = true,
        bool permiteSelecionarContratoNaGeracaoDeBoleto = true,
        bool permiteConfigurarParceiroComBoletoGeradoPor = true,
        bool permiteSelecionarModalidadeDaCarteiraNoRetorno = true,
        bool habilitaBloqueioDevolucaoDeNota = true,
        bool atualizaMeioDePagamentoPorUsuario = true,
        bool listarDocumentoSomenteDaBaseLogada = true,
        bool gerarBoletoAgrupadoDeMultiplasFiliais = true,
        bool gerarPdfAoGerarBoleto = true,
        bool usarProcessadorAlternativoImpressaoBoleto = true,
        bool exportarBoletosAgrupadosPorDocumento = true,
        bool considerarFormaPagamentoDaParcela = true,
        bool usarEnderecoEDadosFiscaisDoDocumento = true,
        bool listarTituloEContratosSomenteDaBaseLogada = true,
        bool habilitarCustomizacaoParceiroImprimirBoleto = true,
        bool gravarValorDoDescontoCondicionalNoBoleto = true,
        bool desconsiderarBoletosInconsistentesRemessa = true,
        bool utilizarTemplatesEmailCustomizado = true,
        bool selecionarDiretorioNaExportacaoBoleto = true,
        bool imprimirLoteBoletosAgrupado = true,
        bool permitirAlterarBoletoParaAguardandoCancelamento = true,
        decimal jurosPercentual = 1.5m,
        decimal descontoPercentual = 2.5m,
        decimal multaPercentual = 3.5m,
        string observacaoDoDiario = "Observação de teste",
        bool permitirEditarDescontoJurosMulta = true,
        bool naoPermitirBaixarParcelaBoletoAberto = true,
        bool usarConsolidadorDocumentoComoPagadorBoleto = true,
        bool naoExigirDataNaRemessaAlteracaoVencimento = true,
        bool atualizarValorJurosDataLancamento = true,
        bool gerarBoletoAgrupadoNumeroDaFatura = true,
        bool definirDadosPagadorDoBoletoNoEnderecoPn = true,
        bool processoAlternativoContabilizacaoRenegociacao = true,
        int dataAgrupamento = 1,
        int tipoDeDataDocumento = 1,
        bool habilitaJurosGlobalNaRenegociacao = true
    ) => new()
    {
        ["UseTaxLogon"] = usarTaxLogon,
        ["PrjCodeSource"] = projetoOrigem,
        ["GroupedBoeEnabled"] = permiteAgruparBoleto,
        ["ReasonOccEnabled"] = permiteUsarMotivoNaConfiguracaoDeRetorno,
        ["EnableAuditProcess"] = habilitaAuditoriaFinanceira,
        ["AllowSelectContractToBoe"] = permiteSelecionarContratoNaGeracaoDeBoleto,
        ["AllowConfigBpBoeGeneretedBy"] = permiteConfigurarParceiroComBoletoGeradoPor,
        ["AllowSelectModePortfolio"] = permiteSelecionarModalidadeDaCarteiraNoRetorno,
        ["EnableNoteReturnLock"] = habilitaBloqueioDevolucaoDeNota,
        ["UpdatePaymentFormByUser"] = atualizaMeioDePagamentoPorUsuario,
        ["ListDocumentsOnlyFromLoggedDatabase"] = listarDocumentoSomenteDaBaseLogada,
        ["GerarBoletoAgrupadoDeMultiplasFiliais"] = gerarBoletoAgrupadoDeMultiplasFiliais,
        ["GeneratePDFOnCreateDocument"] = gerarPdfAoGerarBoleto,
        ["UsarProcessadorAlternativoImpressaoBoleto"] = usarProcessadorAlternativoImpressaoBoleto,
        ["ExportarBoletosAgrupadosPorDocumento"] = exportarBoletosAgrupadosPorDocumento,
        ["ConsiderarFormaPagamentoDaParcela"] = considerarFormaPagamentoDaParcela,
        ["UsarEnderecoEDadosFiscaisDoDocumento"] = usarEnderecoEDadosFiscaisDoDocumento,
        ["ListarTituloEContratosSomenteDaBaseLogada"] = listarTituloEContratosSomenteDaBaseLogada,
        ["HabilitarCustomizacaoParceiroImprimirBoleto"] = habilitarCustomizacaoParceiroImprimirBoleto,
        ["GravarValorDoDescontoCondicionalNoBoleto"] = gravarValorDoDescontoCondicionalNoBoleto,
        ["DesconsiderarBoletosInconsistentesRemessa"] = desconsiderarBoletosInconsistentesRemessa,
        ["UtilizarTemplatesEmailCustomizado"] = utilizarTemplatesEmailCustomizado,
        ["SelecionarDiretorioNaExportacaoBoleto"] = selecionarDiretorioNaExportacaoBoleto,
        ["ImprimirLoteBoletosAgrupado"] = imprimirLoteBoletosAgrupado,
        ["PermitirAlterarBoletoParaAguardandoCancelamento"] = permitirAlterarBoletoParaAguardandoCancelamento,
        ["JurosPercentual"] = jurosPercentual,
        ["DescontoPercentual"] = descontoPercentual,
        ["MultaPercentual"] = multaPercentual,
        ["ObservacaoDoDiario"] = observacaoDoDiario,
        ["PermitirEditarDescontoJurosMulta"] = permitirEditarDescontoJurosMulta,
        ["NaoPermitirBaixarParcelaBoletoAberto"] = naoPermitirBaixarParcelaBoletoAberto,
        ["UsarConsolidadorDocumentoComoPagadorBoleto"] = usarConsolidadorDocumentoComoPagadorBoleto,
        ["NaoExigirDataNaRemessaAlteracaoVencimento"] = naoExigirDataNaRemessaAlteracaoVencimento,
        ["AtualizarValorJurosDataLancamento"] = atualizarValorJurosDataLancamento,
        ["GerarBoletoAgrupadoNumeroDaFatura"] = gerarBoletoAgrupadoNumeroDaFatura,
        ["DefinirDadosPagadorDoBoletoNoEnderecoPn"] = definirDadosPagadorDoBoletoNoEnderecoPn,
        ["ProcessoAlternativoContabilizacaoRenegociacao"] = processoAlternativoContabilizacaoRenegociacao,
        ["DataAgrupamento"] = dataAgrupamento,
        ["TipoDeDataDocumento"] = tipoDeDataDocumento,
        ["HabilitaJurosGlobalNaRenegociacao"] = habilitaJurosGlobalNaRenegociacao,
    };
}
