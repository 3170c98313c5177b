using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Arquivos.Arquivos;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.RetornoDePagamento;

/// <summary>
/// The settlement of a validated payment return, as the service's --mult-retorno-pag-leitura job
/// calls it: the occurrences stored for the return, read by its key, each settle their payment.
/// </summary>
public class TestesDoServicoDeRetornoDePagamento
{
    private readonly Mock<ITodasAsOcorrenciasDeRetornoDePagamento> _ocorrencias = new();
    private readonly Mock<IServicoDePagamento> _pagamentos = new();
    private readonly Mock<ITodasAsTransacoesDeStatusDeBaixa> _transacoes = new();
    private readonly Mock<ITodosOsPagamento> _todosOsPagamentos = new();
    private readonly List<Pagamento> _pagamentosAtualizados = new();

    /// <summary>
    /// The slips 1001 and 1002 of contract 1, each read only when its key is asked for, and their
    /// stored payments, sent to the bank and not paid yet.
    /// </summary>
    public TestesDoServicoDeRetornoDePagamento()
    {
        var boletos = new List<Boleto> { new() { BoeKey = 1001, BoeNum = 1001, CodigoDoContrato = 1 }, new() { BoeKey = 1002, BoeNum = 1002, CodigoDoContrato = 1 } };
        _pagamentos.Setup(x => x.ObterPor(It.IsAny<List<long>>(), false))
            .Returns((List<long> ids, bool _) => boletos.Where(b => ids.Contains(b.BoeKey)).ToList());
        var pagamentos = boletos.Select(b => new Pagamento { BoletoId = b.BoeKey, BoletoSituacao = BoletoSituacao.Remessa, StatusId = 1 }).ToList();
        _todosOsPagamentos.Setup(x => x.ObterPor(It.IsAny<List<long>>()))
            .Returns((List<long> ids) => pagamentos.Where(p => ids.Contains(p.BoletoId)).ToList());
        _todosOsPagamentos.Setup(x => x.AtualizacaoSituacaoEAutorizacaoPagamento(It.IsAny<List<Pagamento>>()))
            .Callback((List<Pagamento> atualizados) => _pagamentosAtualizados.AddRange(atualizados));
    }

    /// <summary>
    /// The payments as the settlement left them: liquidated and paid, with their payable and date.
    /// </summary>
    private void AssertPagamentosPagos(DateTime data, params int[] contasAPagar) =>
        Assert.Equal(new[] { 1001L, 1002L }.Zip(contasAPagar, (chave, conta) => (chave, BoletoSituacao.Liquidado, (int)BoletoStatus.Pago, conta, (DateTime?)data)),
            _pagamentosAtualizados.Select(p => (p.BoletoId, p.BoletoSituacao, p.StatusId, p.ContaPagarId, p.DataPagamento)));

