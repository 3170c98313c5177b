/*
 * Integration tests for the cobrança file repository, run against the database supplied by the
 * shared fixture. Tests that need rows first empty IV_IB_Archive through the test database helper
 * and insert rows built by DadosDeArquivoCobrancaParaTeste. They then call the repository and
 * check the result either through the repository or by reading back directly with the helper.
 * Tests that write files use a fresh temporary directory and delete it in a finally block.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Arquivos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Arquivos;

/// <summary>
/// Tests in the same xUnit collection share the fixture and do not run in parallel, which matters
/// here because they all clear and refill the same table.
/// </summary>
[Xunit.Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsDeArquivosCobranca
{
  private const string Tabela = "IV_IB_Archive";
  private readonly ITodosOsDeArquivosCobranca _repositorio;
  private readonly IBancoDeDadosParaTeste _banco;
  /// <summary>
  /// Name of the database that every direct helper call targets, read once from the addon database
  /// service.
  /// </summary>
  private readonly string _bancoDoAddon;

  public TestesDeTodosOsDeArquivosCobranca(TesteFixture fixture)
  {
    _repositorio = fixture.Provider.GetRequiredService<ITodosOsDeArquivosCobranca>();
    _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
  }

  [Xunit.Fact]
  public void Deve_incluir_arquivo()
  {
    // Clearing the table first keeps the test independent of rows left behind by other tests.
    LimparTabela();
    var arquivo = DadosDeArquivoCobrancaParaTeste.ObterArquivo();

    var quantidade = _repositorio.Incluir(arquivo);

    // Only checks that Incluir reports at least one affected row; it does not read the row back.
    Xunit.Assert.True(quantidade > 0);
  }

  [Xunit.Fact]
  public void Deve_obter_arquivo_por_codigo()
  {
    var arquivo = InserirArquivo();

    var doBanco = _repositorio.ObterPor(arquivo.Codigo);

    ValidarArquivoCobranca(arquivo, doBanco!);
  }

  [Xunit.Fact]
  public void Deve_obter_todos_os_arquivos()
  {
    InserirTresArquivos();

    var arquivos = _repositorio.ObterTodos();

    // The count is exactly 3 only because InserirTresArquivos clears the table before inserting.
    Xunit.Assert.Equal(3, arquivos.Count);
  }

  [Xunit.Fact]
  public void Deve_obter_arquivos_pelos_codigos()
  {
    var arquivos = InserirTresArquivos();
    // Files are picked by name because their Codigo is assigned by the database: the insertion
    // dictionary carries no code.
    var arquivoA = arquivos.First(x => x.Nome == DadosDeArquivoCobrancaParaTeste.NomeArquivoRemessaA);
    var arquivoRetorno = arquivos.First(x => x.Nome == DadosDeArquivoCobrancaParaTeste.NomeArquivoRetorno);

    var selecionados = _repositorio.ObterTodosPor([arquivoA.Codigo, arquivoRetorno.Codigo]);

    Xunit.Assert.Equal(2, selecionados.Count);
  }

  [Xunit.Fact]
  public void Deve_atualizar_arquivo()
  {
    var arquivo = InserirArquivo();
    arquivo.Nome = "remessa-atualizada.txt";

    _repositorio.Atualizar(arquivo);

    // The row is read back through the helper rather than the repository, so the check does not
    // depend on the repository's own read path.
    var doBanco = _banco.ObterPor<ArquivoCobranca>(x => x.Codigo == arquivo.Codigo, _bancoDoAddon);
    ValidarArquivoCobranca(arquivo, doBanco!);
  }

  [Xunit.Fact]
  public void Deve_remover_arquivo()
  {
    var arquivo = InserirArquivo();

    _repositorio.Remover(arquivo);

    var doBanco = _banco.ObterPor<ArquivoCobranca>(x => x.Codigo == arquivo.Codigo, _bancoDoAddon);
    Xunit.Assert.Null(doBanco);
  }

  [Xunit.Fact]
  public void Deve_remover_arquivo_por_codigo()
  {
    var arquivo = InserirArquivo();

    _repositorio.Remover(arquivo.Codigo);

    var doBanco = _banco.ObterPor<ArquivoCobranca>(x => x.Codigo == arquivo.Codigo, _bancoDoAddon);
    Xunit.Assert.Null(doBanco);
  }

  [Xunit.Fact]
  public void Deve_remover_arquivos_pelos_codigos()
  {
    var arquivos = InserirTresArquivos();
    var arquivoA = arquivos.First(x => x.Nome == DadosDeArquivoCobrancaParaTeste.NomeArquivoRemessaA);
    var arquivoB = arquivos.First(x => x.Nome == DadosDeArquivoCobrancaParaTeste.NomeArquivoRemessaB);

    _repositorio.Remover([arquivoA.Codigo, arquivoB.Codigo]);

    var doBanco = _banco.ObterTodos<ArquivoCobranca>(_bancoDoAddon);
    // Three rows are inserted and two are removed, so exactly one must remain.
    Xunit.Assert.Single(doBanco);
  }

  [Xunit.Fact]
  public void Deve_retornar_nulo_ao_exportar_arquivo_nulo()
  {
    var caminhoDestino = Path.GetTempPath();

    var arquivoExportado = _repositorio.Exportar(null!, caminhoDestino, false, true);

    Xunit.Assert.Null(arquivoExportado);
  }

  [Xunit.Fact]
  public void Deve_exportar_arquivo_usando_codigo_no_nome()
  {
    // A GUID-named directory keeps concurrent or repeated runs from colliding, and
    // Directory.Delete with true removes it along with the exported file.
    var diretorio = Path.Combine(Path.GetTempPath(), $"arquivo-cobranca-{Guid.NewGuid():N}");
    Directory.CreateDirectory(diretorio);
    try
    {
      var arquivo = InserirArquivo();

      var caminho = _repositorio.Exportar(arquivo, diretorio, false, true);

      // With the last argument true, the expected file name is the code, an underscore and the
      // name; for example, code 5 gives "5_remessa-a.txt".
      Xunit.Assert.Equal(Path.Combine(diretorio, $"{arquivo.Codigo}_{arquivo.Nome}"), caminho);
      Xunit.Assert.Equal(arquivo.Conteudo, File.ReadAllBytes(caminho!));
    }
    finally
    {
      Directory.Delete(diretorio, true);
    }
  }

  [Xunit.Fact]
  public void Deve_exportar_arquivo_sem_usar_codigo_no_nome()
  {
    var diretorio = Path.Combine(Path.GetTempPath(), $"arquivo-cobranca-{Guid.NewGuid():N}");
    Directory.CreateDirectory(diretorio);
    try
    {
      var arquivo = InserirArquivo();

      var caminho = _repositorio.Exportar(arquivo, diretorio, false, false);

      Xunit.Assert.Equal(Path.Combine(diretorio, arquivo.Nome), caminho);
      Xunit.Assert.True(File.Exists(caminho));
    }
    finally
    {
      Directory.Delete(diretorio, true);
    }
  }

  [Xunit.Fact]
  public void Deve_substituir_arquivo_existente_ao_exportar()
  {
    var diretorio = Path.Combine(Path.GetTempPath(), $"arquivo-cobranca-{Guid.NewGuid():N}");
    Directory.CreateDirectory(diretorio);
    try
    {
      var arquivo = InserirArquivo();
      var caminhoParaSubstituir = Path.Combine(diretorio, $"{arquivo.Codigo}_{arquivo.Nome}");
      var conteudoAntigo = new byte[] { 9 };
      File.WriteAllBytes(caminhoParaSubstituir, conteudoAntigo);

      // The third argument true must replace the stale one-byte file with the stored content.
      _repositorio.Exportar(arquivo, diretorio, true, true);

      Xunit.Assert.Equal(arquivo.Conteudo, File.ReadAllBytes(caminhoParaSubstituir));
    }
    finally
    {
      Directory.Delete(diretorio, true);
    }
  }

  [Xunit.Fact]
  public void Nao_deve_regravar_arquivo_que_ja_esta_atualizado()
  {
    var diretorio = Path.Combine(Path.GetTempPath(), $"arquivo-cobranca-{Guid.NewGuid():N}");
    Directory.CreateDirectory(diretorio);
    try
    {
      var arquivo = InserirArquivo();
      var caminho = Path.Combine(diretorio, $"{arquivo.Codigo}_{arquivo.Nome}");
      var conteudoOriginal = new byte[] { 9 };
      File.WriteAllBytes(caminho, conteudoOriginal);
      // Giving the file a creation time equal to arquivo.Data, with the overwrite flag false, is
      // the case in which Exportar must leave the existing bytes {9} untouched.
      File.SetCreationTime(caminho, arquivo.Data);

      _repositorio.Exportar(arquivo, diretorio, false, true);

      Xunit.Assert.Equal(conteudoOriginal, File.ReadAllBytes(caminho));
    }
    finally
    {
      Directory.Delete(diretorio, true);
    }
  }

  [Xunit.Fact]
  public void Deve_exportar_arquivo_novo_sem_atualizar_no_banco()
  {
    var diretorio = Path.Combine(Path.GetTempPath(), $"arquivo-cobranca-{Guid.NewGuid():N}");
    Directory.CreateDirectory(diretorio);
    try
    {
      // This file is never inserted, so its Codigo keeps whatever value the domain object starts
      // with, and export must still produce a file.
      var arquivo = DadosDeArquivoCobrancaParaTeste.ObterArquivo();

      var caminho = _repositorio.Exportar(arquivo, diretorio, false, true);

      Xunit.Assert.True(File.Exists(caminho));
    }
    finally
    {
      Directory.Delete(diretorio, true);
    }
  }

  [Xunit.Fact]
  public void Deve_ler_arquivo_do_disco()
  {
    var caminho = Path.Combine(Path.GetTempPath(), $"arquivo-cobranca-{Guid.NewGuid():N}.txt");
    var conteudo = new byte[] { 4, 5, 6 };
    try
    {
      File.WriteAllBytes(caminho, conteudo);
      // The creation time is captured right after writing, because LerArquivo is expected to
      // report exactly this value as Data.
      var data = File.GetCreationTime(caminho);

      var arquivo = _repositorio.LerArquivo(caminho);

      Xunit.Assert.Equal(Path.GetFileName(caminho), arquivo.Nome);
      Xunit.Assert.Equal(data, arquivo.Data);
      Xunit.Assert.Equal(".txt", arquivo.Tipo);
      Xunit.Assert.Equal(conteudo, arquivo.ConteudoMemoryStream.ToArray());
    }
    finally
    {
      File.Delete(caminho);
    }
  }

  [Xunit.Fact]
  public void Deve_lancar_erro_ao_ler_arquivo_inexistente()
  {
    var caminho = Path.Combine(Path.GetTempPath(), $"arquivo-cobranca-{Guid.NewGuid():N}.txt");

    // Record.Exception captures the thrown exception instead of failing the test, so its message
    // can be checked for the missing path.
    var erro = Xunit.Record.Exception(() => _repositorio.LerArquivo(caminho));

    Xunit.Assert.NotNull(erro);
    Xunit.Assert.Contains(caminho, erro!.Message);
  }

  [Xunit.Fact]
  public void Deve_definir_estrutura_do_arquivo_de_cobranca()
  {
    // Looks up the non-public instance method by its exact name. If it is renamed, GetMethod
    // returns null, the Invoke inside Record.Exception throws, and the assertion fails.
    var metodo = typeof(TodosOsDeArquivosCobranca).GetMethod(
      "DefinirExtrutura",
      System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
    )!;
    // A new empty mapping schema lets the mapping method run without touching the mappings the
    // repository already uses.
    var mapeamento = new LinqToDB.Mapping.FluentMappingBuilder(new LinqToDB.Mapping.MappingSchema());

    var erro = Xunit.Record.Exception(() => metodo.Invoke(_repositorio, [mapeamento]));

    Xunit.Assert.Null(erro);
  }

  /// <summary>
  /// Clears the table, inserts the default remessa A row, and reads it back by name so that the
  /// returned object carries the code the database assigned.
  /// </summary>
  private ArquivoCobranca InserirArquivo()
  {
    LimparTabela();
    _banco.Inserir(Tabela, DadosDeArquivoCobrancaParaTeste.ObterArquivoParaInsercao(), _bancoDoAddon);
    return _banco.ObterPor<ArquivoCobranca>(
      x => x.Nome == DadosDeArquivoCobrancaParaTeste.NomeArquivoRemessaA,
      _bancoDoAddon
    )!;
  }

  private List<ArquivoCobranca> InserirTresArquivos()
  {
    LimparTabela();
    _banco.Inserir(Tabela, DadosDeArquivoCobrancaParaTeste.ObterArquivosParaTeste(), _bancoDoAddon);
    // Sorting by name gives a fixed order: "remessa-a.txt", then "remessa-b.txt", then
    // "retorno.txt".
    return _banco.ObterTodos<ArquivoCobranca>(_bancoDoAddon).OrderBy(x => x.Nome).ToList();
  }

  /// <summary>
  /// Compares all five persisted fields, including the byte content, element by element.
  /// </summary>
  private static void ValidarArquivoCobranca(ArquivoCobranca esperado, ArquivoCobranca doBanco)
  {
    Xunit.Assert.Equal(esperado.Codigo, doBanco.Codigo);
    Xunit.Assert.Equal(esperado.Nome, doBanco.Nome);
    Xunit.Assert.Equal(esperado.Data, doBanco.Data);
    Xunit.Assert.Equal(esperado.Tipo, doBanco.Tipo);
    Xunit.Assert.Equal(esperado.Conteudo, doBanco.Conteudo);
  }

  private void LimparTabela()
  {
    _banco.LimparTabela(Tabela, _bancoDoAddon);
  }
}
