/*
 * Tests the online consult of charges against a simulated bank reply, building the real
 * ServicoDeBoletoDeCobranca with a mock for each constructor parameter. A charge that was only
 * generated is reported as not available for the consult and never reaches an account lookup. A
 * confirmed charge whose simulated reply carries BaixaEmCartorio gets that status and is saved
 * once. Each test sets up only the mocks its path reads, fetching them by type through Mock<T>().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;

/// <summary>
/// The consult of charges with a simulated bank reply: a charge whose status the consult does not
/// take (only generated, never sent) is reported as unavailable and not consulted at the bank, and
/// a confirmed charge the bank reports as settled at the notary is saved with that status.
/// </summary>
public class TestesDaConsultaOnlineComRetornoSimulado
{
    /// <summary>
    /// Holds the exact mock passed for each constructor parameter, keyed by parameter type; if two
    /// parameters shared a type, the later mock would replace the earlier entry here.
    /// </summary>
    private readonly Dictionary<Type, Mock> _mocks = new();
    private readonly ServicoDeBoletoDeCobranca _servico;

    public TestesDaConsultaOnlineComRetornoSimulado()
    {
        // Single() makes the setup throw unless the service has exactly one public constructor.
        var construtor = typeof(ServicoDeBoletoDeCobranca).GetConstructors().Single();
        _servico = (ServicoDeBoletoDeCobranca)construtor.Invoke(construtor.GetParameters().Select(p =>
        {
            // Builds a Mock<T> by reflection for each parameter type, so the test follows changes
            // to the constructor's parameter list without edits.
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            // Members left without a setup return whatever ListasVazias provides.
            mock.DefaultValueProvider = new ListasVazias();
            _mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray());
        // Contract 1, registered through the online API and with one licence, is returned for any
        // query; the charges below use ContratoId = 1 to reach it.
        Mock<IServicoDeContratoBancario>().Setup(x => x.ObterPor(It.IsAny<List<int>>(), It.IsAny<bool>(), It.IsAny<bool>()))
            .Returns(new List<ContratoBancario> { new() { Codigo = 1, EmpresaId = 1, Descricao = "Cobrança", LayoutDeRemessa = "237_CNAB400", RegistrarBoletoOnlineApi = true, Licencas = new() { new() } } });
    }

    /// <summary>
    /// Throws if T is not one of the constructor's parameter types.
    /// </summary>
    private Mock<T> Mock<T>() where T : class => (Mock<T>)_mocks[typeof(T)];

    [Fact]
    public void Cobranca_apenas_gerada_e_recusada_sem_consulta_ao_banco()
    {
        // Generated but never sent, so the consult should refuse this charge.
        var gerada = new BoletoDeCobranca { Codigo = 7, EmpresaId = 1, ContratoId = 1, StatusEnum = StatusDeBoletoEnum.Gerado };
        Mock<ITodosOsBoletosDeCobranca>().Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<BoletoDeCobranca> { gerada });

        // The reply service is a fresh mock that is not in the dictionary, so nothing in this test
        // checks it.
        var excecoes = _servico.ConsultarCobrancaOnlineComRetornoSimulado(new Mock<IServicoDeRetornoDeCobranca>().Object, new List<BoletoDeCobranca> { gerada }, new List<string> { "{}" });

        Assert.Contains("Status não disponivel para a consulta online", Assert.Single(excecoes).MensagemErro);
        // No account lookup means the charge never went to the bank.
        Mock<IServicoDeContaCorrente>().Verify(x => x.ObterContaCorrente(It.IsAny<ContratoBancario>(), It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<ContratoBancarioLicenca>(), It.IsAny<bool>()), Times.Never);
    }

    [Fact]
    public void Cobranca_baixada_em_cartorio_pelo_banco_e_gravada_como_baixa_em_cartorio()
    {
        // NumeroDeControle and ParceiroCodigo tie this charge to partner C0001, which is set up
        // below.
        var confirmada = new BoletoDeCobranca { Codigo = 8, EmpresaId = 1, ContratoId = 1, NumeroDeControle = "8", ParceiroCodigo = "C0001", StatusEnum = StatusDeBoletoEnum.Confirmado };
        Mock<ITodosOsBoletosDeCobranca>().Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<BoletoDeCobranca> { confirmada });
        var contaCorrente = new Mock<IContaCorrenteCobranca>();
        contaCorrente.SetupGet(x => x.Banco).Returns("237");
        contaCorrente.SetupGet(x => x.ContaCedente).Returns(new IdentificacaoDaContaCorrente());
        contaCorrente.SetupGet(x => x.Carteira).Returns(new Carteira());
        Mock<IServicoDeContaCorrente>().Setup(x => x.ObterContaCorrente(It.IsAny<ContratoBancario>(), It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<ContratoBancarioLicenca>(), It.IsAny<bool>()))
            .Returns(contaCorrente.Object);
        Mock<IServicoDeEmpresaLocal>().Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<EmpresaLocal> { new() { Codigo = 1, CodigoDaFilial = 1, BancoDeDados = "SBO_TESTE" } });
        Mock<IDetalhesDaEmpresa>().Setup(x => x.Obter(It.IsAny<string>())).Returns(new DetalheDaEmpresa());
        // Crie hands back the same mock, so every transaction the service opens goes to one
        // object.
        Mock<IControleDeTransacao>().Setup(x => x.Crie()).Returns(() => Mock<IControleDeTransacao>().Object);
        Mock<IServicoDeConfiguracoesGerais>().Setup(x => x.Obter()).Returns(new ConfiguracaoGeral());
        Mock<ITodosOsParceiros>().Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<string>())).Returns(new List<Parceiro> { new() { Codigo = "C0001", CodigoDoEnderecoPadraoDePagamento = "COBRANCA" } });
        Mock<ITodosOsDadosFiscaisDoParceiro>().Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<TipoDeEnderecoEnum>(), It.IsAny<string>()))
            .Returns(new List<DadosFiscaisDoParceiro> { new() { CodigoDoParceiro = "C0001", CodigoDoTipoDeEndereco = "S", Cnpj = "12345678000195" } });
        Mock<ITodosOsEnderecosDoParceiro>().Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<TipoDeEnderecoEnum>(), It.IsAny<string>()))
            .Returns(new List<EnderecoDoParceiro> { new() { CodigoDoParceiro = "C0001", CodigoDoTipoDeEndereco = "B", CodigoDoEndereco = "COBRANCA" } });
        Mock<IServicoApiDeRegistroDeBoletoOnline>().Setup(x => x.ObterPor(It.IsAny<string>())).Returns(new Mock<IRegistroOnlineCobrancaApi>().Object);
        Mock<IRegistroOnlineCobranca>().SetupGet(x => x.DocumentosDeCobranca).Returns(new List<DocumentoCobranca>());
        // This callback plays the bank: it marks the single document sent as settled at the notary
        // and gives it an occurrence.
        Mock<IRegistroOnlineCobranca>().Setup(x => x.ProcessarNoWebService(It.IsAny<List<IDocumento>>(), It.IsAny<EnumTipoProcessoWebService>()))
            .Callback((List<IDocumento> documentos, EnumTipoProcessoWebService _) =>
            {
                var documento = (DocumentoCobranca)documentos.Single();
                documento.StatusRegistro = StatusDeBoletoEnum.BaixaEmCartorio;
                documento.OcorrenciaCobranca = new OcorrenciaCobranca();
            });

        // There are no simulated replies, so the status can come only from the
        // ProcessarNoWebService callback.
        var excecoes = _servico.ConsultarCobrancaOnlineComRetornoSimulado(new Mock<IServicoDeRetornoDeCobranca>().Object, new List<BoletoDeCobranca> { confirmada }, new List<string>());

        Assert.Empty(excecoes);
        // The document's status is copied back onto the charge itself.
        Assert.Equal(StatusDeBoletoEnum.BaixaEmCartorio, confirmada.StatusEnum);
        // The updated charge is saved in one Atualizar call, with a list holding only that charge.
        Mock<ITodosOsBoletosDeCobranca>().Verify(x => x.Atualizar(It.Is<List<BoletoDeCobranca>>(l => l.Single() == confirmada)), Times.Once);
    }
}
