/*
 * Checks how ServicoDeTransferenciaParaCliente turns customer instalments into transfers and how
 * it cancels transfers that have a payment in SAP. The service is built with the three shared
 * repository mocks, and CriarServico gives it partner bank accounts for customer C1 only.
 * Generation is done in two calls. ObterTransferenciaParaClienteDe splits instalments into
 * transfers to generate and those left out. GerarTransferenciaParaClientes then stores each
 * transfer and links its instalments using the id that Incluir returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Templates;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.TransferenciasParaCliente;

/// <summary>
/// Transfers to customers generated from their instalments: one per customer into the customer's
/// bank account; a customer without one is left out with the reason. A cancellation that fails in
/// SAP leaves its transfer out with the reason.
/// </summary>
public class TestesDoServicoDeTransferenciaParaCliente
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so these mocks are not shared
    /// between tests.
    /// </summary>
    private readonly Mock<ITodasAsTransferenciaParaCliente> _transferencias = new();
    private readonly Mock<ITodasAsTransferenciaParaClienteParcela> _parcelasDaTransferencia = new();
    private readonly Mock<ITodosOsContaPagarDoSap> _contasPagarDoSap = new();

    private ServicoDeTransferenciaParaCliente CriarServico()
    {
        var contas = new Mock<ITodasAsContasBancariasDoParceiro>();
        // Only C1 has an account, and it is the default one, so any other customer code gets no
        // account.
        contas.Setup(x => x.ObterPor(It.IsAny<List<string>>(), null)).Returns(new List<ContaBancariaDoParceiro>
            { new() { CodigoDoParceiro = "C1", CodigoDoBanco = "001", NumeroDaAgencia = "1234", NumeroDaConta = "5678", ContaPadrao = true } });
        return new ServicoDeTransferenciaParaCliente(_transferencias.Object, _parcelasDaTransferencia.Object,
            new Mock<ITodosOsContratos>().Object, new Mock<ITodasAsContasBancariasDaEmpresa>().Object, _contasPagarDoSap.Object,
            new Mock<IServicoDeAutorizacaoDePeriodoContabil>().Object, new Mock<IFiltraTransferenciaParaClientePorIds>().Object,
            new Mock<IFiltraTransferenciaParaClientePorCodigoCliente>().Object, new Mock<IFiltraTransferenciaParaClientePorContrato>().Object,
            new Mock<IFiltraTransferenciaParaClientePorVencimento>().Object, new Mock<IFiltraTransferenciaParaClientePorSituacao>().Object,
            new Mock<IFiltraTransferenciaParaClientePorStatus>().Object, new Mock<IFiltraTransferenciaParaClientePorProtocoloPagamentoOnline>().Object,
            new Mock<IFiltraTransferenciaParaClientePorDataDeLancamento>().Object,
            new Mock<ITodasAsTemplateDeString>().Object, new Mock<ITodosSboVersion>().Object, new Mock<ITodosOsTiposDeFormasDePagamentoBanco>().Object,
            new Mock<ITodosTipoDeTransferencia>().Object, contas.Object, new Mock<ITodasAsFinalidadesDeTedOuDoc>().Object,
            new Mock<ITodasAsConfiguracaoesDeBancos>().Object, new Mock<IServicoVencimentoDiaUtil>().Object, new Mock<IDataDoServidor>().Object);
    }

    [Fact]
    public void GeraUmaTransferenciaPorClienteComContaEDeixaDeForaOClienteSemConta()
    {
        // Every stored transfer gets id 7, which the instalment links must then carry as
        // TransferenciaId.
        _transferencias.Setup(x => x.Incluir(It.IsAny<TransferenciaParaCliente>())).Returns(7);
        var servico = CriarServico();
        var parametros = new ParametrosTransferenciaParaCliente
        {
            Contrato = new ContratoBancarioDePagamento { Codigo = 3, CodigoDoBanco = "001" },
            FinalidadeDocOuTed = new FinalidadeDocOuTed { Codigo = "10", TipoDePagamento = 41 },
            DataDaTransferencia = new DateTime(2026, 12, 14)
        };
        // C1 has two instalments (100 + 50 = 150) and C2 has one of 30. C1 should give one
        // transfer of 150, while C2 has no account and is left out.
        var parcelas = new List<ParcelaCliente>
        {
            new() { CodigoCliente = "C1", NumeroInterno = 1, TotalAPagar = 100m, CodigoDaFilial = 1 },
            new() { CodigoCliente = "C1", NumeroInterno = 2, TotalAPagar = 50m, CodigoDaFilial = 1 },
            new() { CodigoCliente = "C2", NumeroInterno = 3, TotalAPagar = 30m, CodigoDaFilial = 1 }
        };

        var (aGerar, naoGeradas) = servico.ObterTransferenciaParaClienteDe(parcelas, parametros);
        servico.GerarTransferenciaParaClientes(aGerar);

        var transferencia = Assert.Single(aGerar);
        // Contract code 3 becomes ContratoOrigem and the account number 5678 comes from C1's
        // default account. The purpose code "10" and payment form 41 come from FinalidadeDocOuTed.
        Assert.Equal(("C1", 150m, 3, "5678", "10", 41), (transferencia.CodigoCliente, transferencia.ValorDaTransferencia,
            transferencia.ContratoOrigem, transferencia.FavorecidoConta, transferencia.Finalidade, transferencia.FormaDePagamentoBanco));
        Assert.Equal((int)TiposDeTransferenciaEnum.CreditoEmConta, transferencia.TipoDeTransfrencia);
        // Assert.Single also shows that C2's one instalment is reported once and not per
        // instalment.
        Assert.Contains("sem conta bancária", Assert.Single(naoGeradas).Observacao);
        // Only C1's instalments 1 and 2 are linked, and they are linked to the id 7 returned by
        // Incluir.
        _parcelasDaTransferencia.Verify(x => x.Incluir(It.Is<List<TransferenciaParaClienteParcela>>(
            l => l.Select(p => p.NumeroInterno).SequenceEqual(new[] { 1, 2 }) && l.All(p => p.TransferenciaId == 7))));
    }

    [Fact]
    public void CancelarDevolveComOMotivoATransferenciaCujoPagamentoNoSapNaoFoiCancelado()
    {
        // Only SAP payment 70 is found, and cancelling it throws, so the exception message becomes
        // the reason on that transfer.
        _contasPagarDoSap.Setup(x => x.ObterPor(70, null)).Returns(new ContaPagar());
        _contasPagarDoSap.Setup(x => x.Cancelar(It.IsAny<ContaPagar>(), null)).Throws(new Exception("Período fechado"));
        var comPagamento = new TransferenciaParaCliente { Id = 1, CodigoTransferenciaSap = 70 };
        // With no CodigoTransferenciaSap, there is no SAP payment to cancel for this transfer.
        var semPagamento = new TransferenciaParaCliente { Id = 2 };

        // Cancelar returns the transfers that could not be cancelled.
        var comErros = CriarServico().Cancelar(new List<TransferenciaParaCliente> { comPagamento, semPagamento });

        Assert.Equal("Período fechado", Assert.Single(comErros, t => t.Id == 1).Observacao);
        Assert.Equal(BoletoStatus.Cancelado, semPagamento.StatusEnum);
        // The update is made with a list that holds only the transfer that was cancelled, so the
        // one whose SAP cancellation failed keeps its stored state.
        _transferencias.Verify(x => x.Atualizar(It.Is<List<TransferenciaParaCliente>>(l => l.Single() == semPagamento)));
    }
}
