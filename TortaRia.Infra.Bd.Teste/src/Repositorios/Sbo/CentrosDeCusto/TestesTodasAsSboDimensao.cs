/*
 * Integration tests for ITodasAsSboDimensao against a real test database. Each test empties the
 * ODIM table and inserts rows taken from DadosDeSboDimensaoParaTeste. It then calls ObterPor or
 * ObterTodosPor with no company, with a company naming the configured database, or with a company
 * that has no database. The result is checked against the same dictionaries after
 * ObterDimensaoEsperada maps them to SboDimensao. The constructor runs every migration before
 * resolving services, so ODIM exists before any test writes to it. The class joins the
 * TestesMigracoesERepositorios collection, so it shares that fixture and does not run in parallel
 * with other classes in the collection.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CentrosDeCusto
{
  /// <summary>
  /// The dictionary keys are ODIM column names passed straight to Inserir. The codes 1, 2 and 3 are
  /// distinct, which the Single lookups in the list tests rely on. Dimension 2 has DimActive "N",
  /// so the list tests expect inactive dimensions to be returned too.
  /// </summary>
  public static class DadosDeSboDimensaoParaTeste
  {
    /// <summary>
    /// A new list is built on each call, so one test cannot change another test's data. DimCode is
    /// boxed as int, so the (int) casts elsewhere depend on it staying an int.
    /// </summary>
    public static List<Dictionary<string, object>> ObterDimensoesParaTeste()
    {
      return
      [
        new Dictionary<string, object>
        {
          { "DimCode", 1 },
          { "DimName", "Dimensão 1" },
          { "DimActive", "Y" },
          { "DimDesc", "Descrição da Dimensão 1" }
        },
        new Dictionary<string, object>
        {
          { "DimCode", 2 },
          { "DimName", "Dimensão 2" },
          { "DimActive", "N" },
          { "DimDesc", "Descrição da Dimensão 2" }
        },
        new Dictionary<string, object>
        {
          { "DimCode", 3 },
          { "DimName", "Dimensão 3" },
          { "DimActive", "Y" },
          { "DimDesc", "Descrição da Dimensão 3" }
        }
      ];
    }
  }

  [Collection("TestesMigracoesERepositorios")]
  public class TestesTodasAsSboDimensao
  {
    private readonly ITodasAsSboDimensao _todasAsSboDimensao;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDeDados;

    /// <summary>
    /// The same table name is used for clearing and inserting, so every test reads only the rows it
    /// wrote.
    /// </summary>
    private const string TabelaDimensao = "ODIM";

    public TestesTodasAsSboDimensao(TesteFixture fixture)
    {
      // Running the migrations here means they run once per test instance, before any repository
      // or database service is used.
      IFabricaDeMigracoes fabricaDeMigracoes = fixture.Provider.GetRequiredService<IFabricaDeMigracoes>();
      fabricaDeMigracoes.RodarTodasMigracoes();

      // GetRequiredService already throws when the service is not registered. The ?? branch only
      // fires if a registration yields null.
      _todasAsSboDimensao = fixture.Provider.GetRequiredService<ITodasAsSboDimensao>() ??
                             throw new Exception("Serviço ITodasAsSboDimensao não encontrado");

      _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>() ??
               throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");

      // The fixture's company database name fills EmpresaLocal.BancoDeDados in the company tests.
      // A null CompanyDb stops construction here.
      _bancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb ??
                      throw new Exception("CompanyDb não configurado");
    }

    /// <summary>
    /// Teste para verificar se é possível obter uma dimensão pelo código.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_Dimensao_pelo_Codigo()
    {
      // Arrange
      Dictionary<string, object> dimensaoParaTeste = DadosDeSboDimensaoParaTeste.ObterDimensoesParaTeste().First();
      int codigoDaDimensao = (int)dimensaoParaTeste["DimCode"];

      SboDimensao dimensaoEsperada = ObterDimensaoEsperada(dimensaoParaTeste);

      // Clearing first removes rows left by earlier tests in the shared database, so the lookup
      // can only find the row inserted below.
      _banco.LimparTabela(TabelaDimensao);
      _banco.Inserir(TabelaDimensao, dimensaoParaTeste);

      // Act
      SboDimensao? resultado = _todasAsSboDimensao.ObterPor(codigoDaDimensao);

      // Assert
      Assert.NotNull(resultado);
      ValidarDimensao(dimensaoEsperada, resultado);
    }

    /// <summary>
    /// Teste para verificar se é possível obter uma dimensão pelo código informando a EmpresaLocal com BancoDeDados preenchido.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_Dimensao_pelo_Codigo_informando_a_EmpresaLocal()
    {
      // Arrange
      Dictionary<string, object> dimensaoParaTeste = DadosDeSboDimensaoParaTeste.ObterDimensoesParaTeste().First();
      int codigoDaDimensao = (int)dimensaoParaTeste["DimCode"];

      SboDimensao dimensaoEsperada = ObterDimensaoEsperada(dimensaoParaTeste);

      // The company names the same database the test helper writes to, so the inserted row should
      // be visible through this overload.
      EmpresaLocal empresaLocal = new()
      {
        BancoDeDados = _bancoDeDados
      };

      _banco.LimparTabela(TabelaDimensao);
      _banco.Inserir(TabelaDimensao, dimensaoParaTeste);

      // Act
      SboDimensao? resultado = _todasAsSboDimensao.ObterPor(codigoDaDimensao, empresaLocal);

      // Assert
      Assert.NotNull(resultado);
      ValidarDimensao(dimensaoEsperada, resultado);
    }

    /// <summary>
    /// Teste para verificar se é possível obter uma dimensão pelo código informando a EmpresaLocal sem BancoDeDados.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_Dimensao_pelo_Codigo_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
      // Arrange
      Dictionary<string, object> dimensaoParaTeste = DadosDeSboDimensaoParaTeste.ObterDimensoesParaTeste().First();
      int codigoDaDimensao = (int)dimensaoParaTeste["DimCode"];

      SboDimensao dimensaoEsperada = ObterDimensaoEsperada(dimensaoParaTeste);

      // BancoDeDados is left unset. The test expects the repository still to reach the same data
      // as the overload that takes no company.
      EmpresaLocal empresaLocal = new();

      _banco.LimparTabela(TabelaDimensao);
      _banco.Inserir(TabelaDimensao, dimensaoParaTeste);

      // Act
      SboDimensao? resultado = _todasAsSboDimensao.ObterPor(codigoDaDimensao, empresaLocal);

      // Assert
      Assert.NotNull(resultado);
      ValidarDimensao(dimensaoEsperada, resultado);
    }

    /// <summary>
    /// Teste para verificar se é possível obter uma dimensão nula ao buscar pelo código de uma dimensão inexistente.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_Dimensao_nula_ao_buscar_por_Codigo_inexistente()
    {
      // Arrange
      Dictionary<string, object> dimensaoParaTeste = DadosDeSboDimensaoParaTeste.ObterDimensoesParaTeste().First();
      // The seeded codes are 1 to 3, so -1 never matches. A row is still inserted, so a null
      // result comes from the code filter rather than from an empty table.
      int codigoInexistente = -1;

      _banco.LimparTabela(TabelaDimensao);
      _banco.Inserir(TabelaDimensao, dimensaoParaTeste);

      // Act
      SboDimensao? resultado = _todasAsSboDimensao.ObterPor(codigoInexistente);

      // Assert
      Assert.Null(resultado);
    }

    /// <summary>
    /// Teste para verificar se é possível obter todas as Dimensões.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_Todas_as_Dimensoes()
    {
      // Arrange
      List<Dictionary<string, object>> dimensoesParaTeste = DadosDeSboDimensaoParaTeste
        .ObterDimensoesParaTeste();

      _banco.LimparTabela(TabelaDimensao);
      // All three rows are inserted, including the inactive dimension 2.
      dimensoesParaTeste.ForEach(dimensao => _banco.Inserir(TabelaDimensao, dimensao));

      // Act
      List<SboDimensao> resultado = _todasAsSboDimensao.ObterTodosPor();

      // Assert
      Assert.NotNull(resultado);
      // The expected count is 3, so a query that filtered on DimActive would return 2 and fail
      // here.
      Assert.Equal(dimensoesParaTeste.Count, resultado.Count);

      foreach (var dimensaoParaTeste in dimensoesParaTeste)
      {
        SboDimensao dimensaoEsperada = ObterDimensaoEsperada(dimensaoParaTeste);
        // Matching by Codigo makes the test independent of result order. Single throws if a code
        // is missing or appears twice.
        SboDimensao dimensaoIncluida = resultado.Single(x => x.Codigo == dimensaoEsperada.Codigo);
        ValidarDimensao(dimensaoEsperada, dimensaoIncluida);
      }
    }

    /// <summary>
    /// Teste para verificar se é possível obter todas as Dimensões informando a EmpresaLocal.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_Todas_as_Dimensoes_informando_a_EmpresaLocal()
    {
      // Arrange
      List<Dictionary<string, object>> dimensoesParaTeste = DadosDeSboDimensaoParaTeste
        .ObterDimensoesParaTeste();

      EmpresaLocal empresaLocal = new()
      {
        BancoDeDados = _bancoDeDados
      };

      _banco.LimparTabela(TabelaDimensao);
      dimensoesParaTeste.ForEach(dimensao => _banco.Inserir(TabelaDimensao, dimensao));

      // Act
      List<SboDimensao> resultado = _todasAsSboDimensao.ObterTodosPor(empresaLocal);

      // Assert
      Assert.NotNull(resultado);
      // Same count check as the test without a company, now through the overload that takes a
      // company naming the configured database.
      Assert.Equal(dimensoesParaTeste.Count, resultado.Count);

      foreach (var dimensaoParaTeste in dimensoesParaTeste)
      {
        SboDimensao dimensaoEsperada = ObterDimensaoEsperada(dimensaoParaTeste);
        SboDimensao dimensaoIncluida = resultado.Single(x => x.Codigo == dimensaoEsperada.Codigo);
        ValidarDimensao(dimensaoEsperada, dimensaoIncluida);
      }
    }

    /// <summary>
    /// Teste para verificar se é possível obter todas as Dimensões quando a EmpresaLocal é informada sem BancoDeDados.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_Todas_as_Dimensoes_quando_EmpresaLocal_informada_sem_BancoDeDados()
    {
      // Arrange
      List<Dictionary<string, object>> dimensoesParaTeste = DadosDeSboDimensaoParaTeste.ObterDimensoesParaTeste();

      EmpresaLocal empresaLocal = new();

      _banco.LimparTabela(TabelaDimensao);
      dimensoesParaTeste.ForEach(dimensao => _banco.Inserir(TabelaDimensao, dimensao));

      // Act
      List<SboDimensao> resultado = _todasAsSboDimensao.ObterTodosPor(empresaLocal);

      // Assert
      Assert.NotNull(resultado);
      // A company with no database must still yield all three dimensions, inactive one included.
      Assert.Equal(dimensoesParaTeste.Count, resultado.Count);

      foreach (var dimensaoParaTeste in dimensoesParaTeste)
      {
        SboDimensao dimensaoEsperada = ObterDimensaoEsperada(dimensaoParaTeste);
        SboDimensao dimensaoIncluida = resultado.Single(x => x.Codigo == dimensaoEsperada.Codigo);
        ValidarDimensao(dimensaoEsperada, dimensaoIncluida);
      }
    }

    /// <summary>
    /// Obtém a dimensão esperada a partir dos dados de teste.
    /// </summary>
    /// <param name="dimensaoParaTeste">Dicionário contendo os dados da dimensão.</param>
    /// <returns>A dimensão esperada.</returns>
    private static SboDimensao ObterDimensaoEsperada(Dictionary<string, object> dimensaoParaTeste)
    {
      // For the first dictionary this produces Codigo 1, Nome "Dimensão 1", Ativo "Y" and
      // Descricao "Descrição da Dimensão 1". ToString is used because the values are stored as
      // object.
      return new SboDimensao
      {
        Codigo = (int)dimensaoParaTeste["DimCode"],
        Nome = dimensaoParaTeste["DimName"].ToString()!,
        Ativo = dimensaoParaTeste["DimActive"].ToString()!,
        Descricao = dimensaoParaTeste["DimDesc"].ToString()!
      };
    }

    /// <summary>
    /// Valida se a dimensão esperada corresponde à dimensão obtida.
    /// </summary>
    /// <param name="dimensaoEsperada">Dimensão esperada.</param>
    /// <param name="resultado">Dimensão obtida.</param>
    private void ValidarDimensao(SboDimensao dimensaoEsperada, SboDimensao resultado)
    {
      // All four mapped properties are compared, including Ativo as the raw "Y"/"N" string.
      Assert.Equal(dimensaoEsperada.Codigo, resultado.Codigo);
      Assert.Equal(dimensaoEsperada.Nome, resultado.Nome);
      Assert.Equal(dimensaoEsperada.Ativo, resultado.Ativo);
      Assert.Equal(dimensaoEsperada.Descricao, resultado.Descricao);
    }
  }
}
