/*
 * Checks GerarBoletoAgrupado on a contract with a fixed 2% discount. Two instalments of document
 * 101, worth 100 and 50, become one slip whose ValorDocumento is the gross 150 and whose
 * DescontoFinanceiro of 3 is kept separate. The constructor builds the service with a mock per
 * parameter and sets up the company, contract, both instalments, the document and the partner. The
 * test only calls the service and reads the tuple it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.BoletosCobranca;

/// <summary>
/// The grouped slip of an invoice's instalments under a contract with a fixed discount: the slip's
/// value is the instalments' gross sum and the discount is carried apart, as on a single slip.
/// </summary>
public class TestesDoBoletoAgrupadoComDesconto
{
    private readonly Dictionary<Type, Mock> _mocks = new();
    private readonly ServicoDeBoletoDeCobranca _servico;
    private readonly EmpresaLocal _empresa = new() { Codigo = 1, CodigoDaFilial = 1, BancoDeDados = "SBO_TESTE", NomeDaEmpresa = "Tortaria" };
    /// <summary>
    /// The discount flag, the fixed-percentage mode and DescontoBoletoPercentual 2 set up the
    /// discount the test expects.
    /// </summary>
    private readonly ContratoBancario _contrato = new()
    {
        Codigo = 1, EmpresaId = 1, FormaDePagamento = "BOLETO", Descricao = "Cobrança", LayoutDeRemessa = "237_CNAB400",
        DescontoAtivadoParaBoleto = true, ModalidadeDeDescontoEnum = ModalidadeDeDescontoEnum.PercentualFixo, DescontoBoletoPercentual = 2m
    };

    public TestesDoBoletoAgrupadoComDesconto()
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

        var vencimento = DateTime.Today.AddDays(30);
        Mock<IServicoDeEmpresaLocal>().Setup(x => x.ObterPor(It.IsAny<FiltroEmpresaLocal>())).Returns(new List<EmpresaLocal> { _empresa });
        Mock<IServicoDeContratoBancario>().Setup(x => x.ObterPor(It.IsAny<FiltroContratoBancario>())).Returns(new List<ContratoBancario> { _contrato });
        Mock<IServicoDeContratoBancario>().Setup(x => x.ObterPorFormaDePagamentoOuExcessao(It.IsAny<EmpresaLocal>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<List<ContratoBancario>>()))
            .Returns(_contrato);
        // The two instalments add up to 150, the ValorTotal of the request below, and carry the
        // same payment method and due date as the request.
        Mock<ITodasAsParcelasDosDocumentosDoSap>().Setup(x => x.ObterTodasPor(It.IsAny<EmpresaLocal>(), It.IsAny<IEnumerable<IdDoDocumento>>()))
            .Returns(new List<ParcelaDoDocumentoDoSap>
            {
                new() { DocEntry = 101, ObjType = 13, InstlmntID = 1, DueDate = vencimento, InsTotal = 100m, FormaDePagamento = "BOLETO" },
                new() { DocEntry = 101, ObjType = 13, InstlmntID = 2, DueDate = vencimento, InsTotal = 50m, FormaDePagamento = "BOLETO" }
            });
        Mock<ITodosOsDocumentosDoSap>().Setup(x => x.ObterPor(It.IsAny<EmpresaLocal>(), It.IsAny<IdDoDocumento[]>()))
            .Returns(new List<DocumentoDoSap> { new() { DocumentoId = 101, DocumentoTipo = 13, ParceiroCodigo = "C0001", NrParcelas = 2 } });
        Mock<IDetalhesDaEmpresa>().Setup(x => x.Obter(It.IsAny<string>())).Returns(new DetalheDaEmpresa { MoedaCorrente = "R$" });
        Mock<ITodosOsParceiros>().Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), It.IsAny<string>()))
            .Returns(new List<Parceiro> { new() { Codigo = "C0001", AutorizacaoDeCobracaEnum = SimNaoEnum.Sim } });
    }

    private Mock<T> Mock<T>() where T : class => (Mock<T>)_mocks[typeof(T)];

    [Fact]
    public void Boleto_agrupado_vale_a_soma_bruta_das_parcelas_e_leva_o_desconto_a_parte()
    {
        // One request covers the whole document, with no ParcelaId set, so both instalments go
        // into a single slip.
        var (boletos, excecoes) = _servico.GerarBoletoAgrupado(new List<DocumentoOuParcela>
        {
            new() { DocumentoId = 101, TipoDeDocumento = 13, FilialId = 1, ParceiroCodigo = "C0001", ParceiroNome = "Padaria", FormaDePagamento = "BOLETO", ValorTotal = 150m }
        }, _empresa, agrupado: true, geradoPeloServico: true);

        var boleto = Assert.Single(boletos);
        // The exception messages become the failure text, so a refused group shows why it was
        // refused.
        Assert.True(excecoes.Count == 0, string.Join("\n", excecoes.Select(e => e.MensagemErro)));
        // 2% of the gross 150 is 3: 150 × 0.02 = 3.
        Assert.Equal(3m, boleto.DescontoFinanceiro);
        // The value stays at 150, not 147, so the discount is carried apart and not subtracted.
        Assert.Equal(150m, boleto.ValorDocumento);
    }
}
