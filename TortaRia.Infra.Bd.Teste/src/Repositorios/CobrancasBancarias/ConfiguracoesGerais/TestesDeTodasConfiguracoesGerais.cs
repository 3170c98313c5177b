/*
 * Integration tests for the ITodasConfiguracoesGerais repository against the addon database,
 * covering read, insert and update of general settings in IV_IB_Setting. Expected data travels as
 * a dictionary keyed by column name, built by
 * DadosDeConfiguracaoGeralParaTeste.ObterConfiguracaoParaTeste. Inserir writes it raw through
 * IBancoDeDadosParaTeste, ParaEntidade turns it into a ConfiguracaoGeral for the repository, and
 * ValidarConfiguracao compares it field by field with what comes back. Each test first empties the
 * table through Limpar, so its assertions can assume exactly one row or none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ConfiguracoesGerais;

/// <summary>
/// Tests in the same xUnit collection do not run in parallel with one another, which matters
/// because they all clear and refill the same table; since the class declares no class fixture, the
/// TesteFixture taken by the constructor comes from this collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasConfiguracoesGerais
{
    /// <summary>
    /// Table that Limpar empties and Inserir writes. Deve_obter_configuracao only finds its seeded
    /// row if the repository reads this same table.
    /// </summary>
    private const string Tabela = "IV_IB_Setting";
    /// <summary>
    /// The opposite of the true that Inserir stores for UsarTaxLogon, so the update test can only
    /// pass if Atualizar really changed the stored flag.
    /// </summary>
    private const bool UsarTaxLogonAlterado = false;

    private readonly ITodasConfiguracoesGerais _repositorio;
    /// <summary>
    /// Raw helper that seeds, clears and reads rows without going through the repository, so each
    /// repository call is checked against an independent path.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Addon database name, passed to every raw helper call so that seeding, clearing and read-back
    /// all hit that database.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodasConfiguracoesGerais(TesteFixture fixture)
    {
        // GetRequiredService throws when a service is not registered, so a missing registration
        // fails every test in the constructor rather than inside a test body.
        _repositorio = fixture.Provider.GetRequiredService<ITodasConfiguracoesGerais>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    /// <summary>
    /// Emptying the table is the whole setup. Obter must then return null, not throw and not return
    /// a default instance.
    /// </summary>
    [Fact]
    public void Deve_retornar_nulo_quando_nao_existir_configuracao()
    {
        // Cenário
        Limpar();

        // Comportamento
        var configuracao = _repositorio.Obter();

        // Validação
        Assert.Null(configuracao);
    }

    /// <summary>
    /// Seeds one row through the raw helper and checks that the repository maps every column back
    /// onto ConfiguracaoGeral. The dictionary that Inserir returns doubles as the expected values.
    /// </summary>
    [Fact]
    public void Deve_obter_configuracao()
    {
        // Cenário
        var dados = Inserir();

        // Comportamento
        var configuracao = _repositorio.Obter();

        // Validação
        ValidarConfiguracao(dados, configuracao);
    }

    /// <summary>
    /// Round trip in the other direction: the entity goes in through the repository and is read
    /// back through the raw helper, so a wrong column mapping on write shows up as a mismatch in
    /// ValidarConfiguracao.
    /// </summary>
    [Fact]
    public void Deve_incluir_configuracao()
    {
        // Cenário
        var usarTaxLogon = true;
        // These values mirror those in Inserir: every flag is true, both int settings are 1, and
        // the three percentages differ, so each decimal column can be told apart from the others.
        var projetoOrigem = 1;
        var permiteAgruparBoleto = true;
        var permiteUsarMotivoNaConfiguracaoDeRetorno = true;
        var habilitaAuditoriaFinanceira = true;
        var permiteSelecionarContratoNaGeracaoDeBoleto = true;
        var permiteConfigurarParceiroComBoletoGeradoPor = true;
        var permiteSelecionarModalidadeDaCarteiraNoRetorno = true;
        var habilitaBloqueioDevolucaoDeNota = true;
        var atualizaMeioDePagamentoPorUsuario = true;
        var listarDocumentoSomenteDaBaseLogada = true;
        var gerarBoletoAgrupadoDeMultiplasFiliais = true;
        var gerarPdfAoGerarBoleto = true;
        var usarProcessadorAlternativoImpressaoBoleto = true;
        var exportarBoletosAgrupadosPorDocumento = true;
        var considerarFormaPagamentoDaParcela = true;
        var usarEnderecoEDadosFiscaisDoDocumento = true;
        var listarTituloEContratosSomenteDaBaseLogada = true;
        var habilitarCustomizacaoParceiroImprimirBoleto = true;
        var gravarValorDoDescontoCondicionalNoBoleto = true;
        var desconsiderarBoletosInconsistentesRemessa = true;
        var utilizarTemplatesEmailCustomizado = true;
        var selecionarDiretorioNaExportacaoBoleto = true;
        var imprimirLoteBoletosAgrupado = true;
        var permitirAlterarBoletoParaAguardandoCancelamento = true;
        var jurosPercentual = 1.5m;
        var descontoPercentual = 2.5m;
        var multaPercentual = 3.5m;
        var observacaoDoDiario = "Observação de teste";
        var permitirEditarDescontoJurosMulta = true;
        var naoPermitirBaixarParcelaBoletoAberto = true;
        var usarConsolidadorDocumentoComoPagadorBoleto = true;
        var naoExigirDataNaRemessaAlteracaoVencimento = true;
        var atualizarValorJurosDataLancamento = true;
        var gerarBoletoAgrupadoNumeroDaFatura = true;
        var definirDadosPagadorDoBoletoNoEnderecoPn = true;
        var processoAlternativoContabilizacaoRenegociacao = true;
        var dataAgrupamento = 1;
        var tipoDeDataDocumento = 1;
        var habilitaJurosGlobalNaRenegociacao = true;

        // The arguments are positional and mostly bool, so the compiler will not flag two swapped
        // flags; keep this order aligned with the helper's parameter list.
        var configuracao = DadosDeConfiguracaoGeralParaTeste.ObterConfiguracaoParaTeste(usarTaxLogon, projetoOrigem,
            permiteAgruparBoleto, permiteUsarMotivoNaConfiguracaoDeRetorno, habilitaAuditoriaFinanceira,
            permiteSelecionarContratoNaGeracaoDeBoleto, permiteConfigurarParceiroComBoletoGeradoPor,
            permiteSelecionarModalidadeDaCarteiraNoRetorno, habilitaBloqueioDevolucaoDeNota,
            atualizaMeioDePagamentoPorUsuario,
            listarDocumentoSomenteDaBaseLogada, gerarBoletoAgrupadoDeMultiplasFiliais, gerarPdfAoGerarBoleto,
            usarProcessadorAlternativoImpressaoBoleto, exportarBoletosAgrupadosPorDocumento,
            considerarFormaPagamentoDaParcela, usarEnderecoEDadosFiscaisDoDocumento,
            listarTituloEContratosSomenteDaBaseLogada, habilitarCustomizacaoParceiroImprimirBoleto,
            gravarValorDoDescontoCondicionalNoBoleto, desconsiderarBoletosInconsistentesRemessa,
            utilizarTemplatesEmailCustomizado, selecionarDiretorioNaExportacaoBoleto, imprimirLoteBoletosAgrupado,
            permitirAlterarBoletoParaAguardandoCancelamento, jurosPercentual, descontoPercentual, multaPercentual,
            observacaoDoDiario, permitirEditarDescontoJurosMulta, naoPermitirBaixarParcelaBoletoAberto,
            usarConsolidadorDocumentoComoPagadorBoleto, naoExigirDataNaRemessaAlteracaoVencimento,
            atualizarValorJurosDataLancamento, gerarBoletoAgrupadoNumeroDaFatura,
            definirDadosPagadorDoBoletoNoEnderecoPn, processoAlternativoContabilizacaoRenegociacao,
            dataAgrupamento, tipoDeDataDocumento, habilitaJurosGlobalNaRenegociacao);

        // Clearing after the data is built but before Incluir means the single row checked below
        // can only be the one the repository wrote.
        Limpar();

        // Comportamento
        _repositorio.Incluir(ParaEntidade(configuracao));

        // Validação
        var configuracaoDoBanco = _banco.ObterTodos<ConfiguracaoGeral>(_bancoDoAddon);
        // Exactly one row: the table was empty beforehand, so Incluir must have inserted once.
        Assert.Single(configuracaoDoBanco);

        // First() is the only row, as Assert.Single has just shown.
        ValidarConfiguracao(configuracao, configuracaoDoBanco.First());
    }

    /// <summary>
    /// Flips UsarTaxLogon from the seeded true to false through Atualizar, then reads the row back
    /// by its key to confirm the change reached the database.
    /// </summary>
    [Fact]
    public void Deve_atualizar_configuracao()
    {
        // Cenário
        Inserir();
        // Codigo > 0 matches any stored row. Because Inserir cleared the table first, it can only
        // be the seeded row, whose key is needed for Atualizar and for the re-read.
        var configuracaoIncluida = _banco.ObterPor<ConfiguracaoGeral>(x => x.Codigo > 0, _bancoDoAddon);

        configuracaoIncluida.UsarTaxLogon = UsarTaxLogonAlterado;

        // This is the update itself; the step marked as behaviour below only fetches the result,
        // so if Atualizar throws the test fails with that exception instead of at the assertion.
        _repositorio.Atualizar(configuracaoIncluida);

        // Comportamento
        var configuracaoDoBanco =
            _banco.ObterPor<ConfiguracaoGeral>(x => x.Codigo == configuracaoIncluida.Codigo, _bancoDoAddon);

        // Validação
        Assert.Equal(UsarTaxLogonAlterado, configuracaoDoBanco.UsarTaxLogon);
    }

    /// <summary>
    /// Seeds the table with one known row and returns the same dictionary, so callers can pass it
    /// to ValidarConfiguracao as the expected values.
    /// </summary>
    private Dictionary<string, object> Inserir()
    {
        var usarTaxLogon = true;
        var projetoOrigem = 1;
        var permiteAgruparBoleto = true;
        var permiteUsarMotivoNaConfiguracaoDeRetorno = true;
        var habilitaAuditoriaFinanceira = true;
        var permiteSelecionarContratoNaGeracaoDeBoleto = true;
        var permiteConfigurarParceiroComBoletoGeradoPor = true;
        var permiteSelecionarModalidadeDaCarteiraNoRetorno = true;
        var habilitaBloqueioDevolucaoDeNota = true;
        var atualizaMeioDePagamentoPorUsuario = true;
        var listarDocumentoSomenteDaBaseLogada = true;
        var gerarBoletoAgrupadoDeMultiplasFiliais = true;
        var gerarPdfAoGerarBoleto = true;
        var usarProcessadorAlternativoImpressaoBoleto = true;
        var exportarBoletosAgrupadosPorDocumento = true;
        var considerarFormaPagamentoDaParcela = true;
        var usarEnderecoEDadosFiscaisDoDocumento = true;
        var listarTituloEContratosSomenteDaBaseLogada = true;
        var habilitarCustomizacaoParceiroImprimirBoleto = true;
        var gravarValorDoDescontoCondicionalNoBoleto = true;
        var desconsiderarBoletosInconsistentesRemessa = true;
        var utilizarTemplatesEmailCustomizado = true;
        var selecionarDiretorioNaExportacaoBoleto = true;
        var imprimirLoteBoletosAgrupado = true;
        var permitirAlterarBoletoParaAguardandoCancelamento = true;
        var jurosPercentual = 1.5m;
        var descontoPercentual = 2.5m;
        var multaPercentual = 3.5m;
        var observacaoDoDiario = "Observação de teste";
        var permitirEditarDescontoJurosMulta = true;
        var naoPermitirBaixarParcelaBoletoAberto = true;
        var usarConsolidadorDocumentoComoPagadorBoleto = true;
        var naoExigirDataNaRemessaAlteracaoVencimento = true;
        var atualizarValorJurosDataLancamento = true;
        var gerarBoletoAgrupadoNumeroDaFatura = true;
        var definirDadosPagadorDoBoletoNoEnderecoPn = true;
        var processoAlternativoContabilizacaoRenegociacao = true;
        var dataAgrupamento = 1;
        var tipoDeDataDocumento = 1;
        var habilitaJurosGlobalNaRenegociacao = true;

        // The same dictionary is handed to _banco.Inserir as the row for IV_IB_Setting, and its
        // keys are the names that ParaEntidade and ValidarConfiguracao look up. A key renamed in
        // one place therefore breaks the others.
        var dadosInseridos = DadosDeConfiguracaoGeralParaTeste.ObterConfiguracaoParaTeste(usarTaxLogon, projetoOrigem,
            permiteAgruparBoleto, permiteUsarMotivoNaConfiguracaoDeRetorno, habilitaAuditoriaFinanceira,
            permiteSelecionarContratoNaGeracaoDeBoleto, permiteConfigurarParceiroComBoletoGeradoPor,
            permiteSelecionarModalidadeDaCarteiraNoRetorno, habilitaBloqueioDevolucaoDeNota,
            atualizaMeioDePagamentoPorUsuario,
            listarDocumentoSomenteDaBaseLogada, gerarBoletoAgrupadoDeMultiplasFiliais, gerarPdfAoGerarBoleto,
            usarProcessadorAlternativoImpressaoBoleto, exportarBoletosAgrupadosPorDocumento,
            considerarFormaPagamentoDaParcela, usarEnderecoEDadosFiscaisDoDocumento,
            listarTituloEContratosSomenteDaBaseLogada, habilitarCustomizacaoParceiroImprimirBoleto,
            gravarValorDoDescontoCondicionalNoBoleto, desconsiderarBoletosInconsistentesRemessa,
            utilizarTemplatesEmailCustomizado, selecionarDiretorioNaExportacaoBoleto, imprimirLoteBoletosAgrupado,
            permitirAlterarBoletoParaAguardandoCancelamento, jurosPercentual, descontoPercentual, multaPercentual,
            observacaoDoDiario, permitirEditarDescontoJurosMulta, naoPermitirBaixarParcelaBoletoAberto,
            usarConsolidadorDocumentoComoPagadorBoleto, naoExigirDataNaRemessaAlteracaoVencimento,
            atualizarValorJurosDataLancamento, gerarBoletoAgrupadoNumeroDaFatura,
            definirDadosPagadorDoBoletoNoEnderecoPn, processoAlternativoContabilizacaoRenegociacao,
            dataAgrupamento, tipoDeDataDocumento, habilitaJurosGlobalNaRenegociacao);

        // Clearing just before the insert leaves exactly one row, which Obter in the get test and
        // the Codigo > 0 lookup in the update test rely on.
        Limpar();

        _banco.Inserir(Tabela, dadosInseridos, _bancoDoAddon);
        return dadosInseridos;
    }

    /// <summary>
    /// Empties IV_IB_Setting in the addon database. Every test calls it, directly or through
    /// Inserir, before touching data.
    /// </summary>
    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);


    /// <summary>
    /// Turns the column-keyed dictionary into the entity handed to Incluir. Each cast unboxes, so
    /// the stored value must be exactly that type: an int key holding a long, or a decimal key
    /// holding a double, throws InvalidCastException, and a missing key throws
    /// KeyNotFoundException. Codigo is not set and stays at its default, yet ValidarConfiguracao
    /// later expects the stored row to carry a positive Codigo.
    /// </summary>
    private static ConfiguracaoGeral ParaEntidade(Dictionary<string, object> dados)
    {
        var configuracao = new ConfiguracaoGeral
        {
             UsarTaxLogon = (bool)dados["UseTaxLogon"],
             ProjetoOrigem = (int)dados["PrjCodeSource"],
             PermiteAgruparBoleto = (bool)dados["GroupedBoeEnabled"],
             PermiteUsarMotivoNaConfiguracaoDeRetorno = (bool)dados["ReasonOccEnabled"],
             HabilitaAuditoriaFinanceira = (bool)dados["EnableAuditProcess"],
             PermiteSelecionarContratoNaGeracaoDeBoleto = (bool)dados["AllowSelectContractToBoe"],
             PermiteConfigurarParceiroComBoletoGeradoPor = (bool)dados["AllowConfigBpBoeGeneretedBy"],
             PermiteSelecionarModalidadeDaCarteiraNoRetorno = (bool)dados["AllowSelectModePortfolio"],
             HabilitaBloqueioDevolucaoDeNota = (bool)dados["EnableNoteReturnLock"],
             AtualizaMeioDePagamentoPorUsuario = (bool)dados["UpdatePaymentFormByUser"],
             ListarDocumentoSomenteDaBaseLogada = (bool)dados["ListDocumentsOnlyFromLoggedDatabase"],
             GerarBoletoAgrupadoDeMultiplasFiliais = (bool)dados["GerarBoletoAgrupadoDeMultiplasFiliais"],
             GerarPdfAoGerarBoleto = (bool)dados["GeneratePDFOnCreateDocument"],
             UsarProcessadorAlternativoImpressaoBoleto = (bool)dados["UsarProcessadorAlternativoImpressaoBoleto"],
             ExportarBoletosAgrupadosPorDocumento = (bool)dados["ExportarBoletosAgrupadosPorDocumento"],
             ConsiderarFormaPagamentoDaParcela = (bool)dados["ConsiderarFormaPagamentoDaParcela"],
             UsarEnderecoEDadosFiscaisDoDocumento = (bool)dados["UsarEnderecoEDadosFiscaisDoDocumento"],
             ListarTituloEContratosSomenteDaBaseLogada = (bool)dados["ListarTituloEContratosSomenteDaBaseLogada"],
             HabilitarCustomizacaoParceiroImprimirBoleto = (bool)dados["HabilitarCustomizacaoParceiroImprimirBoleto"],
             GravarValorDoDescontoCondicionalNoBoleto = (bool)dados["GravarValorDoDescontoCondicionalNoBoleto"],
             DesconsiderarBoletosInconsistentesRemessa = (bool)dados["DesconsiderarBoletosInconsistentesRemessa"],
             UtilizarTemplatesEmailCustomizado = (bool)dados["UtilizarTemplatesEmailCustomizado"],
             SelecionarDiretorioNaExportacaoBoleto = (bool)dados["SelecionarDiretorioNaExportacaoBoleto"],
             ImprimirLoteBoletosAgrupado = (bool)dados["ImprimirLoteBoletosAgrupado"],
             PermitirAlterarBoletoParaAguardandoCancelamento = (bool)dados["PermitirAlterarBoletoParaAguardandoCancelamento"],
             JurosPercentual = (decimal)dados["JurosPercentual"],
             DescontoPercentual = (decimal)dados["DescontoPercentual"],
             MultaPercentual = (decimal)dados["MultaPercentual"],
             ObservacaoDoDiario = (string)dados["ObservacaoDoDiario"],
             PermitirEditarDescontoJurosMulta = (bool)dados["PermitirEditarDescontoJurosMulta"],
             NaoPermitirBaixarParcelaBoletoAberto = (bool)dados["NaoPermitirBaixarParcelaBoletoAberto"],
             UsarConsolidadorDocumentoComoPagadorBoleto = (bool)dados["UsarConsolidadorDocumentoComoPagadorBoleto"],
             NaoExigirDataNaRemessaAlteracaoVencimento = (bool)dados["NaoExigirDataNaRemessaAlteracaoVencimento"],
             AtualizarValorJurosDataLancamento = (bool)dados["AtualizarValorJurosDataLancamento"],
             GerarBoletoAgrupadoNumeroDaFatura = (bool)dados["GerarBoletoAgrupadoNumeroDaFatura"],
             DefinirDadosPagadorDoBoletoNoEnderecoPn = (bool)dados["DefinirDadosPagadorDoBoletoNoEnderecoPn"],
             ProcessoAlternativoContabilizacaoRenegociacao=(bool)dados["ProcessoAlternativoContabilizacaoRenegociacao"],
             DataAgrupamento = (int)dados["DataAgrupamento"],
             TipoDeDataDocumento = (int)dados["TipoDeDataDocumento"],
             HabilitaJurosGlobalNaRenegociacao = (bool)dados["HabilitaJurosGlobalNaRenegociacao"],
        };

        return configuracao;
    }

    /// <summary>
    /// Compares the expected column values with a ConfiguracaoGeral read either by the repository
    /// or by the raw helper. The dictionary is unboxed with the same casts as in ParaEntidade, so a
    /// type mismatch in the test data fails here as an exception before any comparison runs.
    /// </summary>
    private static void ValidarConfiguracao(Dictionary<string, object> dadosEsperados, ConfiguracaoGeral configuracaoDoBanco)
    {
        // A positive key shows that the row was really stored and mapped back, not just
        // constructed in memory.
        Assert.True(configuracaoDoBanco.Codigo > 0);

        Assert.Equal((bool)dadosEsperados["UseTaxLogon"], configuracaoDoBanco.UsarTaxLogon);

        Assert.Equal((int)dadosEsperados["PrjCodeSource"], configuracaoDoBanco.ProjetoOrigem);
        // Also checks the enum view of the same column: with PrjCodeSource 1 the expected value is
        // (OrigemDoProjetoEnum)1, so ProjetoOrigemEnum has to follow ProjetoOrigem.
        Assert.Equal((OrigemDoProjetoEnum)(int)dadosEsperados["PrjCodeSource"], configuracaoDoBanco.ProjetoOrigemEnum);

        Assert.Equal((bool)dadosEsperados["GroupedBoeEnabled"], configuracaoDoBanco.PermiteAgruparBoleto);
        Assert.Equal((bool)dadosEsperados["ReasonOccEnabled"], configuracaoDoBanco.PermiteUsarMotivoNaConfiguracaoDeRetorno);
        Assert.Equal((bool)dadosEsperados["EnableAuditProcess"], configuracaoDoBanco.HabilitaAuditoriaFinanceira);
        Assert.Equal((bool)dadosEsperados["AllowSelectContractToBoe"], configuracaoDoBanco.PermiteSelecionarContratoNaGeracaoDeBoleto);
        Assert.Equal((bool)dadosEsperados["AllowConfigBpBoeGeneretedBy"], configuracaoDoBanco.PermiteConfigurarParceiroComBoletoGeradoPor);
        Assert.Equal((bool)dadosEsperados["AllowSelectModePortfolio"], configuracaoDoBanco.PermiteSelecionarModalidadeDaCarteiraNoRetorno);
        Assert.Equal((bool)dadosEsperados["EnableNoteReturnLock"], configuracaoDoBanco.HabilitaBloqueioDevolucaoDeNota);
        Assert.Equal((bool)dadosEsperados["UpdatePaymentFormByUser"], configuracaoDoBanco.AtualizaMeioDePagamentoPorUsuario);
        // This flag is asserted as true rather than compared with the dictionary. That holds for
        // the data built here, because both Inserir and the include test pass true for it.
        Assert.True(configuracaoDoBanco.ListarDocumentoSomenteDaBaseLogada);
        Assert.Equal((bool)dadosEsperados["GerarBoletoAgrupadoDeMultiplasFiliais"], configuracaoDoBanco.GerarBoletoAgrupadoDeMultiplasFiliais);
        Assert.Equal((bool)dadosEsperados["GeneratePDFOnCreateDocument"], configuracaoDoBanco.GerarPdfAoGerarBoleto);
        Assert.Equal((bool)dadosEsperados["UsarProcessadorAlternativoImpressaoBoleto"], configuracaoDoBanco.UsarProcessadorAlternativoImpressaoBoleto);
        Assert.Equal((bool)dadosEsperados["ExportarBoletosAgrupadosPorDocumento"], configuracaoDoBanco.ExportarBoletosAgrupadosPorDocumento);
        Assert.Equal((bool)dadosEsperados["ConsiderarFormaPagamentoDaParcela"], configuracaoDoBanco.ConsiderarFormaPagamentoDaParcela);
        Assert.Equal((bool)dadosEsperados["UsarEnderecoEDadosFiscaisDoDocumento"], configuracaoDoBanco.UsarEnderecoEDadosFiscaisDoDocumento);
        // Asserted as true for the same reason: every data set built in this class passes true for
        // this flag.
        Assert.True(configuracaoDoBanco.ListarTituloEContratosSomenteDaBaseLogada);
        Assert.Equal((bool)dadosEsperados["HabilitarCustomizacaoParceiroImprimirBoleto"], configuracaoDoBanco.HabilitarCustomizacaoParceiroImprimirBoleto);
        Assert.Equal((bool)dadosEsperados["GravarValorDoDescontoCondicionalNoBoleto"], configuracaoDoBanco.GravarValorDoDescontoCondicionalNoBoleto);
        Assert.Equal((bool)dadosEsperados["DesconsiderarBoletosInconsistentesRemessa"], configuracaoDoBanco.DesconsiderarBoletosInconsistentesRemessa);
        Assert.Equal((bool)dadosEsperados["UtilizarTemplatesEmailCustomizado"], configuracaoDoBanco.UtilizarTemplatesEmailCustomizado);
        Assert.Equal((bool)dadosEsperados["SelecionarDiretorioNaExportacaoBoleto"], configuracaoDoBanco.SelecionarDiretorioNaExportacaoBoleto);
        Assert.Equal((bool)dadosEsperados["ImprimirLoteBoletosAgrupado"], configuracaoDoBanco.ImprimirLoteBoletosAgrupado);
        Assert.Equal((bool)dadosEsperados["PermitirAlterarBoletoParaAguardandoCancelamento"], configuracaoDoBanco.PermitirAlterarBoletoParaAguardandoCancelamento);
        // Decimals compare exactly, so 1.5m must come back as 1.5m; a column that rounded the
        // value would fail here.
        Assert.Equal((decimal)dadosEsperados["JurosPercentual"], configuracaoDoBanco.JurosPercentual);
        Assert.Equal((decimal)dadosEsperados["DescontoPercentual"], configuracaoDoBanco.DescontoPercentual);
        Assert.Equal((decimal)dadosEsperados["MultaPercentual"], configuracaoDoBanco.MultaPercentual);
        // The observation text contains accented characters, so this also checks that the column
        // keeps them intact.
        Assert.Equal((string)dadosEsperados["ObservacaoDoDiario"], configuracaoDoBanco.ObservacaoDoDiario);
        Assert.Equal((bool)dadosEsperados["PermitirEditarDescontoJurosMulta"], configuracaoDoBanco.PermitirEditarDescontoJurosMulta);
        Assert.Equal((bool)dadosEsperados["NaoPermitirBaixarParcelaBoletoAberto"], configuracaoDoBanco.NaoPermitirBaixarParcelaBoletoAberto);
        Assert.Equal((bool)dadosEsperados["UsarConsolidadorDocumentoComoPagadorBoleto"], configuracaoDoBanco.UsarConsolidadorDocumentoComoPagadorBoleto);
        Assert.Equal((bool)dadosEsperados["NaoExigirDataNaRemessaAlteracaoVencimento"], configuracaoDoBanco.NaoExigirDataNaRemessaAlteracaoVencimento);
        Assert.Equal((bool)dadosEsperados["AtualizarValorJurosDataLancamento"], configuracaoDoBanco.AtualizarValorJurosDataLancamento);
        Assert.Equal((bool)dadosEsperados["GerarBoletoAgrupadoNumeroDaFatura"], configuracaoDoBanco.GerarBoletoAgrupadoNumeroDaFatura);
        Assert.Equal((bool)dadosEsperados["DefinirDadosPagadorDoBoletoNoEnderecoPn"], configuracaoDoBanco.DefinirDadosPagadorDoBoletoNoEnderecoPn);
        Assert.Equal((bool) dadosEsperados["ProcessoAlternativoContabilizacaoRenegociacao"],
            configuracaoDoBanco.ProcessoAlternativoContabilizacaoRenegociacao);

        Assert.Equal((int) dadosEsperados["DataAgrupamento"], configuracaoDoBanco.DataAgrupamento);
        // As with ProjetoOrigem, a DataAgrupamento of 1 must surface as (DataDoAgrupamentoEnum)1
        // on the enum property.
        Assert.Equal((DataDoAgrupamentoEnum)(int)dadosEsperados["DataAgrupamento"], configuracaoDoBanco.DataAgrupamentoEnum);

        Assert.Equal((int)dadosEsperados["TipoDeDataDocumento"], configuracaoDoBanco.TipoDeDataDocumento);
        // Likewise, TipoDeDataDocumento 1 must map to (TipoDeDataDocumentoEnum)1.
        Assert.Equal((TipoDeDataDocumentoEnum)(int)dadosEsperados["TipoDeDataDocumento"], configuracaoDoBanco.TipoDeDataDocumentoEnum);

        Assert.Equal((bool)dadosEsperados["HabilitaJurosGlobalNaRenegociacao"], configuracaoDoBanco.HabilitaJurosGlobalNaRenegociacao);
    }

}
