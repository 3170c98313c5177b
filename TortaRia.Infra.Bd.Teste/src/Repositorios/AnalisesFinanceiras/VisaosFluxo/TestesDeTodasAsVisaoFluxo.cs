/*
 * Checks in the shared test database that restricted cash-flow views are listed only for their
 * users. It stores one open view and one restricted view granted to user A, then compares the
 * lists for B and A.
 */
using System.Linq;
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// The list of cash-flow views for a user leaves out the views restricted to other users.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsVisaoFluxo
{
    private readonly ITodasAsVisaoFluxo _repositorio;
    private readonly ITodosOsVisaoFluxoUsuario _usuarios;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDeTodasAsVisaoFluxo(TesteFixture fixture)
    {
        // ActivatorUtilities builds the concrete repositories, taking their constructor arguments
        // from the provider's services.
        _repositorio = ActivatorUtilities.CreateInstance<TodasAsVisaoFluxo>(fixture.Provider);
        _usuarios = ActivatorUtilities.CreateInstance<TodosOsVisaoFluxoUsuario>(fixture.Provider);
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void A_visao_restrita_so_e_listada_para_os_usuarios_dela()
    {
        // Both tables are emptied first, so views left by earlier tests in the collection cannot
        // change the expected lists.
        _banco.LimparTabela("IV_IB_VisaoFluxoUsuario");
        _banco.LimparTabela("IV_IB_VisaoFluxo");
        _repositorio.Incluir(new VisaoFluxo { Descricao = "Livre" });
        // Incluir returns the new view's id, which links user A to the restricted view.
        var restrita = _repositorio.Incluir(new VisaoFluxo { Descricao = "Restrita", RestringirUsuario = true });
        _usuarios.Incluir([new VisaoFluxoUsuario { VisaoFluxoId = restrita, Usuario = "A" }]);

        Assert.Equal(["Livre"], _repositorio.ObterTodosPor("B").Select(v => v.Descricao));
        // A's list is sorted before comparing, so the order in which the query returns rows does
        // not matter.
        Assert.Equal(["Livre", "Restrita"], _repositorio.ObterTodosPor("A").Select(v => v.Descricao).OrderBy(d => d));
    }
}