    private ServicoDeRetornoDePagamento CriarServico(ContratoBancarioDePagamento contrato, params OcorrenciaDoRetornoDeOrdemDePagamento[] ocorrencias)
    {
        _ocorrencias.Setup(x => x.ObterTodasCodigosRetornos(It.IsAny<List<int>>())).Returns(ocorrencias.ToList());
        var contratos = new Mock<ITodosOsContratos>();
        contratos.Setup(x => x.ObterPor(It.IsAny<int[]>())).Returns(new List<ContratoBancarioDePagamento> { contrato });
        var transferencias = new Mock<ITodasTransferenciaEntreConta>();
        transferencias.Setup(x => x.ObterPor(It.IsAny<IFiltraTransferenciaEntreConta[]>())).Returns(new List<TransferenciaEntreConta>());
        var transferenciasParaCliente = new Mock<IServicoDeTransferenciaParaCliente>();
        transferenciasParaCliente.Setup(x => x.ObterPor(It.IsAny<List<int>>(), false)).Returns(new List<TransferenciaParaCliente>());
        var configuracoes = new Mock<ITodasAsConfiguracaoesDeBancos>();
        configuracoes.Setup(x => x.ObterTodosPorBancos(It.IsAny<List<string>>())).Returns(new List<ConfiguracaoDeBanco>());
        return new ServicoDeRetornoDePagamento(new Mock<ITodosOsRetornoDePagamento>().Object, _ocorrencias.Object,
            new Mock<ITodasAsOcorrenciasDeRetorno>().Object, _transacoes.Object,
            new Mock<IUsuarioConectado>().Object, _pagamentos.Object, new Mock<IControleDeTransacao> { DefaultValue = DefaultValue.Mock }.Object,
            contratos.Object, new Mock<IServicoDoContrato>().Object, new Mock<IServicoDeInfraArquivo>().Object,
            transferencias.Object, new Mock<IFiltraTransferenciaEntreContaPorIds>().Object,
            transferenciasParaCliente.Object, _todosOsPagamentos.Object,
            new Mock<IServicoComprovanteDePagamento>().Object, new ServicoDeConfiguracaoDosBancos(configuracoes.Object,
                new Mock<ITodasAsOcorrenciasDeRetorno>().Object, new Mock<ITodasAsFinalidadesDeTedOuDoc>().Object), new Mock<IInformacoesAmbiente>().Object,
            new Mock<ITodosOsParametros>().Object, new Mock<IServicoDeTransferenciaEntreConta>().Object,
            new Mock<ITodasAsContasBancariasDaEmpresa>().Object, new Mock<ITodosOsLancamentoContabilDoSap>().Object,
            new Mock<ITodosOsLancamentoPagamento>().Object, new Mock<IFiltraRetornoDeOrdemDePagamentoPorContrato>().Object,
            new Mock<IFiltraRetornoDeOrdemDePagamentoPorData>().Object, new Mock<IFiltraRetornoDeOrdemDePagamentoPorStatus>().Object,
            new Mock<IServicoDeFilial>().Object, new Mock<ITodasAsSituacoesDoBoleto>().Object, new Mock<ITodosOsTiposDeMeioDePgto>().Object,
            new Mock<ITodasAsContasAPagar>().Object, new Mock<IValidadorDeLicenca>().Object, new Mock<IEmpresaDoSapConectada>().Object,
            new Mock<IServicoDeAutorizacaoDePeriodoContabil>().Object);
    }

    private void ProcessarORetorno7(ContratoBancarioDePagamento contrato, params OcorrenciaDoRetornoDeOrdemDePagamento[] ocorrencias) =>
        CriarServico(contrato, ocorrencias).Processar(new List<RetornoDeOrdemDePagamento>
            { new() { Codigo = 7, CodigoDoContrato = 1, StatusEnum = StatusDoRetornoDeOrdemDePagamento.Validado } });

    /// <summary>
    /// A return whose contract's bank has no saved setting (Configuração de Dados Bancários) is
    /// refused, for the occurrence of a slip of the contract, with the message that asks for the
    /// bank's occurrence.
    /// </summary>
    [Fact]
    public void ValidarSemConfiguracaoDoBancoPedeAOcorrenciaDoCodigo()
    {
        var servico = CriarServico(new ContratoBancarioDePagamento { Codigo = 1, CodigoDoBanco = "341" },
            new OcorrenciaDoRetornoDeOrdemDePagamento { Codigo = 13, RetornoPagamento_Id = 7, Documento = "1001", Ocorrencia = "00" });

        var erro = Assert.Throws<Exception>(() => servico.Validar(new List<RetornoDeOrdemDePagamento>
            { new() { Codigo = 7, CodigoDoContrato = 1, StatusEnum = StatusDoRetornoDeOrdemDePagamento.Aberto } }));

        Assert.Contains("Não foi encontrado ocorrência configurada para o código [00]", erro.Message);
    }

