/*
 * Prepares a CriarCampoItemDeFluxoSbo wired to mocked user-field and formatted-query repositories,
 * and offers assertions that compare expected objects against captured ones property by property.
 * The mocks are kept in fields so tests can set them up, inspect the objects passed to them, and
 * hand those objects to the validation helpers.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ItensDeFormulario;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ItensDeFormulario;

public class TesteCriarCampoItemDeFluxoSbo
{
    private readonly Mock<ITodosOsCamposDeUsuariosDoSap> _todosOsCamposDeUsuariosDoSapMock;
    private readonly Mock<ITodasAsConsultaFormatadaDoSap> _todasAsConsultaFormatadaDoSapMock;
    private readonly ICriarCampoItemDeFluxoSbo _criarCampoItemDeFluxoSbo;

    /// <summary>
    /// xUnit builds a fresh instance for each test, so each test gets new mocks with no setups or
    /// recorded calls left over from another test.
    /// </summary>
    public TesteCriarCampoItemDeFluxoSbo()
    {
        _todosOsCamposDeUsuariosDoSapMock = new Mock<ITodosOsCamposDeUsuariosDoSap>();
        _todasAsConsultaFormatadaDoSapMock = new Mock<ITodasAsConsultaFormatadaDoSap>();
        _criarCampoItemDeFluxoSbo = new CriarCampoItemDeFluxoSbo(_todosOsCamposDeUsuariosDoSapMock.Object, _todasAsConsultaFormatadaDoSapMock.Object);
    }

    /// <summary>
    /// Compares only the eight listed properties, so objects that differ elsewhere, or are separate
    /// instances, still pass.
    /// </summary>
    private void ValidarCampoDeUsuario(CampoDeUsuarioDoSap objetoEsperado, CampoDeUsuarioDoSap objetoIncluido)
    {
        Assert.Equal(objetoEsperado.TableID, objetoIncluido.TableID);
        Assert.Equal(objetoEsperado.AliasID, objetoIncluido.AliasID);
        Assert.Equal(objetoEsperado.Descr, objetoIncluido.Descr);
        Assert.Equal(objetoEsperado.Type, objetoIncluido.Type);
        Assert.Equal(objetoEsperado.SubType, objetoIncluido.SubType);
        Assert.Equal(objetoEsperado.EditSize, objetoIncluido.EditSize);
        Assert.Equal(objetoEsperado.LinkedTo, objetoIncluido.LinkedTo);
        Assert.Equal(objetoEsperado.ValorPadrao, objetoIncluido.ValorPadrao);
    }

    /// <summary>
    /// Checks five fields, and Assert.Equal stops at the first mismatch, so later fields are
    /// reported only once the earlier ones agree.
    /// </summary>
    private void ValidarConsultaFormatada(ConsultaFormatadaSap objetoEsperado, ConsultaFormatadaSap objetoIncluido)
    {
        Assert.Equal(objetoEsperado.Categoria, objetoIncluido.Categoria);
        Assert.Equal(objetoEsperado.Nome, objetoIncluido.Nome);
        Assert.Equal(objetoEsperado.QuerySql, objetoIncluido.QuerySql);
        Assert.Equal(objetoEsperado.NomeDoCampo, objetoIncluido.NomeDoCampo);
        Assert.Equal(objetoEsperado.FormularioIds, objetoIncluido.FormularioIds);
    }
}
