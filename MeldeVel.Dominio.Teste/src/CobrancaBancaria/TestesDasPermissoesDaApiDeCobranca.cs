/*
 * Tests that the billing controllers' write actions check rights before writing. Each case calls
 * an action with a service provider that holds mocked services and a real PermissaoSl built over
 * mocked user and authorization stores. Provedor grants one non-master user only the rights the
 * case lists. Each case then checks the HTTP result type and uses Moq's Verify to see whether the
 * mocked service was asked to write. A refused action is expected to answer ConflictObjectResult
 * and leave the service untouched, and an allowed one to answer OkObjectResult.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using TortaRia.Web.API.Controllers.CobrancasBancaria.InstrucoesProtesto;
using TortaRia.Web.API.Controllers.CobrancasBancaria.Renegociacoes;
using TortaRia.Web.API.Controllers.CobrancasBancaria.RetornosBancario;
using TortaRia.Web.API.ViewModels.Renegociacoes.RenegociacoesParametro;
using TortaRia.Web.API.ViewModels.RetornosBancario;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria;

/// <summary>
/// The web API's billing endpoints that write: each one asks the connected user's rights (the web API's own
/// PermissaoSl on a user that is not master) for the action it takes, and writes nothing when they are refused.
/// </summary>
public class TestesDasPermissoesDaApiDeCobranca
{
    [Fact]
    public void Instrucoes_de_protesto_sao_salvas_por_quem_pode_atualizar()
    {
        var servico = new Mock<IServicoDeInstrucaoDeProtesto>();
        // The full right on the protest-instruction update is granted, so saving is expected to go
        // through and call Salvar once.
        var controller = new InstrucoesProtestoController(Provedor(s => s.AddSingleton(servico.Object),
            (Seguranca.CobrancaConfiguracaoInstrucaoProtestoAtualizar, TipoDePermissaoEnum.Completa)));

        var resposta = controller.SalvarInstrucoesProtesto(new List<InstrucaoDeProtesto> { new() });

        Assert.IsType<OkObjectResult>(resposta);
        servico.Verify(x => x.Salvar(It.IsAny<List<InstrucaoDeProtesto>>()), Times.Once);
    }

    [Fact]
    public void Parametro_de_renegociacao_nao_e_salvo_nem_removido_por_quem_so_le()
    {
        var servico = new Mock<IServicoDeRenegociacaoParametro>();
        var controller = new RenegociacaoParametroController(Provedor(s => s.AddSingleton(servico.Object),
            (Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura)));
        // The list is filled through the collection initializer of the DTO's existing
        // RenegociacoesParametro list.
        var dto = new RenegociacaoParametroDto { RenegociacoesParametro = { new RenegociacaoParametro { Codigo = 4, EmpresaId = 1 } } };

        // With read-only access, both saving and removing are expected to be refused before the
        // service is reached.
        Assert.IsType<ConflictObjectResult>(controller.Salvar(dto));
        Assert.IsType<ConflictObjectResult>(controller.Remover(dto));
        servico.Verify(x => x.Salvar(It.IsAny<RenegociacaoParametro>()), Times.Never);
        servico.Verify(x => x.RemoverPor(It.IsAny<int>()), Times.Never);
    }

    [Fact]
    public void Retorno_nao_e_atualizado_por_quem_so_le_os_retornos()
    {
        var servico = new Mock<IServicoDeRetornoDeCobranca>();
        var controller = new RetornosDeCobrancaController(Provedor(s => s.AddSingleton(servico.Object),
            (Seguranca.Ret, TipoDePermissaoEnum.SomenteLeitura)));

        // Only reading returns is granted, so an update must answer Conflict without calling
        // Atualizar.
        var resposta = controller.AtualizarRetorno(new RetornosDeCobrancaDto { RetornosCobranca = { new RetornoCobranca { Codigo = 7 } } });

        Assert.IsType<ConflictObjectResult>(resposta);
        servico.Verify(x => x.Atualizar(It.IsAny<RetornoCobranca>()), Times.Never);
    }

    [Fact]
    public void Validacao_ou_processamento_recusado_nao_grava_os_retornos_enviados()
    {
        var servico = new Mock<IServicoDeRetornoDeCobranca>();
        var controller = new RetornosDeCobrancaController(Provedor(s => s.AddSingleton(servico.Object),
            (Seguranca.Ret, TipoDePermissaoEnum.Completa)));

        // These calls hold the full right on this permission id, yet both validation and
        // processing are expected to answer Conflict. Either way, Atualizar must never be called.
        Assert.IsType<ConflictObjectResult>(controller.ValidarRetorno(new RetornosDeCobrancaDto { ContratoId = 3, RetornosCobranca = { new RetornoCobranca { Codigo = 7 } } }));
        Assert.IsType<ConflictObjectResult>(controller.ProcessarRetorno(new RetornosDeCobrancaDto { ContratoId = 3, RetornosCobranca = { new RetornoCobranca { Codigo = 7 } } }));
        servico.Verify(x => x.Atualizar(It.IsAny<RetornoCobranca>()), Times.Never);
    }

    [Fact]
    public void Importacao_de_todos_os_retornos_pede_o_direito_de_incluir_retorno()
    {
        var servico = new Mock<IServicoDeRetornoDeCobranca>();
        var contratos = new Mock<IServicoDeContratoBancario>();
        // The setup matches only contract 3 with the arguments true and false; any other call gets
        // Moq's default null.
        contratos.Setup(x => x.ObterPor(3, true, false)).Returns(new ContratoBancario { Codigo = 3, EmpresaId = 1 });
        var empresas = new Mock<IServicoDeEmpresaLocal>();
        // Company 1 matches the EmpresaId of the contract above, linking the two lookups.
        empresas.Setup(x => x.ObterPor(1)).Returns(new EmpresaLocal { Codigo = 1 });
        var controller = new RetornosDeCobrancaController(Provedor(s => s.AddSingleton(servico.Object).AddSingleton(contratos.Object).AddSingleton(empresas.Object),
            (Seguranca.RetAdd, TipoDePermissaoEnum.SomenteLeitura)));

        var resposta = controller.ImportarTodosRetornoDeCobranca(new RetornosDeCobrancaDto { ContratoId = 3 });

        Assert.IsType<OkObjectResult>(resposta);
        // The import must reach the service once, with contract 3, company 1 and both remaining
        // arguments null.
        servico.Verify(x => x.ImportacaoRetorno(It.Is<ContratoBancario>(c => c.Codigo == 3), It.Is<EmpresaLocal>(e => e.Codigo == 1), null, null), Times.Once);
    }

    /// <summary>
    /// The services given, and as IPermissao the web API's PermissaoSl for a user (not master) that holds only the
    /// rights given.
    /// </summary>
    private static IServiceProvider Provedor(Action<IServiceCollection> servicos, params (string Id, TipoDePermissaoEnum Tipo)[] direitos)
    {
        var usuarioConectado = new Mock<IUsuarioConectado>();
        usuarioConectado.Setup(x => x.UserName).Returns("joao");
        var usuarios = new Mock<ITodosOsUsuariosSbo>();
        // Codigo 5 is the key that the authorization lookups below use. SuperUsuario "N" marks the
        // user as not master, so the rights are checked one by one.
        usuarios.Setup(x => x.ObterPorCodigo("joao")).Returns(new UsuarioSbo { Codigo = 5, UsuarioCodigo = "joao", SuperUsuario = "N" });
        var autorizacoes = new Mock<ITodasAsAutorizacaoDeUsuario>();
        // Each granted right answers only for user 5 and its own id. Any other id falls to Moq's
        // default, which is null for this class.
        foreach (var direito in direitos)
            autorizacoes.Setup(x => x.ObterPor(5, direito.Id)).Returns(new AutorizacaoDeUsuario { Usuario = 5, PermissaoId = direito.Id, TipoPermissaoEnum = direito.Tipo });
        var colecao = new ServiceCollection();
        // The group, group-authorization and version stores are mocks with no setups, and the two
        // remaining arguments are passed as null.
        colecao.AddSingleton<IPermissao>(new PermissaoSl(usuarioConectado.Object, autorizacoes.Object, new Mock<ITodosGrupoDoUsuario>().Object,
            new Mock<ITodasAsAutorizacaoDoGrupo>().Object, new Mock<ITodosSboVersion>().Object, null!, usuarios.Object, null!));
        // The case's own services are added after IPermissao, on the same collection, before the
        // provider is built.
        servicos(colecao);
        return colecao.BuildServiceProvider();
    }
}
