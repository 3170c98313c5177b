using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.Administracoes;

/// <summary>
/// A manual settlement by cheque grouped by branch and partner, with the cheques the service
/// generates one per instalment, and the change of a slip's situation in the add-on's own table.
/// </summary>
public class TestesDaBaixaManualEDaSituacaoDoPagamento
{
    private readonly Mock<ITodosOsContaPagarDoSap> _contasAPagar = new();
    private readonly Mock<ITodosOsContasAReceberDoSap> _contasAReceber = new();
    private readonly Mock<ITodosOsPagamento> _pagamentos = new();
    private readonly ServicoDePagamento _servico;

    public TestesDaBaixaManualEDaSituacaoDoPagamento()
    {
        var parametros = new Mock<ITodosOsParametros>();
        parametros.Setup(x => x.Obter()).Returns(new Parametro { NaoUtilizarFuncionalidadeBoletosSap = true });
        _servico = ServicoComMocks.Criar<ServicoDePagamento>(parametros.Object, _contasAPagar.Object, _contasAReceber.Object, _pagamentos.Object);
    }

    private List<Parcela> BaixarComChequesGerados(params decimal[] totais)
    {
        var parcelas = totais.Select((total, i) => new Parcela
        {
            NumeroInterno = 700 + i, CodigoDoTipoDeDocumento = 18, NumeroDaParcela = 1, CodigoDaFilial = 1,
            CodigoFornecedor = "F0001", TotalDoPagamento = total
        }).ToList();
        var pagamentoManual = new PagamentoManual
        {
            TipoDePagamentoManualEnum = TipoDePagamentoManualEnum.Cheque, AgruparPorFilialEParceirodeNegocio = true,
            DataPagamento = new DateTime(2026, 12, 15), Parcelas = parcelas,
            ContaCorrenteCheque = new ContaBancariaDaEmpresa { CodigoDoBanco = "341", NumeroDaAgencia = "1234-5", NumeroDaConta = "98765-0", ContaContabil = "1.01.01.02", CodigoDoPais = "BR" }
        };
        pagamentoManual.Cheques = _servico.GerarPagamentosChequeDe(pagamentoManual);

        return _servico.BaixarPorPagamentoManual(pagamentoManual);
    }

    /// <summary>
    /// Each instalment's cheque carries that instalment's amount, so the cheques add up to the
    /// payment; each used to carry the group total (300 and 300 for a payment of 300).
    /// </summary>
    [Fact]
    public void PagamentoAgrupadoComUmChequePorParcelaLancaOValorDeCadaParcela()
    {
        ContaPagar contaPagar = null;
        _contasAPagar.Setup(x => x.Incluir(It.IsAny<ContaPagar>(), null)).Callback((ContaPagar c, EmpresaLocal _) => contaPagar = c);

        Assert.Empty(BaixarComChequesGerados(100m, 200m));

        Assert.Equal(new[] { 100m, 200m }, contaPagar.Cheques.Select(c => c.Valor));
    }

    /// <summary>
    /// Credits above the debts make a receipt from the partner; its cheques, one per credit,
    /// carry each credit's amount and add up to the receipt, where each used to carry the whole
    /// receipt (80 and 80 for a receipt of 80).
    /// </summary>
    [Fact]
    public void RecebimentoAgrupadoComUmChequePorParcelaLancaOValorDeCadaCredito()
    {
        ContaReceber contaReceber = null;
        _contasAReceber.Setup(x => x.Incluir(It.IsAny<ContaReceber>(), null)).Callback((ContaReceber c, EmpresaLocal _) => contaReceber = c);

        Assert.Empty(BaixarComChequesGerados(-50m, -30m));

        Assert.Equal(80m, contaReceber.ValorTotal);
        Assert.Equal(new[] { 50m, 30m }, contaReceber.Cheques.Select(c => c.Valor));
    }

    /// <summary>
    /// A paid slip moved to settled stays paid; it used to fall back to generated, which the
    /// administration offers to pay again.
    /// </summary>
    [Fact]
    public void BoletoPagoLiquidadoContinuaPago()
    {
        var boleto = new Boleto { BoeKey = 1001, BoeNum = 1001, BoeStatusEnum = BoletoStatus.Pago, SituacaoDoBoleto = (int)BoletoSituacao.Gerado };

        _servico.AlterarSituacaoPrevisaoPagamento(new List<Boleto> { boleto }, BoletoSituacao.Liquidado);

        _pagamentos.Verify(x => x.AtualizarSituacao(It.Is<List<Pagamento>>(l => l.Single().StatusId == (int)BoletoStatus.Pago)));
    }
}
