using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using FluentValidation;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.Administracoes;

/// <summary>
/// The payments of a company that keeps them in the add-on's own table (no SAP slips), as the
/// payment return job settles them.
/// </summary>
public class TestesDoServicoDePagamento
{
    private readonly Mock<ITodosOsPagamento> _pagamentos = new();
    private readonly Mock<ITodosOsContaPagarDoSap> _contasAPagarDoSap = new();
    private readonly Mock<ITodosOsLancamentoPagamento> _lancamentos = new();
    private readonly ServicoDePagamento _servico;

    public TestesDoServicoDePagamento()
    {
        var parametros = new Mock<ITodosOsParametros>();
        parametros.Setup(x => x.Obter()).Returns(new Parametro { NaoUtilizarFuncionalidadeBoletosSap = true });
        var contasDaEmpresa = new Mock<ITodasAsContasBancariasDaEmpresa>();
        contasDaEmpresa.Setup(x => x.ObterTodasPor(It.IsAny<List<string>>())).Returns(new List<ContaBancariaDaEmpresa>
            { new() { CodigoDoPais = "BR", CodigoDoBanco = "341", NumeroDaAgencia = "1234", NumeroDaConta = "98765", ContaContabil = "1.01.01.02" } });
        _servico = ServicoComMocks.Criar<ServicoDePagamento>(parametros.Object, contasDaEmpresa.Object, _pagamentos.Object, _contasAPagarDoSap.Object,
            _lancamentos.Object);
    }

    /// <summary>
    /// Settling a slip posts its vendor payment; the add-on's row that links the posting to the
    /// return names the new payable, and the slip takes its key, which the callers hand on to the
    /// payment and the return's occurrence.
    /// </summary>
    [Fact]
    public void ProcessarBoletoPagamentoLigaOLancamentoEOBoletoAoContasAPagarIncluido()
    {
        _contasAPagarDoSap.Setup(x => x.Incluir(It.IsAny<ContaPagar>(), null)).Callback((ContaPagar c, EmpresaLocal _) => c.NumeroInterno = 77);
        var lancamentos = new List<LancamentoPagamento>();
        _lancamentos.Setup(x => x.IncluirListaDeLancamento(It.IsAny<LancamentoPagamento>())).Callback((LancamentoPagamento l) => lancamentos.Add(l));
        var contrato = new ContratoBancarioDePagamento { Codigo = 1, PaisDoBanco = "BR", CodigoDoBanco = "341", Agencia = "1234", ContaCorrente = "98765" };
        var boleto = new Boleto
        {
            BoeKey = 1001, BoeNum = 1001, Contrato = contrato, CardCode = "F0001",
            Parcelas = new List<Parcela> { new() { NumeroInterno = 501, NumeroDaParcela = 1, CodigoDaFilial = 1, CodigoFornecedor = "F0001", TotalDoPagamento = 1500m } }
        };

        _servico.ProcessarBoletoPagamento(contrato, boleto, new DateTime(2026, 12, 14), StatusDasTransacaosDeBaixa.Gerado,
            StatusDasTransacaosDeBaixa.Pago, null, "7");

        var lancamento = Assert.Single(lancamentos);
        Assert.Equal((7, 1001, 77), (lancamento.CodigoRetorno, lancamento.NumeroPagamento, lancamento.CodigoContasPagar));
        Assert.Equal(77, boleto.ContaPagarId);
    }

    /// <summary>
    /// A key that no payment holds (a return's occurrence that named no known payment) gives no
    /// slip, as the SAP slips' lookup gives none.
    /// </summary>
    [Fact]
    public void ObterPorUmaChaveSemPagamentoNaoDaBoleto()
    {
        Assert.Null(_servico.ObterPor(0L));
    }

    /// <summary>
    /// A payment that a return left paid reads as a paid slip, so the payment administration shows
    /// it paid and a later return of it is refused, not settled again.
    /// </summary>
    [Fact]
    public void ObterPorUmPagamentoPagoDaUmBoletoPago()
    {
        _pagamentos.Setup(x => x.ObterPor(1001L)).Returns(new Pagamento { Codigo = 1001, BoletoId = 1001, StatusId = (int)BoletoStatus.Pago, BoletoSituacao = BoletoSituacao.Liquidado });

        Assert.Equal(BoletoStatus.Pago, _servico.ObterPor(1001L).BoeStatusEnum);
    }

