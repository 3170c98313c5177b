/*
 * Checks ServicoDeOrdemDePagamento, built by ServicoComMocks.Criar from the mocks each test lists,
 * through Processar, the supplier address check, ObterPor with a filter, and ObterPagamentosPor
 * followed by RemoverPagamentos. Orders, payments and contracts are linked by codes: an order's
 * CodigoDoContratoBancario picks its contract from ITodosOsContratos, and its Codigo picks its
 * payments from ITodasOsPagamentosDaOrdemDePagamento. Each test sets up only the repositories its
 * path touches and checks either what the service returns or what it handed to a repository,
 * captured through a callback or through Verify.
 */
using System.Collections.Generic;
using System.IO;
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.OrdemDePagamento;

/// <summary>
/// A payment order: the check of its suppliers when 010 creates it, and its processing, as the
/// service's --mult-processar-remessa-pag job calls it: the file is generated and the order's slips
/// move to Remessa.
/// </summary>
public class TestesDoServicoDeOrdemDePagamento
{
    /// <summary>
    /// The slips keep the status that the status of their payment row gives (Gerado): the open
    /// payments' checks look for status 1 or 2 only.
    /// </summary>
    [Fact]
    public void ProcessarPoeOsBoletosDaOrdemEmRemessaComOStatusGerado()
    {
        // GerarArquivoDeRemessa is made to return this real, empty temp file, so anything the
        // service does with the path finds a file; the file is deleted at the end.
        var arquivo = Path.GetTempFileName();
        var contrato = new ContratoBancarioDePagamento { Codigo = 1 };
        var contratos = new Mock<ITodosOsContratos>();
        contratos.Setup(x => x.ObterPor(1)).Returns(contrato);
        contratos.Setup(x => x.ObterTodos()).Returns(new List<ContratoBancarioDePagamento>());
        var ordens = new Mock<ITodasAsOrdensDePagamento>();
        // No orders of contract 1 are already Processado.
        ordens.Setup(x => x.ObterTodasPorStatus(1, StatusDaOrdemDePagamentoEnum.Processado)).Returns(new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>());
        var pagamentosDaOrdem = new Mock<ITodasOsPagamentosDaOrdemDePagamento>();
        // Order 3 has two slip payments, keys 1 and 2, and both must be moved.
        pagamentosDaOrdem.Setup(x => x.ObterPor(3)).Returns(new List<PagamentoDaOrdemDePagamento> { new() { ChaveBoleto = 1, TipoMeioPagamento = 1 }, new() { ChaveBoleto = 2, TipoMeioPagamento = 1 } });
        var servicoDePagamento = new Mock<IServicoDePagamento>();
        // The slip lookup returns nothing, yet each update is still expected with StatusId Gerado.
        servicoDePagamento.Setup(x => x.ObterPor(It.IsAny<FiltroBoletoPagamento>())).Returns(new List<Boleto>());
        var remessa = new Mock<IServicoDeGeracaoDeArquivoDeRemessa>();
        // This setup matches only this contract instance with a last argument of 1; any other call
        // gets null.
        remessa.Setup(x => x.GerarArquivoDeRemessa(It.IsAny<string>(), It.IsAny<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>(), contrato, 1)).Returns(arquivo);
        var pagamentos = new Mock<ITodosOsPagamento>();
        var atualizados = new List<Pagamento>();
        // The callback appends every list passed to AtualizarSituacao, so several calls add up in
        // one list.
        pagamentos.Setup(x => x.AtualizarSituacao(It.IsAny<List<Pagamento>>())).Callback((List<Pagamento> lista) => atualizados.AddRange(lista));
        var servico = ServicoComMocks.Criar<ServicoDeOrdemDePagamento>(ordens.Object, pagamentosDaOrdem.Object,
            new InlineValidator<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>(), contratos.Object, servicoDePagamento.Object, remessa.Object,
            new NomeDeArquivoDeRemessa(), pagamentos.Object);

        // The order passed in carries only its code and its contract code; everything else comes
        // from the mocks.
        servico.Processar(new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento> { new() { Codigo = 3, CodigoDoContratoBancario = 1 } });

        // Each expected tuple is the slip key, situation Remessa and StatusId equal to
        // BoletoStatus.Gerado, in payment order.
        Assert.Equal(new[] { (1L, BoletoSituacao.Remessa, (int)BoletoStatus.Gerado), (2L, BoletoSituacao.Remessa, (int)BoletoStatus.Gerado) },
            atualizados.Select(p => (p.BoletoId, p.BoletoSituacao, p.StatusId)));
        File.Delete(arquivo);
    }

