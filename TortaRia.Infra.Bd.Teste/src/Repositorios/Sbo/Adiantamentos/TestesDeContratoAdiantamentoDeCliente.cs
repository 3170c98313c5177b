/*
 * Runs the same customer down payment through the DI API repository and through the Service Layer
 * repository, and checks that both report the same DocEntry. Each path is wired to fakes that hand
 * back 777 as the new key. The DI API path gets it from a mocked ICompany, and the Service Layer
 * path from a local mock HTTP server's POST reply.
 */
using System;
using B1SLayer;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Adiantamentos;

/// <summary>
/// Esses testes validam que ambas as implementacoes (DI API e Service Layer)
/// retornam o mesmo resultado para o mesmo input.
/// </summary>
public class TestesDeContratoAdiantamentoDeCliente
{
    private const string RecursoDeAdiantamento = "DownPayments";
    private const int DocEntryDoAdiantamentoCriado = 777;
    private const string BancoDaEmpresa = "TESTDB";
    private const string Usuario = "manager";
    private const string Senha = "sap@123";
    private const string MetodoPost = "POST";
    private const int CodigoDeSucesso = 200;

    [Fact]
    public void Ambas_as_implementacoes_devem_retornar_o_mesmo_docentry_para_o_mesmo_adiantamento()
    {
        var adiantamentoCliente = DadosDeAdiantamentoClienteParaTeste.ObterAdiantamentoClienteParaTeste();

        // The same instance feeds both paths, so any change the first call makes to it is what the
        // second call sees.
        var docEntryViaDiApi = IncluirViaDiApi(adiantamentoCliente);
        var docEntryViaServiceLayer = IncluirViaServiceLayer(adiantamentoCliente);

        Assert.Equal(DocEntryDoAdiantamentoCriado, docEntryViaDiApi);
        Assert.Equal(DocEntryDoAdiantamentoCriado, docEntryViaServiceLayer);
        Assert.Equal(docEntryViaDiApi, docEntryViaServiceLayer);
    }

    private int IncluirViaDiApi(AdiantamentoCliente adiantamentoCliente)
    {
        var company = new Mock<ICompany>();
        // DefaultValue.Mock makes unset properties of the document and payment return further
        // mocks instead of null, so the repository can reach nested objects without extra setups.
        var adiantamento = new Mock<Documents> { DefaultValue = DefaultValue.Mock };
        var pagamento = new Mock<Payments> { DefaultValue = DefaultValue.Mock };
        var controleDeTransacao = new Mock<IControleDeTransacao>();

        company.Setup(x => x.GetBusinessObject(BoObjectTypes.oDownPayments)).Returns(adiantamento.Object);
        company.Setup(x => x.GetBusinessObject(BoObjectTypes.oIncomingPayments)).Returns(pagamento.Object);
        // The DI API exposes the new key as a string, here "777", while the test expects Incluir
        // to return the int 777.
        company.Setup(x => x.GetNewObjectKey()).Returns(DocEntryDoAdiantamentoCriado.ToString());
        // Any connected company and user yield the mocked ICompany, so the result does not depend
        // on the fixture objects built below.
        controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(company.Object);

        var todosOsAdiantamentoDeCliente = new TodosOsAdiantamentoDeCliente(
            controleDeTransacao.Object,
            new EmpresaDoSapConectadaParaTeste(ambienteCloud: false, isHana: false) { CompanyDb = BancoDaEmpresa },
            new UsuarioConectadoParaTeste { UserName = Usuario, Password = Senha });

        return todosOsAdiantamentoDeCliente.Incluir(adiantamentoCliente, empresaLocal: null);
    }

    private int IncluirViaServiceLayer(AdiantamentoCliente adiantamentoCliente)
    {
        var serviceLayerApi = new Mock<IServiceLayerApi>();
        var todosOsContasAReceberDoSap = new Mock<ITodosOsContasAReceberDoSap>();

        // The using declaration keeps the mock server alive until the method returns, which is
        // after Incluir has finished.
        using var mockServer = new ServiceLayerMockServer();
        mockServer.ConfigurarResposta(MetodoPost, RecursoDeAdiantamento, CodigoDeSucesso,
            new { DocEntry = DocEntryDoAdiantamentoCriado });

        serviceLayerApi
            .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(new SLConnection(mockServer.ServiceLayerRoot, BancoDaEmpresa, Usuario, Senha));

        var todosOsAdiantamentoDeClienteSl = new TodosOsAdiantamentoDeClienteSl(
            serviceLayerApi.Object,
            todosOsContasAReceberDoSap.Object);

        return todosOsAdiantamentoDeClienteSl.Incluir(adiantamentoCliente, empresaLocal: null);
    }
}
