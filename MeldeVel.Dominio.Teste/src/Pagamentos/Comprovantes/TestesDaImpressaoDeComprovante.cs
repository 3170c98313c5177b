/*
 * Covers two ways receipts leave the system: the PDF path built by ImpressaoDeComprovante, and the
 * payment administration controller's e-mail of receipts. The controller takes a service provider,
 * so each controller test registers every service it needs as a singleton mock. A selection item
 * is routed by TipoMeioDePagamento. Boletos are fetched by the ids in their filter and sent in one
 * call. Client transfers are sent through their own overload, and the partners that overload
 * returns come back in the response as receipts not sent.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using TortaRia.Web.API.Controllers.Pagamentos.Administracoes;
using TortaRia.Web.API.Models;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.Comprovantes;

/// <summary>
/// The PDF of payment receipts goes to the path the user gives: a folder, a file in a folder, or
/// only a file name, which is written to the temp folder. Sent by e-mail to the requester, they
/// are the receipts of the selected boletos; a customer transfer whose receipt was not sent comes
/// back with the reason.
/// </summary>
public class TestesDaImpressaoDeComprovante
{
    [Fact]
    public void Comprovante_com_so_o_nome_do_arquivo_vai_para_a_pasta_temporaria()
    {
        var impressao = new ImpressaoDeComprovante(new Mock<ITodasAsImagensCobranca>().Object);

        // With no receipt (null) and a bare file name, the result is the temp folder combined with
        // that name, so the name comes only from the path argument.
        Assert.Equal(Path.Combine(Path.GetTempPath(), "comprovante.pdf"), impressao.FormatarONomeDoArquivoDePdf(null, "comprovante.pdf"));
    }

    [Fact]
    public void Comprovante_ao_solicitante_envia_os_boletos_selecionados_junto_de_uma_transferencia_para_cliente()
    {
        var pagamentos = new Mock<IServicoDePagamento>();
        // The mock holds only boleto 10 and keeps it only when the filter's ListaDeIds contains
        // 10, so the boleto reaches the send only if the controller put the boleto's NumeroInterno
        // into the filter.
        pagamentos.Setup(x => x.ObterPor(It.IsAny<FiltroBoletoPagamento>()))
            .Returns((FiltroBoletoPagamento f) => new List<Boleto> { new() { BoeKey = 10 } }.Where(b => f.ListaDeIds.Contains(b.BoeKey)).ToList());
        var comprovantes = new Mock<IServicoComprovanteDePagamento>();
        // The setup matches only the call whose last two arguments are null and true, which is the
        // call shape the Verify below checks.
        comprovantes.Setup(x => x.EnviarEmailComprovante(It.IsAny<List<Boleto>>(), null, true)).Returns(new List<ComprovanteExcecao>());
        var controller = new AdministracaoPagamentoController(new ServiceCollection()
            .AddSingleton(new Mock<IPermissao>().Object).AddSingleton(pagamentos.Object).AddSingleton(comprovantes.Object)
            .AddSingleton(new Mock<ITodosOsComprovantes>().Object).AddSingleton(new Mock<IServicoDeTransferenciaParaCliente>().Object)
            .AddSingleton(new Mock<IServicoDeTransferenciaEntreConta>().Object).BuildServiceProvider());

        // One boleto (10) and one client transfer (20) are selected together, and only the boleto
        // may reach the boleto receipt send.
        var resposta = controller.EnviarEmailComprovanteSolicitante(
        [
            new() { NumeroInterno = 10, TipoMeioDePagamento = (int)TiposDeMeioPagamento.Boleto },
            new() { NumeroInterno = 20, TipoMeioDePagamento = (int)TiposDeMeioPagamento.TransferenciaParaCliente }
        ]);

        Assert.IsType<OkObjectResult>(resposta);
        // Exactly one send, with a list holding the single boleto 10, so the transfer's id 20 is
        // not mixed into the boleto list.
        comprovantes.Verify(x => x.EnviarEmailComprovante(It.Is<List<Boleto>>(b => b.Single().BoeKey == 10), null, true), Times.Once);
    }

    [Fact]
    public void Transferencia_para_cliente_cujo_comprovante_nao_foi_enviado_volta_com_o_erro()
    {
        var transferencias = new Mock<IServicoDeTransferenciaParaCliente>();
        // Returns transfer 20 of customer C001 for any filter.
        transferencias.Setup(x => x.ObterPor(It.IsAny<FiltroTransferenciaParaCliente>()))
            .Returns(new List<TransferenciaParaCliente> { new() { Id = 20, CodigoCliente = "C001" } });
        var comprovantes = new Mock<IServicoComprovanteDePagamento>();
        // The service reports a partner whose code C001 is the transfer's customer, with its
        // Observacoes; the test expects this to mark the transfer as not sent.
        comprovantes.Setup(x => x.EnviarEmailComprovante(It.IsAny<List<TransferenciaParaCliente>>(), null))
            .Returns(new List<Parceiro> { new() { Codigo = "C001", Observacoes = "O email cadastro para o parciero e inválido" } });
        var controller = new AdministracaoPagamentoController(new ServiceCollection()
            .AddSingleton(new Mock<IPermissao>().Object).AddSingleton(new Mock<IServicoDePagamento>().Object).AddSingleton(comprovantes.Object)
            .AddSingleton(new Mock<ITodosOsComprovantes>().Object).AddSingleton(transferencias.Object)
            .AddSingleton(new Mock<IServicoDeTransferenciaEntreConta>().Object).BuildServiceProvider());

        var resposta = controller.EnviarEmailComprovante(
            [new() { NumeroInterno = 20, TipoMeioDePagamento = (int)TiposDeMeioPagamento.TransferenciaParaCliente }]);

        // The OK value carries the items whose receipt was not sent in Dados2.
        var naoEnviadas = Assert.IsType<RetornoDadosViewModel<bool, List<AdministracaoPagamentoPrevisaoSelecaoDto>>>(Assert.IsType<OkObjectResult>(resposta).Value).Dados2;
        // The expected status text is "Erro: " followed by the partner's Observacoes.
        Assert.Equal("Erro: O email cadastro para o parciero e inválido", Assert.Single(naoEnviadas).StatusComprovanteTexto);
    }
}
