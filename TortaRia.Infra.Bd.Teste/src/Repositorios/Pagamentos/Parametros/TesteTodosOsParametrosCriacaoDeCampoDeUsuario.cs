using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parametros;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Parametros;

public class TesteTodosOsParametrosCriacaoDeCampoDeUsuario
{
    private readonly TodosOsParametrosCriacaoDeCampoDeUsuario _servico;
    private readonly Mock<ITodosOsCamposDeUsuariosDoSap> _todosOsCamposDeUsuariosDoSap = new();
    private readonly Mock<ITodasAsConsultaFormatadaDoSap> _todasAsConsultaFormatadaDoSap = new();
    private readonly Mock<ITiposDeConexaoComBancoDeDados> _tiposDeConexaoComBancoDeDados = new();
    
    public TesteTodosOsParametrosCriacaoDeCampoDeUsuario()
    {
        // IsHana() is set to return false before the service is built, so the service sees a
        // connection that is not HANA.
        _tiposDeConexaoComBancoDeDados.Setup(x => x.IsHana()).Returns(false);
        _servico = new TodosOsParametrosCriacaoDeCampoDeUsuario(
            _todosOsCamposDeUsuariosDoSap.Object,
            _todasAsConsultaFormatadaDoSap.Object,
            _tiposDeConexaoComBancoDeDados.Object);
    }
}
