/*
 * Runs ServicoDeBoletoDeCobranca.GerarBoleto for one instalment of document 101. The constructor
 * gives the service a mock per parameter and sets up the shared chain of company, contract, SAP
 * instalment and document, partner, fiscal data and address. Each test then supplies the bank
 * account or alters the document. Messages the service logs go into _log and become the failure
 * text of the verifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;

/// <summary>
/// The service's slip generation (GerarBoleto, as the generation job calls it) for one invoice
/// instalment: the slip meets its SAP document by the document's object type, and its document for
/// the bank is built, calculated by the bank account and saved.
/// </summary>
public class TestesDaGeracaoDeBoleto
{
    private readonly Dictionary<Type, Mock> _mocks = new();
    private readonly ServicoDeBoletoDeCobranca _servico;
    /// <summary>
    /// Filled through LogDeErroServico; joined into the failure message so a refused slip explains
    /// itself.
    /// </summary>
    private readonly List<string> _log = new();
    private readonly EmpresaLocal _empresa = new() { Codigo = 1, CodigoDaFilial = 1, BancoDeDados = "SBO_TESTE", NomeDaEmpresa = "Tortaria" };
    /// <summary>
    /// xUnit creates a new instance of this class for each test, so edits to _contrato or
    /// _documento do not carry into other tests.
    /// </summary>
    private readonly ContratoBancario _contrato = new() { Codigo = 1, EmpresaId = 1, FormaDePagamento = "BOLETO", Descricao = "Cobrança", LayoutDeRemessa = "237_CNAB400" };
    /// <summary>
    /// Id 101 and type 13 must match the instalment set up below and the request in Gerar; partner
    /// C0001 matches the requested partner.
    /// </summary>
    private readonly DocumentoDoSap _documento = new() { DocumentoId = 101, DocumentoTipo = 13, ParceiroCodigo = "C0001", NrParcelas = 1 };

    public TestesDaGeracaoDeBoleto()
    {
        var construtor = typeof(ServicoDeBoletoDeCobranca).GetConstructors().Single();
        var argumentos = construtor.GetParameters().Select(p =>
        {
            var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(p.ParameterType))!;
            mock.DefaultValueProvider = new ListasVazias();
            _mocks[p.ParameterType] = mock;
            return mock.Object;
        }).ToArray();
        _servico = (ServicoDeBoletoDeCobranca)construtor.Invoke(argumentos);
        _servico.LogDeErroServico = (mensagem, _) => _log.Add(mensagem);

        Mock<IServicoDeEmpresaLocal>().Setup(x => x.ObterPor(It.IsAny<FiltroEmpresaLocal>())).Returns(new List<EmpresaLocal> { _empresa });
        Mock<IServicoDeContratoBancario>().Setup(x => x.ObterPor(It.IsAny<FiltroContratoBancario>())).Returns(new List<ContratoBancario> { _contrato });
        // Whatever payment method is asked for, the contract returned is _contrato.
        Mock<IServicoDeContratoBancario>().Setup(x => x.ObterPorFormaDePagamentoOuExcessao(It.IsAny<EmpresaLocal>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<List<ContratoBancario>>()))
            .Returns(_contrato);
        // A single instalment 1 of document 101, due in 30 days for 750; its ObjType 13 is what
        // pairs it with the document's type.
        Mock<ITodasAsParcelasDosDocumentosDoSap>().Setup(x => x.ObterTodasPor(It.IsAny<EmpresaLocal>(), It.IsAny<IEnumerable<IdDoDocumento>>()))
            .Returns(new List<ParcelaDoDocumentoDoSap> { new() { DocEntry = 101, ObjType = 13, InstlmntID = 1, DueDate = DateTime.Today.AddDays(30), InsTotal = 750m } });
        Mock<ITodosOsDocumentosDoSap>().Setup(x => x.ObterPor(It.IsAny<EmpresaLocal>(), It.IsAny<IdDoDocumento[]>())).Returns(new List<DocumentoDoSap> { _documento });
        Mock<IDetalhesDaEmpresa>().Setup(x => x.Obter(It.IsAny<string>())).Returns(new DetalheDaEmpresa { MoedaCorrente = "R$" });
        // The lambda runs at call time and returns the same transaction mock, so commits and
        // rollbacks do nothing.
        Mock<IControleDeTransacao>().Setup(x => x.Crie()).Returns(() => Mock<IControleDeTransacao>().Object);
        Mock<IServicoDeConfiguracoesGerais>().Setup(x => x.Obter()).Returns(new ConfiguracaoGeral());
        // CodigoDoEnderecoPadraoDePagamento "COBRANCA" matches the CodigoDoEndereco of the address
        // set up below.
        Mock<ITodosOsParceiros>().Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<string>())).Returns(new List<Parceiro> { new() { Codigo = "C0001", CodigoDoEnderecoPadraoDePagamento = "COBRANCA" } });
        Mock<ITodosOsDadosFiscaisDoParceiro>().Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<TipoDeEnderecoEnum>(), It.IsAny<string>()))
            .Returns(new List<DadosFiscaisDoParceiro> { new() { CodigoDoParceiro = "C0001", CodigoDoTipoDeEndereco = "S", Cnpj = "12345678000195" } });
        Mock<ITodosOsEnderecosDoParceiro>().Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<TipoDeEnderecoEnum>(), It.IsAny<string>()))
            .Returns(new List<EnderecoDoParceiro> { new() { CodigoDoParceiro = "C0001", CodigoDoTipoDeEndereco = "B", CodigoDoEndereco = "COBRANCA" } });
    }

    private Mock<T> Mock<T>() where T : class => (Mock<T>)_mocks[typeof(T)];

    /// <summary>
    /// Requests the slip of document 101 on the service path, with the company, partner and payment
    /// method the setups answer for.
    /// </summary>
    private void Gerar() => _servico.GerarBoleto(new List<DocumentoOuParcela>
    {
        new() { DocumentoId = 101, TipoDeDocumento = 13, FilialId = 1, ParceiroCodigo = "C0001", ParceiroNome = "Padaria", FormaDePagamento = "BOLETO", SerialDaNota = "7001" }
    }, _empresa, chamadoPeloServico: true);

    [Fact]
    public void Boleto_da_nota_encontra_o_documento_pelo_tipo_de_objeto_e_e_calculado_pelo_banco_e_gravado()
    {
        // Only the account's identification properties are set, and CalcularBoleto does nothing,
        // so this test checks calls rather than computed values.
        var contaCorrente = new Mock<IContaCorrenteCobranca>();
        contaCorrente.SetupGet(x => x.Banco).Returns("237");
        contaCorrente.SetupGet(x => x.ContaCedente).Returns(new IdentificacaoDaContaCorrente { CodigoDoBanco = "237", NumeroDaAgencia = "0912", NumeroDaConta = "12345-6" });
        contaCorrente.SetupGet(x => x.Carteira).Returns(new Carteira { Codigo = "09" });
        contaCorrente.SetupGet(x => x.UltimoNossoNumero).Returns("00000000002");
        Mock<IServicoDeContaCorrente>().Setup(x => x.ObterContaCorrente(It.IsAny<ContratoBancario>(), It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<ContratoBancarioLicenca>(), It.IsAny<bool>()))
            .Returns(contaCorrente.Object);

        Gerar();

        // The account must be asked once to calculate a list of exactly one bank document.
        contaCorrente.Verify(x => x.CalcularBoleto(It.Is<List<DocumentoCobranca>>(l => l.Count == 1)), Times.Once, string.Join("\n", _log));
        // The stored slip carries document 101, instalment 1 and contract 1, which shows that the
        // instalment and the document were paired.
        Mock<ITodosOsBoletosDeCobranca>().Verify(x => x.Incluir(It.Is<BoletoDeCobranca>(b => b.DocumentoId == 101 && b.ParcelaId == 1 && b.ContratoId == 1)), Times.Once);
    }

    [Fact]
    public void Boleto_e_gerado_pela_conta_do_contrato_sem_as_imagens_do_banco()
    {
        // Gives the contract its own bank, agency, account, next nosso número and modality 1; the
        // licence below repeats bank 237 with carteira 09.
        _contrato.BancoNumero = "237";
        _contrato.Agencia = "1234";
        _contrato.Conta = "54321-0";
        _contrato.ProximoNossoNumero = "00000001";
        _contrato.ModalidadeId = 1;
        _contrato.EmpresaLocal = _empresa;
        _contrato.Licencas = new List<ContratoBancarioLicenca> { new() { ModalidadeId = 1, OrigemBanco = true, BancoCodigo = "237", CarteiraCodigo = "09", LayoutRemessa = "237_CNAB400" } };
        var imagens = new Mock<ITodasAsImagensCobranca>();
        // Points at a new temporary folder that is never created, so the account finds no bank
        // images.
        imagens.Setup(x => x.ObterCaminhoDasImagens()).Returns(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sem-imagens-" + Guid.NewGuid()));
        var filial = new Mock<IServicoDeFilial>();
        filial.Setup(x => x.ObterEntidadeFilial(1, null, false)).Returns(new EntidadeBancaria { Nome = "Tortaria", CnpjCpf = "12345678000195" });
        var contas = new ServicoDeContaCorrente(imagens.Object, filial.Object);
        // Routes the account lookup to the real ServicoDeContaCorrente with the same seven
        // arguments, so the slip is actually calculated.
        Mock<IServicoDeContaCorrente>().Setup(x => x.ObterContaCorrente(It.IsAny<ContratoBancario>(), It.IsAny<int>(), It.IsAny<bool>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<ContratoBancarioLicenca>(), It.IsAny<bool>()))
            .Returns((ContratoBancario c, int m, bool r, string a, bool g, ContratoBancarioLicenca l, bool p) => contas.ObterContaCorrente(c, m, r, a, g, l, p));

        Gerar();

        // A non-empty digitable line on the stored slip shows that the real account calculated it.
        Mock<ITodosOsBoletosDeCobranca>().Verify(x => x.Incluir(It.Is<BoletoDeCobranca>(b => b.DocumentoId == 101 && !string.IsNullOrEmpty(b.LinhaDigitavel))), Times.Once, string.Join("\n", _log));
    }

    [Fact]
    public void Boleto_de_parceiro_diferente_do_documento_e_recusado_nomeando_o_parceiro_do_documento()
    {
        // The document now belongs to C0009, while the request still names C0001.
        _documento.ParceiroCodigo = "C0009";
        _documento.ParceiroNome = "Outro";

        Gerar();

        // The logged refusal must name the document's partner and DocEntry, not the requested
        // partner.
        Assert.Contains(_log, m => m.Contains("diferente do parceiro do documento [C0009 - Outro] de DocEntry [101]"));
    }
}
