/*
 * Checks that the user-field lookup matches an alias by its whole name rather than by containment.
 * After migrations, CUFD holds one field "Stat" on OCRD; "U_Status" must not be found, while
 * "U_Stat" must.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CamposDeUsuario;

/// <summary>
/// A field exists only under its own name, not under a name that merely contains a stored one.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDaExistenciaDeCampoPeloNome
{
    private readonly ITodosOsCamposDeUsuariosDoSap _camposDeUsuario;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDaExistenciaDeCampoPeloNome(TesteFixture fixture)
    {
        // All migrations run in the constructor, before any test reads CUFD.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        // The concrete repository is resolved by type from the provider.
        _camposDeUsuario = fixture.Provider.GetRequiredService<MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario.TodosOsCamposDeUsuariosDoSap>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Nao_deve_dar_como_existente_o_campo_cujo_nome_contem_o_de_outro_campo()
    {
        _banco.LimparTabela("CUFD");
        // One row for OCRD, with 1 and "Stat" passed to ObterLinhaCufd.
        _banco.Inserir("CUFD", DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd("OCRD", 1, "Stat"));

        // "U_Status" contains "Stat", so a containment test would accept it; false here shows the
        // whole name is compared.
        Assert.False(_camposDeUsuario.ExisteCampos(null, new CampoDeUsuarioDoSap { TableID = "OCRD", AliasID = "U_Status" }));
        // The U_ form of the stored name must be found.
        Assert.True(_camposDeUsuario.ExisteCampos(null, new CampoDeUsuarioDoSap { TableID = "OCRD", AliasID = "U_Stat" }));
    }
}
