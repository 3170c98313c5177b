/*
 * Database tests for the ITodosOsParametros repository. Each test empties IV_IB_Parametro, sets up
 * data, makes one repository call (Incluir, Obter, Atualizar or Remover) and checks the result
 * through IBancoDeDadosParaTeste, which reads and writes the table without the repository.
 * Expected values come from DadosDeParametroParaTeste. ValidarParametro compares every property of
 * the stored row with them.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Parametros;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Parametros;

/// <summary>
/// xUnit runs the tests of one named collection one at a time. These tests need that, because each
/// one clears and then reads the same table.
/// </summary>
[Xunit.Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsParametros
{
    private readonly ITodosOsParametros _todosOsParametros;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Every test clears this table first, so First() reads the row that test wrote.
    /// </summary>
    private const string TabelaParametro = "IV_IB_Parametro";

    /// <summary>
    /// The repository and the database helper are both resolved from the provider held by the
    /// shared fixture.
    /// </summary>
    public TesteTodosOsParametros(TesteFixture fixture)
    {
        _todosOsParametros = fixture.Provider.GetRequiredService<ITodosOsParametros>() ?? throw new Exception("Serviço ITodosOsParametros não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Xunit.Fact]
    public void Deve_ser_possivel_incluir_um_parametro()
    {
        // Arrange
        _banco.LimparTabela(TabelaParametro);
        // Built with all defaults. After Incluir, the only row in the cleared table must match it.
        var objetoEsperado = DadosDeParametroParaTeste.ObterParametro();

        // Act
        _todosOsParametros.Incluir(objetoEsperado);

        // Assert
        var parametro = _banco.ObterTodos<Parametro>().First();
        Xunit.Assert.NotNull(parametro);

        ValidarParametro(objetoEsperado, parametro);
    }
    
    [Xunit.Fact]
    public void Deve_ser_possivel_obter_o_parametro()
    {
        // Arrange
        _banco.LimparTabela(TabelaParametro);
        // Both builders get gerarPagamentoAutomatico set to true, so the check covers a flag read
        // back with a value other than its default false.
        var objetoEsperado = DadosDeParametroParaTeste.ObterParametro(gerarPagamentoAutomatico: true);

        // The row is written straight to the table, so Obter is the only repository call in this
        // test.
        _banco.Inserir(TabelaParametro, DadosDeParametroParaTeste.ObterParametroParaTeste(gerarPagamentoAutomatico : true));

        // Act
        var parametro = _todosOsParametros.Obter();

        // Assert
        Xunit.Assert.NotNull(parametro);

        ValidarParametro(objetoEsperado, parametro);
    }

    [Xunit.Fact]
    public void Deve_ser_possivel_atualizar_o_parametro()
    {
        // Arrange
        _banco.LimparTabela(TabelaParametro);
        var objetoEsperado = DadosDeParametroParaTeste.ObterParametro();
        // The row is inserted directly, not through Incluir, so this test calls no repository
        // method other than Atualizar.
        _banco.Inserir(TabelaParametro, DadosDeParametroParaTeste.ObterParametroParaTeste());

        // Act
        var parametro = _banco.ObterTodos<Parametro>().First();
        // Only ServidorSmtp changes. The rest of the entity goes back exactly as it was read from
        // the table.
        parametro.ServidorSmtp = "smtp.atualizado.com";
        _todosOsParametros.Atualizar(parametro);

        // Assert
        var parametroInserido = _banco.ObterTodos<Parametro>().First();
        // The expected object gets the same change. ValidarParametro then checks that the new
        // server name was stored and that every other column kept its inserted value.
        objetoEsperado.ServidorSmtp = "smtp.atualizado.com";
        ValidarParametro(objetoEsperado, parametroInserido);
    }

    [Xunit.Fact]
    public void Deve_ser_possivel_remover_o_parametro()
    {
        // Arrange
        _banco.LimparTabela(TabelaParametro);
        // Seeds one row, so Remover has an entity to delete.
        _banco.Inserir(TabelaParametro, DadosDeParametroParaTeste.ObterParametroParaTeste());

        // Act
        var parametro = _banco.ObterTodos<Parametro>().First();
        _todosOsParametros.Remover(parametro);

        // Assert
        var resultado = _banco.ObterTodos<Parametro>();
        // An empty result shows that the single seeded row was deleted.
        Xunit.Assert.Empty(resultado);
    }

    /// <summary>
    /// Re-reads the row by the Id of objetoDoBanco, requires that Id to be non-zero, then asserts
    /// equality property by property. The expected object's own Id is never compared, because the
    /// builders leave it unset.
    /// </summary>
    private void ValidarParametro(
        Parametro objetoEsperado,
        Parametro objetoDoBanco)
    {
        var objetoInserido = _banco.ObterPor<Parametro>(x => x.Id == objetoDoBanco.Id);
        Xunit.Assert.NotNull(objetoInserido);
        // Rejects an Id of 0, so the entity being checked must carry an assigned key.
        Xunit.Assert.NotEqual(0, objetoDoBanco.Id);
        Xunit.Assert.Equal(objetoDoBanco.Id, objetoInserido.Id);
        Xunit.Assert.Equal(objetoEsperado.PermitirAlterarDiretorioRemessa, objetoDoBanco.PermitirAlterarDiretorioRemessa);
        Xunit.Assert.Equal(objetoEsperado.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento, objetoDoBanco.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento);
        Xunit.Assert.Equal(objetoEsperado.DefinirItemDeFormulario, objetoDoBanco.DefinirItemDeFormulario);
        Xunit.Assert.Equal(objetoEsperado.PermitirCnpjCpfTerceiro, objetoDoBanco.PermitirCnpjCpfTerceiro);
        Xunit.Assert.Equal(objetoEsperado.LancamentoPrevisaoDataPagamento, objetoDoBanco.LancamentoPrevisaoDataPagamento);
        Xunit.Assert.Equal(objetoEsperado.PagamentoParcialDescontoPorInstrucao, objetoDoBanco.PagamentoParcialDescontoPorInstrucao);
        Xunit.Assert.Equal(objetoEsperado.EnviarConprovanteFornecedor, objetoDoBanco.EnviarConprovanteFornecedor);
        Xunit.Assert.Equal(objetoEsperado.EnviarComprovanteContatosFornecedor, objetoDoBanco.EnviarComprovanteContatosFornecedor);
        Xunit.Assert.Equal(objetoEsperado.ServidorSmtp, objetoDoBanco.ServidorSmtp);
        Xunit.Assert.Equal(objetoEsperado.PortaSmtp, objetoDoBanco.PortaSmtp);
        Xunit.Assert.Equal(objetoEsperado.EnderecoEmail, objetoDoBanco.EnderecoEmail);
        Xunit.Assert.Equal(objetoEsperado.HabilitarTls, objetoDoBanco.HabilitarTls);
        Xunit.Assert.Equal(objetoEsperado.EmailUsuario, objetoDoBanco.EmailUsuario);
        Xunit.Assert.Equal(objetoEsperado.EmailSenha, objetoDoBanco.EmailSenha);
        Xunit.Assert.Equal(objetoEsperado.EmailCco, objetoDoBanco.EmailCco);
        Xunit.Assert.Equal(objetoEsperado.EmailTeste, objetoDoBanco.EmailTeste);
        // Apart from TipoDeJurosPadrao, ConsiderarValorMoedaDocumento and
        // MeioPagamentoPadraoTransferenciaEmLote, the properties checked from here to
        // InstrucaoJurosEMultaPadrao are not set by ObterParametro. Their expected values are the
        // ones a new Parametro starts with, and the inserted dictionary must agree with them.
        Xunit.Assert.Equal(objetoEsperado.NaoSugerirComoPadraoAgruparParcelas, objetoDoBanco.NaoSugerirComoPadraoAgruparParcelas);
        Xunit.Assert.Equal(objetoEsperado.FiltrarContratosPorProjetoProvisaoPagamento, objetoDoBanco.FiltrarContratosPorProjetoProvisaoPagamento);
        Xunit.Assert.Equal(objetoEsperado.SugerirDescontoPorInstrucao, objetoDoBanco.SugerirDescontoPorInstrucao);
        Xunit.Assert.Equal(objetoEsperado.UtilizarNomeDaFilial, objetoDoBanco.UtilizarNomeDaFilial);
        Xunit.Assert.Equal(objetoEsperado.NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras, objetoDoBanco.NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras);
        Xunit.Assert.Equal(objetoEsperado.ConsiderarDescontoCondicaoPagamento, objetoDoBanco.ConsiderarDescontoCondicaoPagamento);
        Xunit.Assert.Equal(objetoEsperado.NaoListaDocumentoComBloqueioPagmento, objetoDoBanco.NaoListaDocumentoComBloqueioPagmento);
        Xunit.Assert.Equal(objetoEsperado.SugerirObservacaoDoumentoNaPrevisao, objetoDoBanco.SugerirObservacaoDoumentoNaPrevisao);
        Xunit.Assert.Equal(objetoEsperado.EmailAssuntoCustomizadoTemplate, objetoDoBanco.EmailAssuntoCustomizadoTemplate);
        Xunit.Assert.Equal(objetoEsperado.EmailMensagemCustomizadaTemplate, objetoDoBanco.EmailMensagemCustomizadaTemplate);
        Xunit.Assert.Equal(objetoEsperado.NaoGerarPagamentoParaFornecedorComCredito, objetoDoBanco.NaoGerarPagamentoParaFornecedorComCredito);
        Xunit.Assert.Equal(objetoEsperado.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto, objetoDoBanco.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto);
        Xunit.Assert.Equal(objetoEsperado.NaoPermitirAlterarMultasJuros, objetoDoBanco.NaoPermitirAlterarMultasJuros);
        Xunit.Assert.Equal(objetoEsperado.TipoDeJurosPadrao, objetoDoBanco.TipoDeJurosPadrao);
        Xunit.Assert.Equal(objetoEsperado.UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao, objetoDoBanco.UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao);
        Xunit.Assert.Equal(objetoEsperado.PermitirInformarContaPagamentoDocumento, objetoDoBanco.PermitirInformarContaPagamentoDocumento);
        Xunit.Assert.Equal(objetoEsperado.PermitirInformarPagamentoTerceiroDocumento, objetoDoBanco.PermitirInformarPagamentoTerceiroDocumento);
        Xunit.Assert.Equal(objetoEsperado.PagarContratoPadraoFilial, objetoDoBanco.PagarContratoPadraoFilial);
        Xunit.Assert.Equal(objetoEsperado.PagarDataVencimentoParcela, objetoDoBanco.PagarDataVencimentoParcela);
        Xunit.Assert.Equal(objetoEsperado.DefinirContaProvisorioTransferenciaEntreConta, objetoDoBanco.DefinirContaProvisorioTransferenciaEntreConta);
        Xunit.Assert.Equal(objetoEsperado.ExecutarValidacaoGeracaoPrevisaoPagamento, objetoDoBanco.ExecutarValidacaoGeracaoPrevisaoPagamento);
        Xunit.Assert.Equal(objetoEsperado.NaoUtilizarFuncionalidadeBoletosSap, objetoDoBanco.NaoUtilizarFuncionalidadeBoletosSap);
        Xunit.Assert.Equal(objetoEsperado.ConsiderarValorMoedaDocumento, objetoDoBanco.ConsiderarValorMoedaDocumento);
        Xunit.Assert.Equal(objetoEsperado.SugerirHistoricoBaixaManual, objetoDoBanco.SugerirHistoricoBaixaManual);
        Xunit.Assert.Equal(objetoEsperado.TemplateBaixaManualObservacaoDiario, objetoDoBanco.TemplateBaixaManualObservacaoDiario);
        Xunit.Assert.Equal(objetoEsperado.MeioPagamentoPadraoTransferenciaEmLote, objetoDoBanco.MeioPagamentoPadraoTransferenciaEmLote);
        Xunit.Assert.Equal(objetoEsperado.InstrucaoJurosEMultaPadrao, objetoDoBanco.InstrucaoJurosEMultaPadrao);
        // Both the int form and the enum form of the sending type are compared, so they must agree
        // after the round trip. objetoEsperado was assigned only the enum.
        Xunit.Assert.Equal(objetoEsperado.EmailTipoEnvio, objetoDoBanco.EmailTipoEnvio);
        Xunit.Assert.Equal(objetoEsperado.EmailTipoEnvioEnum, objetoDoBanco.EmailTipoEnvioEnum);
        Xunit.Assert.Equal(objetoEsperado.EmailAuth2Comunicacao1, objetoDoBanco.EmailAuth2Comunicacao1);
        Xunit.Assert.Equal(objetoEsperado.EmailAuth2Comunicacao2, objetoDoBanco.EmailAuth2Comunicacao2);
        Xunit.Assert.Equal(objetoEsperado.EmailAuth2Comunicacao3, objetoDoBanco.EmailAuth2Comunicacao3);
        // Assert.Equal compares byte arrays element by element. The stored JSON bytes must
        // therefore match those of the expected object, which was given only EmailAuth2JsonTxt.
        Xunit.Assert.Equal(objetoEsperado.EmailAuth2Json, objetoDoBanco.EmailAuth2Json);
        Xunit.Assert.Equal(objetoEsperado.EmailAuth2JsonTxt, objetoDoBanco.EmailAuth2JsonTxt);
        // The dictionary writes null for the token and its validity, and ObterParametro leaves
        // them unset. These two checks compare the stored values with those of a new Parametro.
        Xunit.Assert.Equal(objetoEsperado.EmailAuth2AcessToken, objetoDoBanco.EmailAuth2AcessToken);
        Xunit.Assert.Equal(objetoEsperado.EmailAuth2ValidadeAcessToken, objetoDoBanco.EmailAuth2ValidadeAcessToken);
        // This is the flag Deve_ser_possivel_obter_o_parametro sets to true in both builders, so
        // that test exercises a non-default value here.
        Xunit.Assert.Equal(objetoEsperado.GerarPagamentoAutomatico, objetoDoBanco.GerarPagamentoAutomatico);
        Xunit.Assert.Equal(objetoEsperado.DiasAntecedenciaGerarPagamento, objetoDoBanco.DiasAntecedenciaGerarPagamento);
        Xunit.Assert.Equal(objetoEsperado.NumeroMaximoTentativasGerarPagamento, objetoDoBanco.NumeroMaximoTentativasGerarPagamento);
    }
}
