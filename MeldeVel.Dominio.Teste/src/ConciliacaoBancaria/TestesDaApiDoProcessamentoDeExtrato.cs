/*
 * Checks that ImportarTodosExtratosBancarios answers Ok and calls ImportacaoAutomatica once with
 * the configuration loaded for the DTO's id. The permission, configuration and processing services
 * all come from a mocked IServiceProvider.
 */
using System;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using Microsoft.AspNetCore.Mvc;
using Moq;
using TortaRia.Web.API.Controllers.ConciliacaoBancaria.Processamento;
using TortaRia.Web.API.ViewModels.ConciliacaoBancaria.Processamento;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoBancaria;

/// <summary>
/// TortaRia.Web.API's api/ProcessamentoDeExtrato/importarTodosExtratosBancarios: a user with the bank-statement
/// right imports every pending statement of the chosen configuration.
/// </summary>
public class TestesDaApiDoProcessamentoDeExtrato
{
    [Fact]
    public void Usuario_com_a_permissao_de_extrato_importa_todos_os_extratos()
    {
        var permissao = new Mock<IPermissao>();
        // A permission check for any resource throws. Moq lets the later, narrower setup win for
        // ConciliacaoBancariaExtrato, so the call only succeeds if the controller asks about that
        // right.
        permissao.Setup(x => x.TemPermisssao(It.IsAny<string>(), It.IsAny<TipoDePermissaoEnum>(), true))
            .Throws(new Exception("Usuário não tem permissão para acessar esse recurso !"));
        permissao.Setup(x => x.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, It.IsAny<TipoDePermissaoEnum>(), true)).Returns(true);
        var configuracao = new ExtratoConfiguracao { Id = 4 };
        var configuracoes = new Mock<IServicoDeExtratoConfiguracao>();
        // Only the arguments (4, false) return the configuration. Any other lookup gets null.
        configuracoes.Setup(x => x.ObterPor(4, false)).Returns(configuracao);
        var servico = new Mock<IServicoDeProcessamentoDeExtrato>();
        var provedor = new Mock<IServiceProvider>();
        provedor.Setup(x => x.GetService(typeof(IPermissao))).Returns(permissao.Object);
        provedor.Setup(x => x.GetService(typeof(IServicoDeExtratoConfiguracao))).Returns(configuracoes.Object);
        provedor.Setup(x => x.GetService(typeof(IServicoDeProcessamentoDeExtrato))).Returns(servico.Object);

        var resposta = new ProcessamentoDeExtratoController(provedor.Object)
            .ImportarTodosExtratosBancarios(new ExtratoProcessamentoDto { ConfiguracaoExtratoId = 4 });

        Assert.IsType<OkObjectResult>(resposta);
        // The two further arguments must be null, and the call must happen exactly once.
        servico.Verify(x => x.ImportacaoAutomatica(configuracao, null, null), Times.Once);
    }
}
