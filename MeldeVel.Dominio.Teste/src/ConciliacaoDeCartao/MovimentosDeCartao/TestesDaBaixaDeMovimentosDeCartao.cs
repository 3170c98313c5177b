/*
 * Drives ServicoDeMovimentoDeCartao's manual and automatic payment reconciliation with mocked SAP
 * repositories wired by ServicoComMocks.Criar. The first test captures the journal entry written
 * for a partial cancellation and checks that it balances with the fee included. The second puts a
 * settlement and an adjustment that share a sales summary into one batch. It checks that only the
 * settlement is matched to the receipt.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoDeCartao.MovimentosDeCartao;

/// <summary>
/// Card movements settled against the SAP receipts: the journal entry of a partial cancellation and
/// the settlement by sales summary of a contract whose batch also holds an adjustment. The
/// repositories are mocks.
/// </summary>
public class TestesDaBaixaDeMovimentosDeCartao
{
    [Fact]
    public void CancelamentoParcialComTarifaGeraLancamentoBalanceado()
    {
        // Cancelled amount 100.00 and fee 3.00 on contract 4 under consolidator 008.
        var movimento = new MovimentoDeCartao
        {
            Id = 21, ConsolidadorCodigo = "008", ContratoCodigo = 4, TipoDeMovimentoEnum = TipoDeMovimentoCartaoEnum.CancelamentoParcial,
            NumeroDoComprovante = "12345", DataDoProcessamento = new DateTime(2026, 12, 11), ValorCancelado = 100.00m, TaxaDeAdministracao = 3.00m
        };
        // DefaultValue.Mock makes calls on the contract service that are not set up return mocks
        // instead of null.
        var contratos = new Mock<IServicoDeContratoDeCartaoDeCredito> { DefaultValue = DefaultValue.Mock };
        // Contract 4 matches the movement's ContratoCodigo and carries a cancellation account and
        // a commission account.
        contratos.Setup(x => x.ObterPor(It.IsAny<int[]>(), true)).Returns([new ContratoDeCartaoDeCredito { Codigo = 4, ContaContabilCancelamento = "3.1", ContaContabilComissao = "3.2" }]);
        contratos.Setup(x => x.ObterConsolidadoresPor(It.IsAny<List<string>>(), true)).Returns([new ConsolidadorDeCartao { Codigo = "008" }]);
        LancamentoContabil? lancamento = null;
        var lancamentos = new Mock<ITodosOsLancamentoContabilDoSap>();
        // Keeps the entry handed to Incluir and returns 77 as its id.
        lancamentos.Setup(x => x.Incluir(It.IsAny<LancamentoContabil>(), null)).Callback<LancamentoContabil, EmpresaLocal>((l, _) => lancamento = l).Returns(77);
        var servico = ServicoComMocks.Criar<ServicoDeMovimentoDeCartao>(contratos.Object, lancamentos.Object);

        servico.ProcessarConciliacaoDePagamentoManual([movimento], new ComprovanteDeCartaoSap { Id = 9001 });

        // Cancelled 100.00 plus fee 3.00 gives 103.00 on both the debit and the credit side. The
        // id 77 returned by Incluir is written back to the movement.
        Assert.Equal((103.00m, 103.00m, 77), (lancamento!.Linhas.Sum(l => l.ValorDebito), lancamento.Linhas.Sum(l => l.ValorCredito), movimento.LancamentoContabilId));
    }

    [Fact]
    public void BaixaPorResumoDeVendaNaoBaixaOAjusteDoMesmoContrato()
    {
        // A debit settlement grouped by sales summary 000000001 with instalment 01.
        var liquidacao = new MovimentoDeCartao
        {
            Id = 11, ConsolidadorCodigo = "008", ContratoCodigo = 4, TipoDeMovimentoEnum = TipoDeMovimentoCartaoEnum.LiquidacaoDebito,
            AgrupadorNaBaixa = TipoAgrupadorNaBaixaEnum.ConciliarPorResumoDeVendasDoCartao, NumeroDoResumo = "000000001",
            DataDoResumo = new DateTime(2026, 12, 11), NumeroDaParcela = "01"
        };
        // An adjustment with the same contract, summary, date and instalment as the settlement;
        // only its type differs.
        var ajuste = new MovimentoDeCartao
        {
            Id = 12, ConsolidadorCodigo = "008", ContratoCodigo = 4, TipoDeMovimentoEnum = TipoDeMovimentoCartaoEnum.AjusteDebito,
            AgrupadorNaBaixa = TipoAgrupadorNaBaixaEnum.ConciliarPorResumoDeVendasDoCartao, NumeroDoResumo = "000000001",
            DataDoResumo = new DateTime(2026, 12, 11), NumeroDaParcela = "01"
        };
        // The receipt's instalment is 1 while the movements' is 01; the summary number and date
        // are the same.
        var comprovante = new ComprovanteDeCartaoSap { Id = 9001, NumeroDoResumoDeVenda = "000000001", DataDoResumoDeVenda = new DateTime(2026, 12, 11), Parcela = "1" };
        var comprovantesDoSap = new Mock<ITodosComprovanteDeCartaoDoSap>();
        // The lambda form returns the same receipt on every lookup, so a second match would find
        // it again.
        comprovantesDoSap.Setup(x => x.ObterPor(It.IsAny<IFiltroComprovanteDeCartao[]>())).Returns(() => [comprovante]);
        var servico = ServicoComMocks.Criar<ServicoDeMovimentoDeCartao>(comprovantesDoSap.Object);

        servico.ProcessarConciliacaoDePagamento([liquidacao, ajuste]);

        // The settlement becomes Processado, and the receipt records movement 11 as its payment.
        Assert.Equal((StatusDoMovimentoDeCartaoEnum.Processado, 11), (liquidacao.StatusEnum, comprovante.MovimentoPagamentoId));
        // The adjustment stays unprocessed even though it shares every matching field with the
        // settlement.
        Assert.NotEqual(StatusDoMovimentoDeCartaoEnum.Processado, ajuste.StatusEnum);
    }
}
