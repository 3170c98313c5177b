/*
 * Builds a disposable test environment that wires a real TodasAsReconciliacaoExternaSapSl to a
 * ServiceLayerMockServer. A mocked IServiceLayerApi returns an SLConnection pointing at the mock
 * server's root, and a Moq mock stands in for ITodosOsSboExtratoBancario. The caller supplies the
 * transaction control, connected company and mapping cache. The mock server is exposed so tests
 * can set responses, and the statement mock is exposed so tests can configure it after Criar.
 * Disposing the environment disposes only the mock server.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ReconciliacoesExternas;

internal sealed class AmbienteDeTesteReconciliacaoExternaSapSl : IDisposable
{
    private const string BancoDeDadosFicticio = "TESTDB";
    private const string UsuarioFicticioDoServiceLayer = "manager";
    private const string SenhaFicticiaDoServiceLayer = "senha-teste";

    public ServiceLayerMockServer MockServer { get; set; }
    public Mock<ITodosOsSboExtratoBancario> ExtratoBancario { get; set; }
    public TodasAsReconciliacaoExternaSapSl Servico { get; set; }

    /// <summary>
    /// The null-conditional is needed because the settable property may have been cleared or never
    /// assigned.
    /// </summary>
    public void Dispose() => MockServer?.Dispose();

    public static AmbienteDeTesteReconciliacaoExternaSapSl Criar(
        IControleDeTransacao controleDeTransacao,
        IEmpresaDoSapConectada empresaDoSapConectada,
        MapeamentoCache mapeamentoCache)
    {
        var mockServer = new ServiceLayerMockServer();
        var parametrosDaServiceLayer = new Mock<IServiceLayerApi>();
        // Returns(value) is given one SLConnection built here, so every ObterServiceLayer call,
        // whatever the connection string, hands back that same instance and shares its session.
        parametrosDaServiceLayer
            .Setup(x => x.ObterServiceLayer(It.IsAny<IDbConnectionStringApi>()))
            .Returns(new B1SLayer.SLConnection(
                mockServer.ServiceLayerRoot,
                BancoDeDadosFicticio,
                UsuarioFicticioDoServiceLayer,
                SenhaFicticiaDoServiceLayer));
        var extratoBancario = new Mock<ITodosOsSboExtratoBancario>();
        var servico = new TodasAsReconciliacaoExternaSapSl(
            parametrosDaServiceLayer.Object,
            extratoBancario.Object,
            controleDeTransacao,
            empresaDoSapConectada,
            mapeamentoCache);

        return new AmbienteDeTesteReconciliacaoExternaSapSl
        {
            MockServer = mockServer,
            ExtratoBancario = extratoBancario,
            Servico = servico
        };
    }
}