    /// <summary>
    /// A new order's slips (TortaRia.Web.API's novaOrdemDePagamento): a supplier with no address of the
    /// contract's type is listed for the user to fix, and its slip stays out of the order.
    /// </summary>
    [Fact]
    public void ValidaEnderecosListaOParceiroSemEnderecoDoTipoDoContrato()
    {
        // The contract requires an address of type Pagamento.
        var contrato = new ContratoBancarioDePagamento { Codigo = 1, TipoDeEnderecoEnum = TipoDeEnderecoEnum.Pagamento };
        var contratos = new Mock<ITodosOsContratos>();
        contratos.Setup(x => x.ObterPor(1)).Returns(contrato);
        contratos.Setup(x => x.ObterTodos()).Returns(new List<ContratoBancarioDePagamento> { contrato });
        var parceiros = new Mock<ITodosOsParceiros>();
        // Partner F1 comes back with a CNPJ but no addresses, so it has none of the contract's
        // type.
        parceiros.Setup(x => x.ObterTodosPor(It.IsAny<List<string>>(), null)).Returns(new List<Parceiro> { new() { Codigo = "F1", CpfCnpj = "45.678.901/0001-75" } });
        var tipos = new Mock<ITodosOsTipoDeEndereco>();
        // The only known address type is 1, named Pagamento, and the message must show that name
        // in brackets.
        tipos.Setup(x => x.ObterTodosChavesDeValores()).Returns(new List<KeyValuePair<int, string>> { new(1, "Pagamento") });
        // The partner service is itself built by ServicoComMocks.Criar over the partner
        // repository, so the partner lookup runs through a real ServicoDeParceiro.
        var servico = ServicoComMocks.Criar<ServicoDeOrdemDePagamento>(contratos.Object, tipos.Object,
            ServicoComMocks.Criar<ServicoDeParceiro>(parceiros.Object));

        // The returned list holds the slips that passed, comErro collects the partners that
        // failed, and mensagem holds the text for the user.
        var boletos = servico.ValidaEnderecosDeParceirosParaGeracaoDeOrdemDePagamento(
            new List<Boleto> { new() { BoeKey = 1, CardCode = "F1", CodigoDoContrato = 1, TipoMeioPagamento = 1 } }, out var comErro, out var mensagem);

        Assert.Empty(boletos);
        Assert.Equal("F1", Assert.Single(comErro).Codigo);
        Assert.Contains("[Pagamento]", mensagem);
    }

    /// <summary>
    /// The orders' list (MeldeVel.UI's Ordem de Pagamento Eletrônico, TortaRia.Web.API's obterPorFiltro): each order
    /// shows the number and the total of its payments.
    /// </summary>
    [Fact]
    public void ObterPorFiltroDaACadaOrdemAQuantidadeEOTotalDosSeusPagamentos()
    {
        var ordens = new Mock<ITodasAsOrdensDePagamento>();
        // Two orders come back whatever the filters.
        ordens.Setup(x => x.ObterPor(It.IsAny<IFiltraOrdemDePagamento[]>())).Returns(new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento> { new() { Codigo = 1 }, new() { Codigo = 2 } });
        var pagamentosDaOrdem = new Mock<ITodasOsPagamentosDaOrdemDePagamento>();
        // The payments match only a call with codes 1 and 2 in that order, so the service must
        // fetch the payments of all listed orders in one call.
        pagamentosDaOrdem.Setup(x => x.ObterPor(It.Is<List<int>>(c => c.SequenceEqual(new[] { 1, 2 })))).Returns(new List<PagamentoDaOrdemDePagamento>
            { new() { CodigoDaOrdemDePagamento = 1, TotalDoPagamento = 100.10m }, new() { CodigoDaOrdemDePagamento = 2, TotalDoPagamento = 50m }, new() { CodigoDaOrdemDePagamento = 1, TotalDoPagamento = 20.5m } });
        var servico = ServicoComMocks.Criar<ServicoDeOrdemDePagamento>(ordens.Object, pagamentosDaOrdem.Object);

        var lista = servico.ObterPor(new FiltroOrdemDePagamento());

        // Order 1 has two payments, 100.10 + 20.5 = 120.60, and order 2 has one payment of 50.
        Assert.Equal(new[] { (1, 2, 120.60m), (2, 1, 50m) }, lista.Select(o => (o.Codigo, o.QuantidadeDeTitulos, o.ValorTotal)));
    }

    /// <summary>
    /// TortaRia.Web.API's removerPagamento of one payment as obterPagamentos gave it: the payment takes its
    /// order's contract, whose approval by order sends the order back to awaiting approval.
    /// </summary>
    [Fact]
    public void RemoverPagamentosComOsDeObterPagamentosPorUsaOContratoDaOrdem()
    {
        var ordem = new MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento { Codigo = 1, CodigoDoContratoBancario = 2 };
        var ordens = new Mock<ITodasAsOrdensDePagamento>();
        // Any list of order codes returns order 1 on contract 2.
        ordens.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento> { ordem });
        var pagamentosDaOrdem = new Mock<ITodasOsPagamentosDaOrdemDePagamento>();
        pagamentosDaOrdem.Setup(x => x.ObterPor(It.IsAny<List<int>>())).Returns(new List<PagamentoDaOrdemDePagamento>
            { new() { Codigo = 10, CodigoDaOrdemDePagamento = 1 }, new() { Codigo = 11, CodigoDaOrdemDePagamento = 1 } });
        var contratos = new Mock<ITodosOsContratos>();
        // Contract 2 is approved per order, and for such an order removing a payment is expected
        // to send it back to awaiting approval.
        contratos.Setup(x => x.ObterPor(2)).Returns(new ContratoBancarioDePagamento { Codigo = 2, TiposDeAprovacoesEnum = TiposDeAprovacoesEnum.Ordem });
        var servico = ServicoComMocks.Criar<ServicoDeOrdemDePagamento>(ordens.Object, pagamentosDaOrdem.Object, contratos.Object);

        // Payments 10 and 11 of order 1 come back in that order, so Take(1) removes only payment
        // 10.
        var pagamentos = servico.ObterPagamentosPor(new List<int> { 1 });
        servico.RemoverPagamentos(pagamentos.Take(1).ToList(), ordem);

        // RemoverPagamentos changes the order object passed to it in place.
        Assert.Equal(StatusDaOrdemDePagamentoEnum.AguardandoAprovacao, ordem.Status);
        // Remover must receive exactly the one code 10.
        pagamentosDaOrdem.Verify(x => x.Remover(It.Is<List<int>>(c => c.SequenceEqual(new[] { 10 }))));
    }
}