    /// <summary>
    /// The occurrences are stored with no payable code, as the import leaves them: their payments
    /// are not posted yet, and each slip is read by the occurrence's slip key. Each payment then
    /// takes the payable that its settlement posted.
    /// </summary>
    [Fact]
    public void ProcessarBaixaOPagamentoDeCadaOcorrenciaGravadaDoRetorno()
    {
        var data = new DateTime(2026, 12, 14);
        _pagamentos.Setup(x => x.ProcessarBoletoPagamento(It.IsAny<ContratoBancarioDePagamento>(), It.IsAny<Boleto>(), It.IsAny<DateTime>(),
                It.IsAny<StatusDasTransacaosDeBaixa>(), It.IsAny<StatusDasTransacaosDeBaixa>(), It.IsAny<RestricaoDeLancamentoEmPeriodoDeEncerramento>(),
                It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<DateTime>()))
            .Callback(new InvocationAction(chamada => ((Boleto)chamada.Arguments[1]).ContaPagarId = ((Boleto)chamada.Arguments[1]).BoeKey - 1000));

        ProcessarORetorno7(new ContratoBancarioDePagamento { Codigo = 1, ProcessarBaixaIndividualRetorno = true },
            new() { Codigo = 13, RetornoPagamento_Id = 7, Boleto = 1001, Pago = true, Situacao = 5, Data = data },
            new() { Codigo = 14, RetornoPagamento_Id = 7, Boleto = 1002, Pago = true, Situacao = 5, Data = data });

        foreach (var chave in new[] { 1001, 1002 })
            _pagamentos.Verify(x => x.ProcessarBoletoPagamento(It.IsAny<ContratoBancarioDePagamento>(), It.Is<Boleto>(b => b.BoeKey == chave),
                It.IsAny<DateTime>(), StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Pago,
                It.IsAny<RestricaoDeLancamentoEmPeriodoDeEncerramento>(), "7", false, It.IsAny<DateTime>()), Times.Once);
        AssertPagamentosPagos(data, 1, 2);
    }

    /// <summary>
    /// A slip paid in advance (Antecipado) keeps that situation in the occurrence's Status, and its
    /// occurrence is not flagged paid: the return settles the advance's risk entry and the payment.
    /// </summary>
    [Fact]
    public void ProcessarBaixaOBoletoAntecipadoComSeuLancamentoDeRiscoSacado()
    {
        var contrato = new ContratoBancarioDePagamento { Codigo = 1, ProcessarBaixaIndividualRetorno = true, ParceiroRiscoSacadoCodigo = "F0001" };

        ProcessarORetorno7(contrato, new OcorrenciaDoRetornoDeOrdemDePagamento { Codigo = 13, RetornoPagamento_Id = 7, Boleto = 1001, Status = 12, Situacao = 5, Data = new DateTime(2026, 12, 14) });

        _pagamentos.Verify(x => x.BaixarLancamentoContabilDeRiscoSacado(contrato, It.Is<Boleto>(b => b.BoeKey == 1001), It.IsAny<DateTime>(),
            StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Pago, It.IsAny<RestricaoDeLancamentoEmPeriodoDeEncerramento>(), "7"), Times.Once);
        _pagamentos.Verify(x => x.ProcessarBoletoPagamento(contrato, It.Is<Boleto>(b => b.BoeKey == 1001), It.IsAny<DateTime>(),
            StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Pago, It.IsAny<RestricaoDeLancamentoEmPeriodoDeEncerramento>(), "7", false, It.IsAny<DateTime>()), Times.Once);
    }

    /// <summary>
    /// A contract that does not settle each return on its own, on a company that uses SAP's slips,
    /// settles the paid slips of a payment date in one transaction: the slips are read by the
    /// occurrences' slip keys and dated with the date the return gives them; their payments keep
    /// the occurrences' payables.
    /// </summary>
    [Fact]
    public void ProcessarBaixaOsBoletosPagosDeUmaDataNumaTransacao()
    {
        var data = new DateTime(2026, 12, 14);

        ProcessarORetorno7(new ContratoBancarioDePagamento { Codigo = 1 },
            new() { Codigo = 13, RetornoPagamento_Id = 7, Boleto = 1001, NumeroDoBoleto = 1001, CodigoContasAPagar = 501, Pago = true, Situacao = 5, Data = data },
            new() { Codigo = 14, RetornoPagamento_Id = 7, Boleto = 1002, NumeroDoBoleto = 1002, CodigoContasAPagar = 502, Pago = true, Situacao = 5, Data = data });

        _transacoes.Verify(x => x.AtualizarStatus(It.Is<TransacaoDeStatusDeBaixa>(t => t.DataPagamento == data
            && t.StatusDeDestino == StatusDasTransacaosDeBaixa.Pago
            && t.ContasAPagas.Select(c => c.CodigoDoBoleto).SequenceEqual(new[] { 1001, 1002 }))), Times.Once);
        AssertPagamentosPagos(data, 501, 502);
    }
}
