/*
 * Checks that ServicoDeParametro.Salvar stores the parameters and then asks for the user fields
 * and the cost-centre field to be created. Each collaborator is a loose mock, and the test checks
 * only that the expected calls were made. The validator mock is given no setup.
 */
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.Parametros;

/// <summary>
/// Saving the payment settings, as the general settings screen and route do.
/// </summary>
public class TestesDoServicoDeParametro
{
    [Fact]
    public void SalvarIncluiOsParametrosECriaOsCamposDeUsuarioQueElesPedem()
    {
        var todosOsParametros = new Mock<ITodosOsParametros>();
        var criacaoDeCampos = new Mock<ITodosOsParametrosCriacaoDeCampoDeUsuario>();
        var camposDeCentrosDeCusto = new Mock<ICriarCampoCentrosDeCustoSbo>();
        var parametro = new Parametro { GerarPagamentoAutomatico = true };

        new ServicoDeParametro(todosOsParametros.Object, new Mock<IValidator<Parametro>>().Object, criacaoDeCampos.Object, camposDeCentrosDeCusto.Object).Salvar(parametro);

        todosOsParametros.Verify(x => x.Incluir(parametro));
        criacaoDeCampos.Verify(x => x.CriarCamposDeUsuario(parametro));
        // This creation call takes no argument, so the test can only check that it was called, not
        // what it received.
        camposDeCentrosDeCusto.Verify(x => x.CriarCampoComConusltaCentrosDeCustoSbo());
    }
}