    /// <summary>
    /// A batch of slips takes each slip's value from its barcode into the slip's payment means,
    /// which the batch checks against the instalments and then generates; without it every slip
    /// of the batch was refused ("Valor do Boleto não informado!").
    /// </summary>
    [Fact]
    public void PrevisaoDeBoletosEmLoteLevaOValorDoCodigoDeBarrasAoMeioDePagamento()
    {
        var parcela = new Parcela { NumeroInterno = 601, NumeroDaParcela = 1, CodigoDaFilial = 1, CodigoFornecedor = "F0001", TotalDoPagamento = 1520.35m,
            DataVencimento = new DateTime(2026, 12, 16), CodigoDeBarras = "23791166200001520353210090012345678901055440" };
        var parametro = new ParametroParaBoletoEmLote { Contrato = new ContratoBancarioDePagamento { Codigo = 1, CodigoDoBanco = "341" }, DataDoPagamento = new DateTime(2026, 12, 16) };

        var previsao = Assert.Single(_servico.ObterListaDePrevisaoPorBoletoEmLote(new List<Parcela> { parcela }, parametro));

        Assert.Equal(1520.35m, ((MeioDePagamentoBoleto)previsao.MeioDePagamento).ValorDoBoleto);
        Assert.DoesNotContain("Valor do Boleto", previsao.LogValidacao);
    }

    /// <summary>
    /// The automatic pass (--mult-processar-pag) counts the attempt of an instalment whose contract
    /// the contract service does not return (a code no contract row holds), so with one attempt allowed it ends
    /// in Erro; uncounted, it stayed unprocessed and was retried on every pass.
    /// </summary>
    [Fact]
    public void ProcessamentoAutomaticoContaATentativaDaParcelaSemContratoEncontrado()
    {
        var parcela = new Parcela { NumeroInterno = 801, PagamentoAutomatico = "1", ContratoId = 9, MeioDePagamento = (int)TiposDeMeioPagamento.Transferencia };
        var parcelas = new Mock<IServicoDeParcela>();
        parcelas.Setup(x => x.ObterPor(It.IsAny<FiltroDaParcela>())).Returns(new List<Parcela> { parcela });
        var contratos = new Mock<IServicoDoContrato>();
        contratos.Setup(x => x.ObterPor(It.IsAny<int[]>(), true)).Returns(new List<ContratoBancarioDePagamento>());
        var parametros = new Mock<ITodosOsParametros>();
        parametros.Setup(x => x.Obter()).Returns(new Parametro { NumeroMaximoTentativasGerarPagamento = 1 });

        ServicoComMocks.Criar<ServicoDePagamento>(parametros.Object, parcelas.Object, contratos.Object).ProcessamentoAutomatico(null);

        Assert.Equal((1, StatusProcessamentoEnum.Erro), (parcela.NrTentativasGerarPagamento, parcela.StatusProcessamentoEnum));
    }

    /// <summary>
    /// Moving a payment to a contract that has no payment form for its means: saving the new
    /// payment fails, so the transaction that cancelled the original is not completed; it was
    /// completed first, leaving the original cancelled with no replacement.
    /// </summary>
    [Fact]
    public void TransferirPagamentoDeContratoQueNaoSalvaONovoNaoCompletaOCancelamento()
    {
        var escopos = new List<Mock<IControleDeTransacao>>();
        var controle = new Mock<IControleDeTransacao>();
        controle.Setup(x => x.Crie()).Returns(() => { escopos.Add(new Mock<IControleDeTransacao>()); return escopos[^1].Object; });
        var parcelas = new Mock<ITodasAsParcelas>();
        parcelas.Setup(x => x.ObtemParcelaVinculadaAoBoletoPor(1001)).Returns(new List<Parcela> { new() { NumeroManual = 501, NumeroDaParcela = 1, TotalDoPagamento = 1500m } });
        var parametros = new Mock<ITodosOsParametros>();
        parametros.Setup(x => x.Obter()).Returns(new Parametro { NaoUtilizarFuncionalidadeBoletosSap = true });
        var servico = ServicoComMocks.Criar<ServicoDePagamento>(parametros.Object, controle.Object, parcelas.Object,
            new InlineValidator<Boleto>(), new InlineValidator<MeioDePagamentoBoleto>());
        var pagamento = new Boleto { BoeKey = 1001, BoeNum = 1001, CodigoDoContrato = 1, BoletoSituacaoEnum = BoletoSituacao.Gerado, BoeSum = 1500m,
            TipoMeioPagamentoEnum = TiposDeMeioPagamento.Boleto, CodigoBarras = "23791166200001520353210090012345678901055440" };

        var erros = servico.TransferirPagamentoDeContrato(new List<Boleto> { pagamento }, new ContratoBancarioDePagamento { Codigo = 2, CodigoDoBanco = "341" });

        Assert.Contains("forma de pagamento", Assert.Single(erros).MensagemErro);
        escopos[0].Verify(x => x.Complete(), Times.Never());
    }
}
