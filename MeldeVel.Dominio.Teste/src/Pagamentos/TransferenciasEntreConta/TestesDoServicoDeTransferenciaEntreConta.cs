/*
 * Checks ServicoDeTransferenciaEntreConta.ObterPor when only the launch-date criterion is filled.
 * The service receives one mock per filter, and the test shows that only the launch-date filter is
 * handed to the repository, with the start date copied into it. The repository returns one
 * transfer between contracts 1 and 2, and with PreencherCombos set the service looks up each
 * contract and fills in the combo texts.
 */
using System;
using System.Collections.Generic;
using FluentValidation;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Templates;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.TransferenciasEntreConta;

/// <summary>
/// The list of transfers between accounts that the payment administration asks for.
/// </summary>
public class TestesDoServicoDeTransferenciaEntreConta
{
    [Fact]
    public void ObterPorFiltraPelaDataDeLancamentoEPreencheAsDescricoesDosContratos()
    {
        var todas = new Mock<ITodasTransferenciaEntreConta>();
        // SetupAllProperties makes the mock keep property values, so the DataDeInicio the service
        // writes can be read back at the end of the test.
        var filtroPorLancamento = new Mock<IFiltraTransferenciaEntreContaPorLancamento>().SetupAllProperties();
        // Any filter array returns the same single transfer, so what matters about the filter
        // choice is checked through Verify, not through the result.
        todas.Setup(x => x.ObterPor(It.IsAny<IFiltraTransferenciaEntreConta[]>()))
            .Returns(new List<TransferenciaEntreConta> { new() { ContratoOrigem = 1, ContratoDestino = 2 } });
        var contratos = new Mock<ITodosOsContratos>();
        contratos.Setup(x => x.ObterPor(1)).Returns(new ContratoBancarioDePagamento { Codigo = 1, Descricao = "Origem" });
        contratos.Setup(x => x.ObterPor(2)).Returns(new ContratoBancarioDePagamento { Codigo = 2, Descricao = "Destino" });
        var formasDePagamentoBanco = new Mock<ITodosOsTiposDeFormasDePagamentoBanco>();
        // The payment-form and transfer-type lookups return empty lists, so these combos have
        // nothing to fill and only the contract texts are checked.
        formasDePagamentoBanco.Setup(x => x.ObterTodos()).Returns(new List<KeyValuePair<int, string>>());
        var tiposDeTransferencia = new Mock<ITodosTipoDeTransferencia>();
        tiposDeTransferencia.Setup(x => x.ObterTodos()).Returns(new List<TipoDeTransferencia>());
        var servico = new ServicoDeTransferenciaEntreConta(todas.Object, contratos.Object, new Mock<ITodasAsContasBancariasDaEmpresa>().Object,
            new Mock<ITodosOsContaPagarDoSap>().Object, new Mock<IServicoDeAutorizacaoDePeriodoContabil>().Object,
            new Mock<IFiltraTransferenciaEntreContaPorIds>().Object, new Mock<IFiltraTransferenciaEntreContaPorContrato>().Object,
            new Mock<IFiltraTransferenciaEntreContaPorVencimento>().Object, new Mock<IFiltraTransferenciaEntreContaPorSituacao>().Object,
            new Mock<IFiltraTransferenciaEntreContaPorStatus>().Object, new Mock<IFiltraTransferenciaEntreContaPorProtocoloPagamentoOnline>().Object,
            filtroPorLancamento.Object, new Mock<IValidator<TransferenciaEntreConta>>().Object, new Mock<ITodasAsTemplateDeString>().Object,
            new Mock<ITodosSboVersion>().Object, formasDePagamentoBanco.Object, tiposDeTransferencia.Object);

        var transferencia = Assert.Single(servico.ObterPor(new FiltroTransferenciaEntreConta
            { DataLancamentoDe = new DateTime(2026, 12, 1), PreencherCombos = true }));

        // The array must hold exactly the launch-date filter instance. The other filters are left
        // out because their criteria in FiltroTransferenciaEntreConta are not set.
        todas.Verify(x => x.ObterPor(It.Is<IFiltraTransferenciaEntreConta[]>(f => f.Length == 1 && f[0] == filtroPorLancamento.Object)));
        Assert.Equal(new DateTime(2026, 12, 1), filtroPorLancamento.Object.DataDeInicio);
        // Each combo text is the contract code, " - ", then its description, for example 1 and
        // "Origem" give "1 - Origem".
        Assert.Equal(("1 - Origem", "2 - Destino"), (transferencia.ContratoOrigemCombo, transferencia.ContratoDestinoCombo));
    }
}
