/*
 * Tests of RetornoDePagamentoController. One test builds the controller from a mocked
 * IServiceProvider whose permission check allows only the payment-order right, and checks that the
 * list call is refused before reaching the service. The other registers MVC with the controller's
 * assembly and reads the attribute route templates of the controller's actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using Xunit;
using RetornoDePagamentoController = TortaRia.Web.API.Controllers.Pagamentos.RetornoDePagamento.RetornoDePagamentoController;

namespace MeldeVel.Dominio.Teste.Pagamentos.RetornoDePagamento;

/// <summary>
/// TortaRia.Web.API's api/RetornoDePagamento: payment returns are listed only to a user with the payment-return
/// right, and the controller answers only at its own routes.
/// </summary>
public class TestesDaApiDoRetornoDePagamento
{
    [Fact]
    public void Usuario_so_com_a_permissao_de_ordem_de_pagamento_nao_lista_retornos()
    {
        var permissao = new Mock<IPermissao>();
        // Any permission check with true as the third argument throws by default.
        permissao.Setup(x => x.TemPermisssao(It.IsAny<string>(), It.IsAny<TipoDePermissaoEnum>(), true))
            .Throws(new Exception("Usuário não tem permissão para acessar esse recurso !"));
        // This later setup takes precedence for the payment-order right alone. The payment-return
        // check therefore still throws.
        permissao.Setup(x => x.TemPermisssao(Seguranca.PagamentoOrdemPagamento, It.IsAny<TipoDePermissaoEnum>(), true)).Returns(true);
        var servico = new Mock<IServicoDeRetornoDePagamento>();
        servico.Setup(x => x.ObterPor(It.IsAny<FiltroRetornoDePagamento>())).Returns(new List<RetornoDeOrdemDePagamento> { new() { Codigo = 1 } });
        var provedor = new Mock<IServiceProvider>();
        // The controller takes its permission check and its service from this provider.
        provedor.Setup(x => x.GetService(typeof(IPermissao))).Returns(permissao.Object);
        provedor.Setup(x => x.GetService(typeof(IServicoDeRetornoDePagamento))).Returns(servico.Object);

        var resposta = new RetornoDePagamentoController(provedor.Object).ObterPorFiltro(new FiltroRetornoDePagamento());

        // The thrown permission error comes back as a Conflict result, not as an exception.
        Assert.IsType<ConflictObjectResult>(resposta);
        // The refusal happens before any return is read.
        servico.Verify(x => x.ObterPor(It.IsAny<FiltroRetornoDePagamento>()), Times.Never);
    }

    [Fact]
    public void Nenhuma_acao_responde_na_rota_base_do_controller()
    {
        var servicos = new ServiceCollection();
        servicos.AddLogging();
        // Adding the controller's assembly as an application part makes MVC discover its actions.
        servicos.AddControllers().AddApplicationPart(typeof(RetornoDePagamentoController).Assembly);
        using var provedor = servicos.BuildServiceProvider();

        // Each action's route is its AttributeRouteInfo template; the filter keeps only this
        // controller's actions.
        var rotas = provedor.GetRequiredService<IActionDescriptorCollectionProvider>().ActionDescriptors.Items
            .Where(a => a.RouteValues["controller"] == "RetornoDePagamento")
            .Select(a => a.AttributeRouteInfo!.Template).ToList();

        Assert.Contains("api/RetornoDePagamento/obterPorFiltro", rotas);
        // The bare base route must not be a template of any action.
        Assert.DoesNotContain("api/RetornoDePagamento", rotas);
    }
}
