/*
 * Drives TodasAsContasAPagarSl through its Incluir and Cancelar methods with every collaborator
 * replaced: Moq mocks for parameters, boletos, transaction control, company and user, and a
 * ServiceLayerMockServer reached through an SLConnection built from its root address. Each test
 * calls CriarAmbiente to get a fresh Ambiente, programs the server's reply for one HTTP method and
 * path with ConfigurarResposta, builds the contract, payable and parcels through
 * DadosDeContaAPagarBoletoSapParaTeste, then acts and asserts. Success cases check the key
 * returned by the service, which comes from the boletos mock and not from the server reply. Other
 * tests read the server's request log, count Moq calls, or capture the exception raised for error
 * replies and rejected inputs. The reply must be configured before the service is called, and each
 * Ambiente is disposed when its test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using B1SLayer;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

/// <summary>
/// Testa o serviço TodasAsContasAPagarSl que comunica com o SAP Service Layer
/// usando um servidor simulado (ServiceLayerMockServer).
/// </summary>
public class TesteTodasAsContasAPagarSl
{
    /// <summary>
    /// Builds a new, unshared set of collaborators for one test, so no reply set on the server or
    /// Moq setup can leak into another test. The service is created once here with all six
    /// dependencies, and tests then change behaviour only through the mocks kept in Ambiente, since
    /// the service itself holds the same instances.
    /// </summary>
    private static TesteTodasAsContasAPagarSl.Ambiente CriarAmbiente()
    {
        // The server is created first because its ServiceLayerRoot is needed to build the
        // SLConnection below. It is later handed to Ambiente, which takes over disposing it.
        var mockServer = new ServiceLayerMockServer();

        // IServiceLayerApi is the service's only route to the Service Layer, so mocking it is what
        // points every HTTP call at the local server and not at a real one.
        var mockServiceLayer = new Mock<IServiceLayerApi>();
        // Any connection string argument is accepted, so the test does not depend on what the
        // service passes here. The connection gets the server root plus fixed test login values,
        // and each call to ObterServiceLayer gets a new SLConnection over the same root.
        mockServiceLayer.Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(new SLConnection(mockServer.ServiceLayerRoot, "TESTDB", "manager", "senha-teste"));

        // Parameters are mocked so each test can choose which configuration flags the service sees
        // while building a payment.
        var mockParametros = new Mock<ITodosOsParametros>();
        // A Parametro built with its defaults is the baseline. A test that needs a flag, such as
        // the payment forecast date, calls Setup again on the same mock, and Moq uses the latest
        // matching setup, which replaces this one.
        mockParametros.Setup(x => x.Obter()).Returns(new Parametro());

        // Left without setup here: under Moq's default loose behaviour ObterChaveBoleto returns 0
        // until a test configures it, which lets tests that expect a throw skip that setup.
        var mockBoletos = new Mock<ITodosOsBoletos>();

        // Transaction control is mocked so the cancel tests can count how many times a transaction
        // is created.
        var mockControleTransacao = new Mock<IControleDeTransacao>();
        // Crie returns the same mock, so whatever the service calls on the transaction it creates
        // is recorded on this one object, and Verify on it sees both the creation and later calls.
        mockControleTransacao.Setup(x => x.Crie()).Returns(mockControleTransacao.Object);

        // Constructor order is service layer, parameters, boletos, transaction control, company,
        // user. The company and user come from Mock.Of and are not kept, so no test can change or
        // inspect them.
        var servico = new TodasAsContasAPagarSl(
            mockServiceLayer.Object,
            mockParametros.Object,
            mockBoletos.Object,
            mockControleTransacao.Object,
            Mock.Of<IEmpresaDoSapConectada>(),
            Mock.Of<IUsuarioConectado>());

        // The mocks are returned as Mock<T> wrappers, not .Object, so tests can still call Setup
        // and Verify after the service is built.
        return new Ambiente
        {
            MockServer = mockServer,
            Parametros = mockParametros,
            Boletos = mockBoletos,
            ControleDeTransacao = mockControleTransacao,
            Servico = servico
        };
    }

    /// <summary>
    /// Document key the simulated server sends back as DocEntry after a successful POST to
    /// VendorPayments.
    /// </summary>
    private const int ChaveDoDocumentoNoSap = 555;
    /// <summary>
    /// Key the boletos mock returns. It is deliberately different from ChaveDoDocumentoNoSap, so an
    /// equality assertion tells whether Incluir returned the boleto key or the raw DocEntry.
    /// </summary>
    private const int ChaveDoBoletoRetornada = 777;
    /// <summary>
    /// Payment number used in the cancel tests, both in the configured path
    /// VendorPayments(10)/Cancel and as the argument to Cancelar, so the two must stay equal for
    /// the request to hit the configured reply.
    /// </summary>
    private const int CodigoDoPagamentoParaCancelar = 10;

    /// <summary>
    /// Traces the full key mapping: the server replies 201 with DocEntry 555, the boletos mock maps
    /// exactly 555 to 777, and Incluir must return 777. If the service passed any other number to
    /// ObterChaveBoleto, the loose mock would return 0 and the assertion would fail.
    /// </summary>
    [Fact]
    public void Incluir_deve_retornar_a_chave_do_boleto_quando_service_layer_retorna_sucesso()
    {
        // using var disposes the Ambiente, and with it the server, at the end of the method, even
        // when an assertion throws.
        using var ambiente = CriarAmbiente();
        // Only a POST to the VendorPayments path gets this reply. The path is given relative to
        // the server root, and 201 with a DocEntry body is the success case.
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        // Setup is bound to the exact value 555, unlike the It.IsAny setups in the other tests,
        // and that is what makes this test check the key the service forwards.
        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(ChaveDoDocumentoNoSap))
            .Returns(ChaveDoBoletoRetornada);

        // Bank, branch, country and account values are fixed strings used only to fill a valid
        // contract; projeto null leaves the contract with no project of its own.
        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // The payable is built without a means of payment and without parcels, the simplest shape
        // Incluir accepts in these tests.
        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        // Incluir takes the payable and the contract and returns an int key. Here it should be 777
        // through the 555 lookup.
        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Checks the HTTP side and not the return value: exactly one POST must reach the
    /// VendorPayments resource for one Incluir call.
    /// </summary>
    [Fact]
    public void Incluir_deve_enviar_a_requisicao_para_o_recurso_vendorpayments()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        // It.IsAny lets any document key map to 777, so this test stays independent of the exact
        // DocEntry the service reads.
        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        // The return value is ignored; only the requests recorded by the server matter here.
        ambiente.Servico.Incluir(contaAPagar, contrato);

        // The log records full request paths, so the filter uses /b1s/v1/VendorPayments while
        // ConfigurarResposta took the path relative to the root. Both method and path must match,
        // so requests to other resources are not counted.
        var logs = ambiente.MockServer.Server.LogEntries.Where(l =>
            l.RequestMessage.Path == "/b1s/v1/VendorPayments" &&
            l.RequestMessage.Method == "POST");

        // Assert.Single fails on zero or on two or more matches, so a retried or duplicated POST
        // would also break this test.
        Assert.Single(logs);
    }

    /// <summary>
    /// Same flow as the first test, but the payable carries a boleto means of payment whose project
    /// may not be changed, so the service takes its means-of-payment branch for boletos.
    /// </summary>
    [Fact]
    public void Incluir_deve_incluir_pagamento_quando_meio_de_pagamento_e_boleto()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // permitirAlterarProjeto false means this means of payment supplies no project of its own.
        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoBoleto(
            permitirAlterarProjeto: false);

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Two parcels of 500 each, total 1000, share reference 1 with sequence numbers 1 and 2, and
    /// have different document types, Boleto and TributoSemCodigoDeBarras. The service must still
    /// post one payment and return 777.
    /// </summary>
    [Fact]
    public void Incluir_deve_incluir_pagamento_quando_boleto_tem_mais_de_uma_parcela()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // Both parcels have pagamento 0 and saldo equal to valor. That matters: the test below
        // shows that a TributoSemCodigoDeBarras parcel with a nonzero pagamento is rejected.
        var parcelas = new List<Parcela>
        {
            DadosDeContaAPagarBoletoSapParaTeste.ObterParcela(
                numeroSequencialNoConjuntoDeParcelas: 1,
                referenciaDoConjuntoDeParcelas: 1,
                tipoDeDocumento: TiposDeDocumentosDaParcelaEnum.Boleto,
                valor: 500m,
                pagamento: 0m,
                saldo: 500m,
                desconto: 0,
                acrescimo: 0,
                fornecedorDaParcela: "Fornecedor Da Parcela"),
            DadosDeContaAPagarBoletoSapParaTeste.ObterParcela(
                numeroSequencialNoConjuntoDeParcelas: 2,
                referenciaDoConjuntoDeParcelas: 1,
                tipoDeDocumento: TiposDeDocumentosDaParcelaEnum.TributoSemCodigoDeBarras,
                valor: 500m,
                pagamento: 0m,
                saldo: 500m,
                desconto: 0,
                acrescimo: 0,
                fornecedorDaParcela: "Fornecedor Da Parcela"),
        };

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: parcelas,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// A single TributoSemCodigoDeBarras parcel with valor 500, pagamento 10 and desconto 0 must
    /// make Incluir throw. In the two-parcel test above, the same type with pagamento 0 goes
    /// through, so the nonzero pagamento on this document type is what triggers the rejection.
    /// </summary>
    [Fact]
    public void Incluir_deve_lancar_excecao_quando_parcela_e_lancamento_contabil_manual_com_desconto()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // pagamento 10 on a 500 parcel is the only difference from the accepted
        // TributoSemCodigoDeBarras parcel in the two-parcel test.
        var parcelas = new List<Parcela>
        {
            DadosDeContaAPagarBoletoSapParaTeste.ObterParcela(
                numeroSequencialNoConjuntoDeParcelas: 1,
                referenciaDoConjuntoDeParcelas: 1,
                tipoDeDocumento: TiposDeDocumentosDaParcelaEnum.TributoSemCodigoDeBarras,
                valor: 500m,
                pagamento: 10m,
                saldo: 500m,
                desconto: 0,
                acrescimo: 0,
                fornecedorDaParcela: "Fornecedor Da Parcela"),
        };

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: parcelas,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        // No boleto key is set up here because the call is expected to throw. Record.Exception
        // returns the thrown exception, or null when none is thrown, so the assertion below
        // decides the outcome.
        var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

        // Assert.IsType requires exactly ArgumentException: a derived type such as
        // ArgumentNullException, or no exception at all, fails the test.
        Assert.IsType<ArgumentException>(excecao);
    }

    /// <summary>
    /// The server answers the POST with 400, so Incluir must not return normally. Any exception
    /// type is accepted.
    /// </summary>
    [Fact]
    public void Incluir_deve_lancar_excecao_quando_service_layer_retorna_erro()
    {
        using var ambiente = CriarAmbiente();
        // The body follows the Service Layer error shape, an error object with a numeric code and
        // a message whose value holds the text, so the client library can read it as a failed
        // call.
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 400,
            corpoDaResposta: new { error = new { code = 10, message = new { value = "Parceiro inválido" } } });

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        // No ObterChaveBoleto setup is needed, since the failure happens at the HTTP call.
        var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

        // NotNull only checks that something was thrown; the exception type and message are not
        // checked.
        Assert.NotNull(excecao);
    }

    /// <summary>
    /// Cancel succeeds on 204 with no body. The second argument to Cancelar is null in every cancel
    /// test, so they cover only that case.
    /// </summary>
    [Fact]
    public void Cancelar_nao_deve_lancar_excecao_quando_service_layer_retorna_sucesso()
    {
        using var ambiente = CriarAmbiente();
        // The path embeds CodigoDoPagamentoParaCancelar, giving VendorPayments(10)/Cancel, which
        // must match what the service builds from the number passed to Cancelar.
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: $"VendorPayments({CodigoDoPagamentoParaCancelar})/Cancel",
            codigoStatus: 204,
            corpoDaResposta: null);

        // The lambda wraps the call so a thrown exception is captured and not propagated; a null
        // result means Cancelar finished cleanly.
        var excecao = Record.Exception(() => ambiente.Servico.Cancelar(CodigoDoPagamentoParaCancelar, null));

        Assert.Null(excecao);
    }

    /// <summary>
    /// Checks that exactly one POST reaches the cancel path for payment 10, using the same
    /// full-path log filter as the Incluir request test.
    /// </summary>
    [Fact]
    public void Cancelar_deve_enviar_a_requisicao_para_o_recurso_de_cancelamento()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: $"VendorPayments({CodigoDoPagamentoParaCancelar})/Cancel",
            codigoStatus: 204,
            corpoDaResposta: null);

        ambiente.Servico.Cancelar(CodigoDoPagamentoParaCancelar, null);

        // The expected path is built from the same constant, so changing
        // CodigoDoPagamentoParaCancelar keeps the configured reply and this check in step.
        var logs = ambiente.MockServer.Server.LogEntries.Where(l =>
            l.RequestMessage.Path == $"/b1s/v1/VendorPayments({CodigoDoPagamentoParaCancelar})/Cancel" &&
            l.RequestMessage.Method == "POST");

        Assert.Single(logs);
    }

    /// <summary>
    /// Ties a successful cancel to the transaction mock: Crie must be called exactly once.
    /// </summary>
    [Fact]
    public void Cancelar_deve_completar_a_transacao_quando_service_layer_retorna_sucesso()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: $"VendorPayments({CodigoDoPagamentoParaCancelar})/Cancel",
            codigoStatus: 204,
            corpoDaResposta: null);

        ambiente.Servico.Cancelar(CodigoDoPagamentoParaCancelar, null);

        // Times.Once fails on zero or on repeated creation. Since Crie returns the same mock, any
        // later calls on that transaction are recorded on it too, but only Crie is checked here.
        ambiente.ControleDeTransacao.Verify(x => x.Crie(), Times.Once);
    }

    /// <summary>
    /// A 400 reply to the cancel request must make Cancelar throw.
    /// </summary>
    [Fact]
    public void Cancelar_deve_lancar_excecao_quando_service_layer_retorna_erro()
    {
        using var ambiente = CriarAmbiente();
        // The error code in the body reuses the constant 10; only the status code and the error
        // shape matter for the assertion.
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: $"VendorPayments({CodigoDoPagamentoParaCancelar})/Cancel",
            codigoStatus: 400,
            corpoDaResposta: new
            {
                error = new
                {
                    code = CodigoDoPagamentoParaCancelar,
                    message = new { value = "Pagamento já cancelado" }
                }
            });

        // As in the Incluir error test, NotNull accepts any exception type.
        var excecao = Record.Exception(() => ambiente.Servico.Cancelar(CodigoDoPagamentoParaCancelar, null));

        Assert.NotNull(excecao);
    }

    /// <summary>
    /// Passes the optional observacoes argument to the data builder. The test checks only that
    /// Incluir still succeeds and returns 777; the posted body is not inspected.
    /// </summary>
    [Fact]
    public void Incluir_deve_definir_observacoes_quando_informadas()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste",
            observacoes: "Observacao do pagamento");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// nomeParceiro is null and no parcels are passed, so the test checks only that a null partner
    /// name does not stop Incluir from returning 777.
    /// </summary>
    [Fact]
    public void Incluir_deve_usar_nome_do_fornecedor_da_parcela_quando_nome_do_parceiro_nao_informado()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // Null name with null parcels: the payable has no parcel whose supplier name could be
        // used.
        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: null);

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Enables the payment forecast date flag and expects Incluir to still post and return 777; the
    /// dates actually sent are not inspected.
    /// </summary>
    [Fact]
    public void Incluir_deve_antecipar_as_datas_quando_parametro_de_previsao_de_pagamento_esta_habilitado()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        // This Setup replaces the default Parametro from CriarAmbiente, since Moq uses the latest
        // matching setup, so the service reads LancamentoPrevisaoDataPagamento as true.
        ambiente.Parametros.Setup(x => x.Obter()).Returns(new Parametro
        {
            LancamentoPrevisaoDataPagamento = true
        });

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Same as the observacoes test but through the separate observacoesDiario argument; success is
    /// the only thing checked.
    /// </summary>
    [Fact]
    public void Incluir_deve_definir_observacoes_do_diario_quando_informadas()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste",
            observacoesDiario: "Observacao do diario");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// A Boleto parcel with valor 500, pagamento 10 and desconto 10 is accepted, while the
    /// TributoSemCodigoDeBarras parcel with pagamento 10 is rejected. Together the two tests show
    /// that the document type decides whether a nonzero pagamento is allowed.
    /// </summary>
    [Fact]
    public void Incluir_deve_definir_percentual_de_desconto_quando_parcela_tem_desconto_e_nao_e_lcm()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // Numeric literals here are ints that convert implicitly to the decimal parameters, so
        // valor 500 is the same as 500m.
        var parcela = DadosDeContaAPagarBoletoSapParaTeste.ObterParcela(
            numeroSequencialNoConjuntoDeParcelas: 1,
            referenciaDoConjuntoDeParcelas: 1,
            tipoDeDocumento: TiposDeDocumentosDaParcelaEnum.Boleto,
            valor: 500,
            pagamento: 10,
            saldo: 500,
            desconto: 10,
            acrescimo: 0,
            fornecedorDaParcela: "Fornecedor Da Parcela");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: new List<Parcela> { parcela },
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Sets all five optional dimension arguments on one parcel; the test checks that Incluir still
    /// returns 777 when they are filled.
    /// </summary>
    [Fact]
    public void Incluir_deve_preencher_as_cinco_dimensoes_quando_informadas_na_parcela()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // Each dimension gets a distinct short code, D1 to D5, so a value placed in the wrong slot
        // could be told apart if the request body were inspected.
        var parcela = DadosDeContaAPagarBoletoSapParaTeste.ObterParcela(
            numeroSequencialNoConjuntoDeParcelas: 1,
            referenciaDoConjuntoDeParcelas: 1,
            tipoDeDocumento: TiposDeDocumentosDaParcelaEnum.Boleto,
            valor: 500,
            pagamento: 0,
            saldo: 500,
            desconto: 0,
            acrescimo: 0,
            fornecedorDaParcela: "Fornecedor Da Parcela",
            dimensao1: "D1",
            dimensao2: "D2",
            dimensao3: "D3",
            dimensao4: "D4",
            dimensao5: "D5");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: new List<Parcela> { parcela },
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Passes formaDePagamento as the optional text TED to the payable builder and checks only that
    /// Incluir succeeds.
    /// </summary>
    [Fact]
    public void Incluir_deve_definir_forma_de_pagamento_do_boleto_quando_informada()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // formaDePagamento is the only optional argument set, so any effect on the outcome comes
        // from it alone.
        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste",
            formaDePagamento: "TED");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// The five tests from here each pair a different means of payment with permitirAlterarProjeto
    /// true and a project code, so each type's project branch runs at least once. Every one expects
    /// 777.
    /// </summary>
    [Fact]
    public void Incluir_deve_restringir_projeto_quando_meio_de_pagamento_e_transferencia()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // The project code PROJ-TRANSF is given by the means of payment, since the contract's
        // projeto is null.
        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoTransferencia(
            permitirAlterarProjeto: true,
            projeto: "PROJ-TRANSF");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Boleto counterpart of the transfer test, with the project code PROJ-BOLETO.
    /// </summary>
    [Fact]
    public void Incluir_deve_restringir_projeto_quando_meio_de_pagamento_e_boleto()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // This overload also takes a projeto argument; when permitirAlterarProjeto is false, as in
        // other tests, the project is left out.
        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoBoleto(
            permitirAlterarProjeto: true,
            projeto: "PROJ-BOLETO");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Pix QR code means of payment with a changeable project, PROJ-PIX.
    /// </summary>
    [Fact]
    public void Incluir_deve_incluir_pagamento_quando_meio_de_pagamento_e_pix_qrcode_com_restricao_de_projeto()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // The builder returns the Pix QR code type from the PixQrCodes namespace imported above.
        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoPixQrCode(
            permitirAlterarProjeto: true,
            projeto: "PROJ-PIX");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Means of payment for a tax with no barcode, with project PROJ-TRIB. No parcels are given, so
    /// the pagamento rule seen for TributoSemCodigoDeBarras parcels does not come into play.
    /// </summary>
    [Fact]
    public void Incluir_deve_incluir_pagamento_quando_meio_de_pagamento_e_tributo_sem_codigo_de_barras_com_restricao_de_projeto()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // The builder name is used as declared.
        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoTributoSemCodigoDeBarra(
            permitirAlterarProjeto: true,
            projeto: "PROJ-TRIB");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Payment order held at disposal, with project PROJ-DISP; the last of the means-of-payment
    /// project tests.
    /// </summary>
    [Fact]
    public void Incluir_deve_incluir_pagamento_quando_meio_de_pagamento_e_ordem_de_pagamento_a_disposicao_com_restricao_de_projeto()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // Builds the means of payment from the OrdensDePagamentoADisposicao namespace.
        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoOrdemDePagamentoADisposicao(
            permitirAlterarProjeto: true,
            projeto: "PROJ-DISP");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// A means of payment whose TipoDePagamento matches none of the types the service handles must
    /// make Incluir throw with a message containing the text checked below.
    /// </summary>
    [Fact]
    public void Incluir_deve_lancar_excecao_quando_tipo_de_pagamento_nao_e_implementado()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoBoleto(
            permitirAlterarProjeto: false);
        // Starts from a valid boleto means of payment and overwrites only its type with an integer
        // cast to the enum, so the type alone can cause the failure.
        meioDePagamento.TipoDePagamento = (TiposDeMeioPagamento)99;

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: null,
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        // No boleto key setup is needed, since the type check is expected to fail before a key is
        // read.
        var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

        // If nothing is thrown, excecao is null and reading Message raises NullReferenceException,
        // so the test fails either way. Assert.Contains only needs the text to appear as a
        // substring of the message.
        Assert.Contains("Tipo de Pagamento não implementado", excecao.Message);
    }

    /// <summary>
    /// The contract asks for the project to be assigned to the payment document, the boleto means
    /// of payment supplies PROJ-BOLETO, and the parcel carries PROJ-DA-PARCELA. The test's name
    /// states that the parcel's project replaces the one already set, though the assertion checks
    /// only the returned key.
    /// </summary>
    [Fact]
    public void Incluir_deve_sobrescrever_projeto_com_o_da_parcela_quando_contrato_atribui_projeto_e_ja_existe_projectcode()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");
        // Set after the builder call because ObterContrato has no argument for this flag; it is
        // what turns on project assignment from the parcel.
        contrato.AtribuirProjetoDocumentoPagamento = true;

        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoBoleto(
            permitirAlterarProjeto: true,
            projeto: "PROJ-BOLETO");

        // The parcel's projeto argument is the value that competes with PROJ-BOLETO from the means
        // of payment.
        var parcela = DadosDeContaAPagarBoletoSapParaTeste.ObterParcela(
            numeroSequencialNoConjuntoDeParcelas: 1,
            referenciaDoConjuntoDeParcelas: 1,
            tipoDeDocumento: TiposDeDocumentosDaParcelaEnum.Boleto,
            valor: 500,
            pagamento: 0,
            saldo: 500,
            desconto: 0,
            acrescimo: 0,
            fornecedorDaParcela: "Fornecedor Da Parcela",
            projeto: "PROJ-DA-PARCELA");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: new List<Parcela> { parcela },
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Same contract flag, but the means of payment has permitirAlterarProjeto false and no
    /// project, so the parcel's PROJ-DA-PARCELA is the only project present when the service
    /// assigns one.
    /// </summary>
    [Fact]
    public void Incluir_deve_definir_projeto_da_parcela_quando_contrato_atribui_projeto_sem_projectcode_previo()
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");
        contrato.AtribuirProjetoDocumentoPagamento = true;

        // No project argument is passed, so nothing is set before the parcel's project is
        // considered.
        var meioDePagamento = DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoBoleto(
            permitirAlterarProjeto: false);

        var parcela = DadosDeContaAPagarBoletoSapParaTeste.ObterParcela(
            numeroSequencialNoConjuntoDeParcelas: 1,
            referenciaDoConjuntoDeParcelas: 1,
            tipoDeDocumento: TiposDeDocumentosDaParcelaEnum.Boleto,
            valor: 500,
            pagamento: 0,
            saldo: 500,
            desconto: 0,
            acrescimo: 0,
            fornecedorDaParcela: "Fornecedor Da Parcela",
            projeto: "PROJ-DA-PARCELA");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: meioDePagamento,
            parcelas: new List<Parcela> { parcela },
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Runs once for each of the three InlineData values, covering the parcel document types not
    /// used in the other tests. Each run builds its own Ambiente and expects 777.
    /// </summary>
    [Theory]
    [InlineData(TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada)]
    [InlineData(TiposDeDocumentosDaParcelaEnum.PrestacaoDeContas)]
    [InlineData(TiposDeDocumentosDaParcelaEnum.NaoIdenticado)]
    public void Incluir_deve_incluir_pagamento_para_outros_tipos_de_documento_da_parcela(TiposDeDocumentosDaParcelaEnum tipoDeDocumento)
    {
        using var ambiente = CriarAmbiente();
        ambiente.MockServer.ConfigurarResposta(
            metodo: "POST",
            caminho: "VendorPayments",
            codigoStatus: 201,
            corpoDaResposta: new { DocEntry = ChaveDoDocumentoNoSap });

        ambiente.Boletos.Setup(x => x.ObterChaveBoleto(It.IsAny<int>())).Returns(ChaveDoBoletoRetornada);

        var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
            numeroBanco: "001",
            numeroAgenciaComDigito: "12345-6",
            pais: "BR",
            projeto: null,
            numeroContaCorrenteCobrancaComDigito: "0001-0");

        // Only tipoDeDocumento varies between runs; pagamento 0 with saldo equal to valor keeps
        // every other rule seen above from firing.
        var parcela = DadosDeContaAPagarBoletoSapParaTeste.ObterParcela(
            numeroSequencialNoConjuntoDeParcelas: 1,
            referenciaDoConjuntoDeParcelas: 1,
            tipoDeDocumento: tipoDeDocumento,
            valor: 500,
            pagamento: 0,
            saldo: 500,
            desconto: 0,
            acrescimo: 0,
            fornecedorDaParcela: "Fornecedor Da Parcela");

        var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(
            meioDePagamento: null,
            parcelas: new List<Parcela> { parcela },
            codigoFornecedor: "F0001",
            nomeParceiro: "Fornecedor Teste");

        var resultado = ambiente.Servico.Incluir(contaAPagar, contrato);

        Assert.Equal(ChaveDoBoletoRetornada, resultado);
    }

    /// <summary>
    /// Holds what a test needs after setup: the server, to configure replies and read its log; the
    /// mocks, for Setup and Verify; and the service under test. Disposing it releases the server.
    /// </summary>
    private sealed class Ambiente : IDisposable
    {
        /// <summary>
        /// required makes the object initializer in CriarAmbiente set this property, so an Ambiente
        /// cannot be created without its server.
        /// </summary>
        public required ServiceLayerMockServer MockServer { get; set; }
        /// <summary>
        /// Kept so a test can replace the Parametro the service reads, as the forecast date test
        /// does.
        /// </summary>
        public required Mock<ITodosOsParametros> Parametros { get; set; }
        /// <summary>
        /// Kept so each test can decide what ObterChaveBoleto returns; without a setup it returns
        /// 0.
        /// </summary>
        public required Mock<ITodosOsBoletos> Boletos { get; set; }
        /// <summary>
        /// Kept so the cancel test can verify how many times Crie was called.
        /// </summary>
        public required Mock<IControleDeTransacao> ControleDeTransacao { get; set; }
        /// <summary>
        /// The same instance built in CriarAmbiente, already wired to the mocks above.
        /// </summary>
        public required TodasAsContasAPagarSl Servico { get; set; }

        /// <summary>
        /// Only the server holds resources to release; the Moq mocks and the service need no
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            // The null-conditional call means disposal does nothing if no server is present.
            MockServer?.Dispose();
        }
    }
}
