using System.Net;
using System.Text.Json;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using B1SLayer;
using Flurl.Http.Testing;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CamposDeUsuario;

/// <summary>
/// Sharing this xUnit collection makes these tests run one after another rather than in parallel,
/// which matters because they clear and reseed the same CUFD and OUTB tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDosCamposDeUsuariosDoSapSl
{
  /// <summary>
  /// Table of user field definitions that the read and existence tests seed and clear.
  /// </summary>
  private const string TabelaCufd = "CUFD";
  /// <summary>
  /// Table of user table definitions, read by ExisteTabelaDeUsuario and by CriarTabelaUsuario
  /// before it decides whether to post anything.
  /// </summary>
  private const string TabelaOutb = "OUTB";
  /// <summary>
  /// Ordinary (non-user) table used as TableID in most cases, so its rows are stored with no '@'
  /// prefix.
  /// </summary>
  private const string TabelaDeTeste = "OCRD";
  /// <summary>
  /// Fake Service Layer root. HttpTest intercepts every Flurl call, so no server at this address is
  /// contacted, and the URL assertions are built from this same string.
  /// </summary>
  private const string RaizDoServiceLayerDeTeste = "https://slserver-teste.local:50000/b1s/v1/";
  private const int IdPrimeiroCampo = 1;
  private const int IdSegundoCampo = 2;
  /// <summary>
  /// Typed as the interface, but the constructor resolves the concrete Service Layer
  /// implementation.
  /// </summary>
  private readonly ITodosOsCamposDeUsuariosDoSap _camposDeUsuario;
  private readonly IEmpresaLogada _empresaLogada;
  private readonly IBancoDeDadosParaTeste _banco;
  /// <summary>
  /// Shared holder whose ConexaoParaRetornar each write test sets to a fake connection and must
  /// reset to null, or later tests would inherit a live-looking connection.
  /// </summary>
  private readonly ServiceLayerApiConfiguravelParaTeste _serviceLayerApiConfiguravel;

  public TestesDosCamposDeUsuariosDoSapSl(TesteFixture fixture)
  {
    // xUnit builds a new instance for every test, so this runs before each test, ahead of any
    // table clearing or seeding.
    fixture.Provider.GetRequiredService<IFabricaDeMigracoes>()
      .RodarTodasMigracoes();

    // Requests the concrete class rather than the interface so that these tests exercise that
    // particular implementation.
    _camposDeUsuario = fixture.Provider.GetRequiredService<TodosOsCamposDeUsuariosDoSapSl>()
      ?? throw new Exception("Serviço TodosOsCamposDeUsuariosDoSapSl não encontrado");
    _empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
    _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    _serviceLayerApiConfiguravel = fixture.Provider.GetRequiredService<ServiceLayerApiConfiguravelParaTeste>();
  }

  /// <summary>
  /// Builds a connection whose login delegate returns a fixed session cookie string instead of
  /// contacting a server, so calls made through it reach the HttpTest fake.
  /// </summary>
  private static SLConnection ObterConexaoDeTesteComSessaoValida()
  {
    return new SLConnection(RaizDoServiceLayerDeTeste, _ => "B1SESSION=sessao-teste;ROUTEID=.node1;path=/", 30, 1);
  }

  [Fact]
  public void Deve_ser_possivel_obter_todos_os_campos_de_usuario_de_uma_tabela()
  {
    // Three rows are seeded, two for OCRD and one for OITM; filtering on OCRD must return exactly
    // the two OCRD rows.
    _banco.LimparTabela(TabelaCufd);
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 1, "CampoUm"));
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 2, "CampoDois"));
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd("OITM", 1, "CampoOutraTab"));

    List<CampoDeUsuarioDoSap> campos = _camposDeUsuario.ObterTodos(_empresaLogada, [TabelaDeTeste]);

    Assert.Equal(2, campos.Count);
    Assert.All(campos, campo => Assert.Equal(TabelaDeTeste, campo.TableID));
  }

  [Fact]
  public void Deve_retornar_lista_vazia_quando_a_tabela_nao_possui_campos_de_usuario()
  {
    _banco.LimparTabela(TabelaCufd);
    // The only row belongs to another table, so an OCRD query must come back empty rather than
    // fall back to other tables.
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd("OITM", 1, "CampoOutraTab"));

    List<CampoDeUsuarioDoSap> campos = _camposDeUsuario.ObterTodos(_empresaLogada, [TabelaDeTeste]);

    Assert.Empty(campos);
  }

  [Fact]
  public void Deve_retornar_lista_vazia_quando_nenhuma_tabela_e_informada()
  {
    _banco.LimparTabela(TabelaCufd);
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 1, "CampoUm"));
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 2, "CampoDois"));

    // Rows for OCRD exist, yet calling without a table list must return nothing instead of every
    // field.
    List<CampoDeUsuarioDoSap> campos = _camposDeUsuario.ObterTodos(_empresaLogada);

    Assert.Empty(campos);
  }

  [Fact]
  public void Deve_confirmar_que_um_campo_de_usuario_existe_informando_o_prefixo_U()
  {
    _banco.LimparTabela(TabelaCufd);
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 1, "CampoTeste"));

    // The row stores the alias without a prefix ("CampoTeste") while the query passes
    // "U_CampoTeste"; the existence check must still match the two.
    bool existe = _camposDeUsuario.ExisteCampo(_empresaLogada, TabelaDeTeste, "U_CampoTeste");

    Assert.True(existe);
  }

  [Fact]
  public void Deve_confirmar_que_um_campo_de_usuario_nao_existe()
  {
    _banco.LimparTabela(TabelaCufd);

    // CUFD is left empty, so any match here would mean the check is reading data other than the
    // seeded table.
    bool existe = _camposDeUsuario.ExisteCampo(_empresaLogada, TabelaDeTeste, "U_CampoInexistente");

    Assert.False(existe);
  }

  [Fact]
  public void Deve_confirmar_que_os_campos_existem_para_uma_tabela_padrao()
  {
    _banco.LimparTabela(TabelaCufd);
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 1, "CampoTeste"));

    CampoDeUsuarioDoSap referencia = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoTeste",
      TabelaDeUsuario = false
    };

    // A null company is passed, so the lookup has to work without an explicit company.
    bool existe = _camposDeUsuario.ExisteCampos(null, referencia);

    Assert.True(existe);
  }

  [Fact]
  public void Deve_confirmar_que_os_campos_existem_para_uma_tabela_de_usuario_prefixada_com_arroba()
  {
    _banco.LimparTabela(TabelaCufd);
    // The row's table is stored as "@TABTESTE" while the reference below says "TABTESTE" with
    // TabelaDeUsuario true; the check must add the '@' to match.
    _banco.Inserir(
      TabelaCufd,
      DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd("@TABTESTE", campoId: 1, alias: "CampoTeste"));

    CampoDeUsuarioDoSap referencia = new()
    {
      TableID = "TABTESTE",
      AliasID = "CampoTeste",
      TabelaDeUsuario = true
    };

    bool existe = _camposDeUsuario.ExisteCampos(null, referencia);

    Assert.True(existe);
  }

  [Fact]
  public void Deve_confirmar_que_os_campos_nao_existem_quando_o_alias_nao_confere()
  {
    _banco.LimparTabela(TabelaCufd);
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 1, "CampoTeste"));

    CampoDeUsuarioDoSap referencia = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "OutroCampo",
      TabelaDeUsuario = false
    };

    // Same table, different alias: a table-only match must not count as the field existing.
    bool existe = _camposDeUsuario.ExisteCampos(null, referencia);

    Assert.False(existe);
  }

  [Fact]
  public void Deve_confirmar_que_os_campos_existem_informando_uma_empresa_local_nao_nula()
  {
    _banco.LimparTabela(TabelaCufd);
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 1, "CampoTeste"));

    // The company carries the logged company's database, so the lookup must reach the same data as
    // the null-company case.
    EmpresaLocal empresaLocal = new()
    {
      BancoDeDados = _empresaLogada.CompanyDb,
      CodigoDaFilial = 1,
      NomeDaEmpresa = "Empresa Informada"
    };
    CampoDeUsuarioDoSap referencia = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoTeste",
      TabelaDeUsuario = false
    };

    bool existe = _camposDeUsuario.ExisteCampos(empresaLocal, referencia);

    Assert.True(existe);
  }

  [Fact]
  public void Deve_confirmar_que_uma_tabela_de_usuario_existe()
  {
    _banco.LimparTabela(TabelaOutb);
    // OUTB stores the name without '@' ("TABTESTE") while the lookup passes "@TABTESTE", so the
    // check must reconcile the two forms.
    _banco.Inserir(TabelaOutb, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaOutb("TABTESTE"));

    bool existe = _camposDeUsuario.ExisteTabelaDeUsuario("@TABTESTE");

    Assert.True(existe);
  }

  [Fact]
  public void Deve_confirmar_que_uma_tabela_de_usuario_nao_existe()
  {
    _banco.LimparTabela(TabelaOutb);

    bool existe = _camposDeUsuario.ExisteTabelaDeUsuario("@TABINEXISTENTE");

    Assert.False(existe);
  }

  [Fact]
  public void Nao_deve_tentar_criar_uma_tabela_de_usuario_que_ja_existe()
  {
    _banco.LimparTabela(TabelaOutb);
    _banco.Inserir(TabelaOutb, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaOutb("TABTESTE"));

    // No connection is configured here, so passing without an exception means the existing table
    // stopped the method before any Service Layer call.
    Exception? ex = Record.Exception(
      () => _camposDeUsuario.CriarTabelaUsuario("TABTESTE", "Descrição de teste"));

    Assert.Null(ex);
  }

  [Fact]
  public void Deve_lancar_excecao_ao_tentar_criar_uma_tabela_de_usuario_que_ainda_nao_existe_pois_o_service_layer_nao_esta_configurado()
  {
    // The table is missing and no fake connection is set, so creation has no working Service Layer
    // to use and must throw.
    EmpresaLocal empresaLocal = new()
    {
      BancoDeDados = _empresaLogada.CompanyDb,
      CodigoDaFilial = 1,
      NomeDaEmpresa = "Empresa Informada"
    };
    _banco.LimparTabela(TabelaOutb);

    Assert.ThrowsAny<Exception>(() =>
      _camposDeUsuario.CriarTabelaUsuario("TABTESTE", "Descrição de teste", empresaLocal));
  }

  [Fact]
  public void Deve_criar_uma_tabela_de_usuario_quando_nao_possui_e_o_service_layer_responde_com_sucesso()
  {
    _banco.LimparTabela(TabelaOutb);

    using HttpTest httpTest = new();
    // Every intercepted request gets an HTTP 200 with an empty JSON body, enough for the create
    // call to count as successful.
    httpTest.RespondWithJson(new EmptyResponse(), (int)HttpStatusCode.OK);

    _serviceLayerApiConfiguravel.ConexaoParaRetornar = ObterConexaoDeTesteComSessaoValida();

    try
    {
      _camposDeUsuario.CriarTabelaUsuario("TABTESTE", "Descrição de teste");

      // Checks that the missing table led to a POST to the UserTablesMD resource under the fake
      // root.
      httpTest.ShouldHaveCalled($"{RaizDoServiceLayerDeTeste}UserTablesMD")
        .WithVerb(HttpMethod.Post);
    }
    finally
    {
      // Reset in finally so a failed assertion still leaves no connection behind for the next
      // test.
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  [Fact]
  public void Nao_deve_tentar_incluir_um_campo_de_usuario_que_ja_existe()
  {
    _banco.LimparTabela(TabelaCufd);
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, 1, "CampoTeste"));

    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoTeste",
      TabelaDeUsuario = false
    };

    // Called with no connection configured; it returns normally only because the field already
    // exists in CUFD.
    _camposDeUsuario.Incluir(null, campo);

    // Checks the table afterwards so that a duplicate row or a removed row would both fail the
    // test.
    List<CampoDeUsuarioDoSap> camposDoBanco = _banco.ObterTodos<CampoDeUsuarioDoSap>();
    Assert.Single(camposDoBanco, c => c.TableID == TabelaDeTeste && c.AliasID == "CampoTeste");
  }

  [Fact]
  public void Deve_lancar_excecao_ao_tentar_incluir_um_campo_de_usuario_que_ainda_nao_existe()
  {
    _banco.LimparTabela(TabelaCufd);

    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoNovo",
      TabelaDeUsuario = false
    };

    // The field is missing and no connection is set, so inclusion must fail rather than silently
    // do nothing.
    Assert.ThrowsAny<Exception>(() => _camposDeUsuario.Incluir(null, campo));
  }

  [Fact]
  public void Deve_incluir_um_campo_de_usuario_quando_nao_possui_e_o_service_layer_responde_com_sucesso()
  {
    _banco.LimparTabela(TabelaCufd);

    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoNovo",
      TabelaDeUsuario = false
    };

    using HttpTest httpTest = new();
    httpTest.RespondWithJson(new EmptyResponse(), (int)HttpStatusCode.OK);

    _serviceLayerApiConfiguravel.ConexaoParaRetornar = ObterConexaoDeTesteComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      // The resource constant is declared lower in the class; C# constants can be used anywhere in
      // their class.
      httpTest.ShouldHaveCalled($"{RaizDoServiceLayerDeTeste}{RecursoDeCamposDeUsuario}")
        .WithVerb(HttpMethod.Post);
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  [Fact]
  public void Deve_lancar_excecao_ao_tentar_incluir_um_campo_de_usuario_com_subtipo_e_valores_adicionais()
  {
    _banco.LimparTabela(TabelaCufd);

    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoRico",
      TabelaDeUsuario = false,
      Type = TiposDeCamposDoSap.db_Numeric,
      SubType = SubTiposDeCamposDoSap.st_Percentage,
      LinkedTo = "OITM",
      ValorPadrao = "0",
      EditSize = 10,
      LinkedSystemObject = 2,
      ValoresValidos = new Dictionary<string, string>
      {
        ["1"] = "Um",
        ["2"] = "Dois"
      }
    };

    // Even a fully populated field throws when there is no connection, so the optional values do
    // not bypass the Service Layer step.
    Assert.ThrowsAny<Exception>(() => _camposDeUsuario.Incluir(null, campo));
  }

  /// <summary>
  /// JSON property names and the resource name shared by the payload assertions and the helpers
  /// below.
  /// </summary>
  private const string TamanhoDeEditacao = "EditSize";
  private const string NomeDaTabela = "TableName";
  private const string Nome = "Name";
  private const string RecursoDeCamposDeUsuario = "UserFieldsMD";

  [Fact]
  public void Deve_montar_o_json_correto_ao_incluir_um_campo_de_usuario_com_subtipo_e_valores_adicionais()
  {
    _banco.LimparTabela(TabelaCufd);

    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoRico",
      TabelaDeUsuario = false,
      Type = TiposDeCamposDoSap.db_Numeric,
      SubType = SubTiposDeCamposDoSap.st_Percentage,
      LinkedTo = "OITM",
      ValorPadrao = "0",
      EditSize = 10,
      LinkedSystemObject = 2,
      ValoresValidos = new Dictionary<string, string>
      {
        ["1"] = "Um",
        ["2"] = "Dois"
      }
    };

    using HttpTest httpTest = new();
    httpTest.RespondWithJson(new EmptyResponse(), (int)HttpStatusCode.OK);

    _serviceLayerApiConfiguravel.ConexaoParaRetornar = ObterConexaoDeTesteComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      // Takes the last logged call whose path ends in UserFieldsMD and reads the request body it
      // sent.
      string json = httpTest.CallLog
        .Last(c => c.HttpRequestMessage.RequestUri!.AbsolutePath.EndsWith(RecursoDeCamposDeUsuario))
        .RequestBody!;

      JsonElement raiz = JsonDocument.Parse(json).RootElement;

      // Enums travel as their member names. LinkedTo becomes LinkedTable, ValorPadrao becomes
      // DefaultValue, and ValoresValidos becomes the ValidValuesMD array of Value/Description
      // pairs.
      Assert.Equal("db_Numeric", raiz.GetProperty("Type").GetString());
      Assert.Equal("st_Percentage", raiz.GetProperty("SubType").GetString());
      Assert.Equal("OITM", raiz.GetProperty("LinkedTable").GetString());
      Assert.Equal("0", raiz.GetProperty("DefaultValue").GetString());
      Assert.Equal(10, raiz.GetProperty(TamanhoDeEditacao).GetInt32());
      Assert.Equal(2, raiz.GetProperty("LinkedSystemObject").GetInt32());

      JsonElement valoresValidos = raiz.GetProperty("ValidValuesMD");
      // Two dictionary entries produce two array elements; the first is expected to be Value "1"
      // with Description "Um".
      Assert.Equal(2, valoresValidos.GetArrayLength());
      Assert.Equal("1", valoresValidos[0].GetProperty("Value").GetString());
      Assert.Equal("Um", valoresValidos[0].GetProperty("Description").GetString());
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  /// <summary>
  /// Each case pairs an enum member with the exact string expected in the Type property.
  /// </summary>
  [Theory]
  [InlineData(TiposDeCamposDoSap.db_Alpha, "db_Alpha")]
  [InlineData(TiposDeCamposDoSap.db_Date, "db_Date")]
  [InlineData(TiposDeCamposDoSap.db_Float, "db_Float")]
  [InlineData(TiposDeCamposDoSap.db_Memo, "db_Memo")]
  [InlineData(TiposDeCamposDoSap.db_Numeric, "db_Numeric")]
  public void Deve_montar_o_json_com_o_Type_correto_para_cada_valor_do_enum(
    TiposDeCamposDoSap tipo, string tipoEsperado)
  {
    _banco.LimparTabela(TabelaCufd);

    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoTipo",
      TabelaDeUsuario = false,
      Type = tipo
    };

    using HttpTest httpTest = new();
    httpTest.RespondWithJson(new EmptyResponse(), (int)HttpStatusCode.OK);

    _serviceLayerApiConfiguravel.ConexaoParaRetornar = ObterConexaoDeTesteComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      string json = httpTest.CallLog
        .Last(c => c.HttpRequestMessage.RequestUri!.AbsolutePath.EndsWith(RecursoDeCamposDeUsuario))
        .RequestBody!;

      JsonElement raiz = JsonDocument.Parse(json).RootElement;

      Assert.Equal(tipoEsperado, raiz.GetProperty("Type").GetString());
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  [Fact]
  public void Deve_retornar_db_Alpha_quando_o_Type_nao_mapeado_cair_no_default()
  {
    _banco.LimparTabela(TabelaCufd);

    // An integer with no mapping is cast to the enum; the payload must still send db_Alpha as Type
    // instead of failing.
    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoTipoInvalido",
      TabelaDeUsuario = false,
      Type = (TiposDeCamposDoSap)9999
    };

    using HttpTest httpTest = new();
    httpTest.RespondWithJson(new EmptyResponse(), (int)HttpStatusCode.OK);

    _serviceLayerApiConfiguravel.ConexaoParaRetornar = ObterConexaoDeTesteComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      string json = httpTest.CallLog
        .Last(c => c.HttpRequestMessage.RequestUri!.AbsolutePath.EndsWith(RecursoDeCamposDeUsuario))
        .RequestBody!;

      JsonElement raiz = JsonDocument.Parse(json).RootElement;

      Assert.Equal("db_Alpha", raiz.GetProperty("Type").GetString());
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  /// <summary>
  /// Each case pairs a subtype member with the exact string expected in SubType; Type is fixed at
  /// db_Numeric for all of them.
  /// </summary>
  [Theory]
  [InlineData(SubTiposDeCamposDoSap.st_Address, "st_Address")]
  [InlineData(SubTiposDeCamposDoSap.st_Image, "st_Image")]
  [InlineData(SubTiposDeCamposDoSap.st_Link, "st_Link")]
  [InlineData(SubTiposDeCamposDoSap.st_Measurement, "st_Measurement")]
  [InlineData(SubTiposDeCamposDoSap.st_Percentage, "st_Percentage")]
  [InlineData(SubTiposDeCamposDoSap.st_Phone, "st_Phone")]
  [InlineData(SubTiposDeCamposDoSap.st_Price, "st_Price")]
  [InlineData(SubTiposDeCamposDoSap.st_Quantity, "st_Quantity")]
  [InlineData(SubTiposDeCamposDoSap.st_Rate, "st_Rate")]
  [InlineData(SubTiposDeCamposDoSap.st_Sum, "st_Sum")]
  [InlineData(SubTiposDeCamposDoSap.st_Time, "st_Time")]
  public void Deve_montar_o_json_com_o_SubType_correto_para_cada_valor_do_enum(
    SubTiposDeCamposDoSap subTipo, string subTipoEsperado)
  {
    _banco.LimparTabela(TabelaCufd);

    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoSubTipo",
      TabelaDeUsuario = false,
      Type = TiposDeCamposDoSap.db_Numeric,
      SubType = subTipo
    };

    using HttpTest httpTest = new();
    httpTest.RespondWithJson(new EmptyResponse(), (int)HttpStatusCode.OK);

    _serviceLayerApiConfiguravel.ConexaoParaRetornar = ObterConexaoDeTesteComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      string json = httpTest.CallLog
        .Last(c => c.HttpRequestMessage.RequestUri!.AbsolutePath.EndsWith(RecursoDeCamposDeUsuario))
        .RequestBody!;

      JsonElement raiz = JsonDocument.Parse(json).RootElement;

      Assert.Equal(subTipoEsperado, raiz.GetProperty("SubType").GetString());
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  [Fact]
  public void Deve_retornar_st_None_quando_o_SubType_nao_mapeado_cair_no_default()
  {
    _banco.LimparTabela(TabelaCufd);

    // An integer with no mapping is cast to the subtype enum; the payload must fall back to
    // st_None.
    CampoDeUsuarioDoSap campo = new()
    {
      TableID = TabelaDeTeste,
      AliasID = "CampoSubTipoInvalido",
      TabelaDeUsuario = false,
      Type = TiposDeCamposDoSap.db_Numeric,
      SubType = (SubTiposDeCamposDoSap)9999
    };

    using HttpTest httpTest = new();
    httpTest.RespondWithJson(new EmptyResponse(), (int)HttpStatusCode.OK);

    _serviceLayerApiConfiguravel.ConexaoParaRetornar = ObterConexaoDeTesteComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      string json = httpTest.CallLog
        .Last(c => c.HttpRequestMessage.RequestUri!.AbsolutePath.EndsWith(RecursoDeCamposDeUsuario))
        .RequestBody!;

      JsonElement raiz = JsonDocument.Parse(json).RootElement;

      Assert.Equal("st_None", raiz.GetProperty("SubType").GetString());
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  [Fact]
  public void Deve_enviar_o_tamanho_de_edicao_quando_informado_e_diferente_de_zero()
  {
    _banco.LimparTabela(TabelaCufd);

    // The helper builds a field with only the required values plus the edit size, so EditSize is
    // the only optional value under test.
    CampoDeUsuarioDoSap campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
      "CampoNovo", TabelaDeTeste, false, tamanhoDeEdicao: 10);

    using HttpTest httpTest = SimularServiceLayerComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      JsonElement raiz = ObterCampoEnviadoAoServiceLayer(httpTest);

      // A size of 10 must appear in the payload as EditSize.
      Assert.Equal((short)10, raiz.GetProperty(TamanhoDeEditacao).GetInt16());
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  /// <summary>
  /// Both null and zero count as no size, and in both cases EditSize must be left out of the JSON
  /// entirely rather than sent as 0.
  /// </summary>
  [Theory]
  [InlineData(null)]
  [InlineData((short)0)]
  public void Nao_deve_enviar_o_tamanho_de_edicao_quando_nao_informado_ou_igual_a_zero(short? tamanhoDeEdicao)
  {
    _banco.LimparTabela(TabelaCufd);

    CampoDeUsuarioDoSap campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
      "CampoNovo", TabelaDeTeste, false, tamanhoDeEdicao);

    using HttpTest httpTest = SimularServiceLayerComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      JsonElement raiz = ObterCampoEnviadoAoServiceLayer(httpTest);

      // TryGetProperty returns false when the property is absent, which is the only outcome this
      // test accepts.
      Assert.False(raiz.TryGetProperty(TamanhoDeEditacao, out _));
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  [Fact]
  public void Nao_deve_enviar_o_campo_de_tabela_de_usuario_que_ja_existe_com_o_prefixo_arroba()
  {
    _banco.LimparTabela(TabelaCufd);
    // An existing field is stored under "@TABTESTE", and the request below names "TABTESTE" as a
    // user table, so the prefixed row must be found.
    _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd("@TABTESTE", 1, "CampoExistente"));

    CampoDeUsuarioDoSap campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
      "CampoExistente", "TABTESTE", true);

    using HttpTest httpTest = SimularServiceLayerComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      // A fake connection is available here, so the absence of a call shows the existence check,
      // not a missing connection, stopped the request.
      httpTest.ShouldNotHaveCalled($"{RaizDoServiceLayerDeTeste}{RecursoDeCamposDeUsuario}");
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  [Fact]
  public void Deve_enviar_o_campo_de_tabela_de_usuario_com_o_nome_da_tabela_sem_o_prefixo_arroba_quando_nao_existe()
  {
    _banco.LimparTabela(TabelaCufd);

    // A missing field on user table "TABTESTE" must be posted with the table name exactly as
    // given, without '@'.
    CampoDeUsuarioDoSap campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
      "CampoNovo", "TABTESTE", true);

    using HttpTest httpTest = SimularServiceLayerComSessaoValida();

    try
    {
      _camposDeUsuario.Incluir(null, campo);

      JsonElement raiz = ObterCampoEnviadoAoServiceLayer(httpTest);

      Assert.Equal("TABTESTE", raiz.GetProperty(NomeDaTabela).GetString());
      // The alias is sent as Name unchanged; this test's row has no U_ prefix added.
      Assert.Equal(campo.AliasID, raiz.GetProperty(Nome).GetString());
    }
    finally
    {
      _serviceLayerApiConfiguravel.ConexaoParaRetornar = null;
    }
  }

  /// <summary>
  /// Creates the HTTP fake and also sets the shared connection as a side effect; callers must
  /// dispose the HttpTest and reset ConexaoParaRetornar in their own finally.
  /// </summary>
  private HttpTest SimularServiceLayerComSessaoValida()
  {
    HttpTest httpTest = new();
    httpTest.RespondWithJson(new EmptyResponse(), (int)HttpStatusCode.OK);

    _serviceLayerApiConfiguravel.ConexaoParaRetornar = ObterConexaoDeTesteComSessaoValida();

    return httpTest;
  }

  /// <summary>
  /// Parses the body of the last UserFieldsMD request; Last throws if no such request was logged,
  /// which fails the calling test.
  /// </summary>
  private static JsonElement ObterCampoEnviadoAoServiceLayer(HttpTest httpTest)
  {
    string json = httpTest.CallLog
      .Last(c => c.HttpRequestMessage.RequestUri!.AbsolutePath.EndsWith(RecursoDeCamposDeUsuario))
      .RequestBody!;

    return JsonDocument.Parse(json).RootElement;
  }
}
