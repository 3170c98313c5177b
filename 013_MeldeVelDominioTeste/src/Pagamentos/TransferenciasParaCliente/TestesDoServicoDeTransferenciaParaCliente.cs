using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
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
/// bank account; a customer without one is left out with the reason.
/// </summary>
public class TestesDoServicoDeTransferenciaParaCliente
{
    [Fact]
    public void GeraUmaTransferenciaPorClienteComContaEDeixaDeForaOClienteSemConta()
    {
        var transferencias = new Mock<ITodasAsTransferenciaParaCliente>();
        transferencias.Setup(x => x.Incluir(It.IsAny<TransferenciaParaCliente>())).Returns(7);
        var parcelasDaTransferencia = new Mock<ITodasAsTransferenciaParaClienteParcela>();
        var contas = new Mock<ITodasAsContasBancariasDoParceiro>();
        contas.Setup(x => x.ObterPor(It.IsAny<List<string>>(), null)).Returns(new List<ContaBancariaDoParceiro>
            { new() { CodigoDoParceiro = "C1", CodigoDoBanco = "001", NumeroDaAgencia = "1234", NumeroDaConta = "5678", ContaPadrao = true } });
        var servico = new ServicoDeTransferenciaParaCliente(transferencias.Object, parcelasDaTransferencia.Object,
            new Mock<ITodosOsContratos>().Object, new Mock<ITodasAsContasBancariasDaEmpresa>().Object, new Mock<ITodosOsContaPagarDoSap>().Object,
            new Mock<IServicoDeAutorizacaoDePeriodoContabil>().Object, new Mock<IFiltraTransferenciaParaClientePorIds>().Object,
            new Mock<IFiltraTransferenciaParaClientePorCodigoCliente>().Object, new Mock<IFiltraTransferenciaParaClientePorContrato>().Object,
            new Mock<IFiltraTransferenciaParaClientePorVencimento>().Object, new Mock<IFiltraTransferenciaParaClientePorSituacao>().Object,
            new Mock<IFiltraTransferenciaParaClientePorStatus>().Object, new Mock<IFiltraTransferenciaParaClientePorProtocoloPagamentoOnline>().Object,
            new Mock<ITodasAsTemplateDeString>().Object, new Mock<ITodosSboVersion>().Object, new Mock<ITodosOsTiposDeFormasDePagamentoBanco>().Object,
            new Mock<ITodosTipoDeTransferencia>().Object, contas.Object, new Mock<ITodasAsFinalidadesDeTedOuDoc>().Object,
            new Mock<ITodasAsConfiguracaoesDeBancos>().Object, new Mock<IServicoVencimentoDiaUtil>().Object, new Mock<IDataDoServidor>().Object);
        var parametros = new ParametrosTransferenciaParaCliente
        {
            Contrato = new ContratoBancarioDePagamento { Codigo = 3, CodigoDoBanco = "001" },
            FinalidadeDocOuTed = new FinalidadeDocOuTed { Codigo = "10", TipoDePagamento = 41 },
            DataDaTransferencia = new DateTime(2026, 12, 14)
        };
        var parcelas = new List<ParcelaCliente>
        {
            new() { CodigoCliente = "C1", NumeroInterno = 1, TotalAPagar = 100m, CodigoDaFilial = 1 },
            new() { CodigoCliente = "C1", NumeroInterno = 2, TotalAPagar = 50m, CodigoDaFilial = 1 },
            new() { CodigoCliente = "C2", NumeroInterno = 3, TotalAPagar = 30m, CodigoDaFilial = 1 }
        };

        var (aGerar, naoGeradas) = servico.ObterTransferenciaParaClienteDe(parcelas, parametros);
        servico.GerarTransferenciaParaClientes(aGerar);

        var transferencia = Assert.Single(aGerar);
        Assert.Equal(("C1", 150m, 3, "5678", "10", 41), (transferencia.CodigoCliente, transferencia.ValorDaTransferencia,
            transferencia.ContratoOrigem, transferencia.FavorecidoConta, transferencia.Finalidade, transferencia.FormaDePagamentoBanco));
        Assert.Equal((int)TiposDeTransferenciaEnum.CreditoEmConta, transferencia.TipoDeTransfrencia);
        Assert.Contains("sem conta bancária", Assert.Single(naoGeradas).Observacao);
        parcelasDaTransferencia.Verify(x => x.Incluir(It.Is<List<TransferenciaParaClienteParcela>>(
            l => l.Select(p => p.NumeroInterno).SequenceEqual(new[] { 1, 2 }) && l.All(p => p.TransferenciaId == 7))));
    }
}
