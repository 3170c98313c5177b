/*
 * Drives ServicoDeRetornoDePagamento.Processar over one validated return whose occurrences point
 * at two client transfers. The occurrence repository hands back both occurrences. The contract
 * repository supplies the return's contract, and the transfer service returns the two transfers
 * and records, through a callback, the ids passed to Baixar. The test then shows that only the
 * occurrence marked Pago leads to its transfer being settled.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.RetornoDePagamento;

/// <summary>
/// The grouped settlement of a validated payment return, for a contract that does not settle each
/// return on its own.
/// </summary>
public class TestesDaBaixaAgrupadaDoRetornoDePagamento
{
    /// <summary>
    /// A paid and an unpaid client transfer of the same branch, date and payment form: only the
    /// paid one is settled as Pago.
    /// </summary>
    [Fact]
    public void ProcessarBaixaSoATransferenciaParaClientePaga()
    {
        var data = new DateTime(2026, 12, 14);
        var ocorrencias = new Mock<ITodasAsOcorrenciasDeRetornoDePagamento>();
        // Both occurrences belong to return 7 and share branch, date and payment form, so they
        // fall in the same group. Only Pago, and the codes and transfer ids, set them apart.
        ocorrencias.Setup(x => x.ObterTodasCodigosRetornos(It.IsAny<List<int>>())).Returns(new List<OcorrenciaDoRetornoDeOrdemDePagamento>
        {
            new() { Codigo = 13, RetornoPagamento_Id = 7, TecId = 21, NrTransferencia = "TPC21", Pago = true, Identificado = true, CodigoDaFilial = 1, Data = data, FormaDePagamento = 3 },
            new() { Codigo = 14, RetornoPagamento_Id = 7, TecId = 22, NrTransferencia = "TPC22", Pago = false, Identificado = true, CodigoDaFilial = 1, Data = data, FormaDePagamento = 3 }
        });
        var contratos = new Mock<ITodosOsContratos>();
        // Contract code 1 matches CodigoDoContrato on the return that is processed.
        contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { new() { Codigo = 1 } });
        // DefaultValue.Mock makes members without a setup return mocks instead of null, so the
        // transfer-service calls this test does not set up do not end the run early.
        var transferencias = new Mock<IServicoDeTransferenciaParaCliente> { DefaultValue = DefaultValue.Mock };
        transferencias.Setup(x => x.ObterPor(It.IsAny<List<int>>(), false)).Returns(new List<TransferenciaParaCliente> { new() { Id = 21, Ocorrencias = new() }, new() { Id = 22, Ocorrencias = new() } });
        var baixadas = new List<int>();
        // The callback adds up every id passed to Baixar across all calls, so a second call, or
        // one that included transfer 22, would change the list the test checks.
        transferencias.Setup(x => x.Baixar(It.IsAny<List<TransferenciaParaCliente>>(), It.IsAny<RestricaoDeLancamentoEmPeriodoDeEncerramento>()))
            .Callback((List<TransferenciaParaCliente> lista, RestricaoDeLancamentoEmPeriodoDeEncerramento _) => baixadas.AddRange(lista.Select(t => t.Id)));
        var configuracoes = new Mock<ITodasAsConfiguracaoesDeBancos>();
        // The real ServicoDeConfiguracaoDosBancos is built over mocked repositories and passed
        // alongside the mocks the test sets up.
        var servico = ServicoComMocks.Criar<ServicoDeRetornoDePagamento>(ocorrencias.Object, contratos.Object, transferencias.Object,
            new Mock<IServicoDeAutorizacaoDePeriodoContabil>().Object,
            new ServicoDeConfiguracaoDosBancos(configuracoes.Object, new Mock<ITodasAsOcorrenciasDeRetorno>().Object, new Mock<ITodasAsFinalidadesDeTedOuDoc>().Object));

        servico.Processar(new List<RetornoDeOrdemDePagamento> { new() { Codigo = 7, CodigoDoContrato = 1, StatusEnum = StatusDoRetornoDeOrdemDePagamento.Validado } });

        // Only transfer 21, the one whose occurrence has Pago = true, reaches Baixar.
        Assert.Equal(new[] { 21 }, baixadas);
    }
}
