using System.Collections.Generic;
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.OrdemDePagamento;

/// <summary>
/// The cancellation of a processed payment order (MeldeVel.UI's and TortaRia.Web.API's Cancelar): its payments go back
/// to linked to the order.
/// </summary>
public class TestesDoCancelamentoDaOrdemDePagamento
{
    /// <summary>
    /// A client transfer of the order (TPC) goes back to VinculadoOp as a client transfer, and its
    /// id is not applied to the inter-account transfers.
    /// </summary>
    [Fact]
    public void CancelarVoltaATransferenciaParaClienteParaVinculadoNaOrdem()
    {
        var pagamentosDaOrdem = new Mock<ITodasOsPagamentosDaOrdemDePagamento>();
        pagamentosDaOrdem.Setup(x => x.ObterPor(3)).Returns(new List<PagamentoDaOrdemDePagamento>
            { new() { CodigoDaOrdemDePagamento = 3, TecId = 5, NrTransferencia = "TPC5", TipoMeioPagamento = 6 } });
        var transferenciasParaCliente = new Mock<IServicoDeTransferenciaParaCliente>();
        var transferenciasEntreContas = new Mock<IServicoDeTransferenciaEntreConta>();
        var servico = ServicoComMocks.Criar<ServicoDeOrdemDePagamento>(pagamentosDaOrdem.Object,
            new InlineValidator<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>(), transferenciasParaCliente.Object, transferenciasEntreContas.Object);

        servico.Cancelar(new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento> { new() { Codigo = 3, CodigoDoContratoBancario = 1 } });

        transferenciasParaCliente.Verify(x => x.AtualizarSituacao(It.Is<List<int>>(ids => ids.SequenceEqual(new[] { 5 })), BoletoSituacao.VinculadoOp), Times.Once);
        transferenciasEntreContas.Verify(x => x.AtualizarSituacao(It.Is<List<int>>(ids => ids.Contains(5)), It.IsAny<BoletoSituacao>()), Times.Never);
    }
}
