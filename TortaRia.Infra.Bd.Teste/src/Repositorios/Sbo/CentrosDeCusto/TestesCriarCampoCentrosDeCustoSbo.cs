/*
 * Builds a CriarCampoCentrosDeCustoSbo over two Moq mocks, one for the SAP user-field repository
 * and one for the formatted-query repository, so tests can configure and verify calls on them
 * without a database. It also provides two helpers that compare an expected user field or
 * formatted query with the one handed to a mock, property by property.
 */
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CentrosDeCusto;

using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CentrosDeCusto;

public class TestesCriarCampoCentrosDeCustoSbo
{
  private readonly Mock<ITodosOsCamposDeUsuariosDoSap> _todosOsCamposDeUsuariosDoSapMock;
  private readonly Mock<ITodasAsConsultaFormatadaDoSap> _todasAsConsultaFormatadaDoSapMock;

  private readonly ICriarCampoCentrosDeCustoSbo _criarCampoCentrosDeCustoSbo;

  /// <summary>
  /// xUnit creates a new class instance for each test, so every test gets fresh mocks with no
  /// leftover setups or recorded calls. The service receives each mock's Object, so setups added
  /// later on the mock fields still take effect inside it.
  /// </summary>
  public TestesCriarCampoCentrosDeCustoSbo()
  {
    // Mocks das dependências
    _todosOsCamposDeUsuariosDoSapMock = new Mock<ITodosOsCamposDeUsuariosDoSap>();
    _todasAsConsultaFormatadaDoSapMock = new Mock<ITodasAsConsultaFormatadaDoSap>();

    // Instância do serviço
    _criarCampoCentrosDeCustoSbo = new CriarCampoCentrosDeCustoSbo
    (
        _todosOsCamposDeUsuariosDoSapMock.Object,
        _todasAsConsultaFormatadaDoSapMock.Object
    );
  }

  /// <summary>
  /// Only these six properties are compared. Any other property of CampoDeUsuarioDoSap can differ
  /// without failing the assertion.
  /// </summary>
  private void ValidarCampoDeUsuario(CampoDeUsuarioDoSap campoEsperado, CampoDeUsuarioDoSap campoIncluido)
  {
    Assert.Equal(campoEsperado.TableID, campoIncluido.TableID);
    Assert.Equal(campoEsperado.AliasID, campoIncluido.AliasID);
    Assert.Equal(campoEsperado.Descr, campoIncluido.Descr);
    Assert.Equal(campoEsperado.Type, campoIncluido.Type);
    Assert.Equal(campoEsperado.SubType, campoIncluido.SubType);
    Assert.Equal(campoEsperado.EditSize, campoIncluido.EditSize);
  }

  /// <summary>
  /// Five properties are checked, and the first mismatch stops the comparison. Anything else on
  /// ConsultaFormatadaSap is ignored.
  /// </summary>
  private void ValidarConsultaFormatada(ConsultaFormatadaSap consultaEsperada, ConsultaFormatadaSap consultaIncluida)
  {
    Assert.Equal(consultaEsperada.Categoria, consultaIncluida.Categoria);
    Assert.Equal(consultaEsperada.Nome, consultaIncluida.Nome);
    Assert.Equal(consultaEsperada.QuerySql, consultaIncluida.QuerySql);
    Assert.Equal(consultaEsperada.NomeDoCampo, consultaIncluida.NomeDoCampo);
    Assert.Equal(consultaEsperada.FormularioIds, consultaIncluida.FormularioIds);
  }
}
