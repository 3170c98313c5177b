/*
 * Checks the migration versions recorded in the version tables against the migrations defined in
 * code, and reports applied rows that match nothing in code. Four runner sources are grouped by
 * database and version-table name, so sources that share a table are checked together. For each
 * group whose table exists, the recorded rows are read with a raw query. Each row is matched first
 * by version, then by class name or description, ignoring case. Results from all groups are merged
 * and sorted by version.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using FluentMigrator.Runner;
using FluentMigrator.Infrastructure;
using FluentMigrator.Runner.VersionTableInfo;
using LinqToDB;
using LinqToDB.Data;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class VerificadorDeDivergenciaDeMigracoes : IVerificadorDeDivergenciaDeMigracoes
{
  private readonly IDbConnectionString _connectionString;
  private readonly IDataConnectionFactory _fabricaDeConexao;
  private readonly IMigrationRunnerParaTestes _migracoesDeTabelasDoSap;
  private readonly IMeldeVelMigrationRunner _migracoesDePagamento;
  private readonly ITortaRiaCobrancaPreMigrationRunner _preMigracoesDeCobranca;
  private readonly IMeldeVelCobrancaMigrationRunner _migracoesDeCobranca;
  public VerificadorDeDivergenciaDeMigracoes(
    IDbConnectionString connectionString,
    IDataConnectionFactory fabricaDeConexao,
    IMigrationRunnerParaTestes migracoesDeTabelasDoSap,
    IMeldeVelMigrationRunner migracoesDePagamento,
    ITortaRiaCobrancaPreMigrationRunner preMigracoesDeCobranca,
    IMeldeVelCobrancaMigrationRunner migracoesDeCobranca
  )
  {
    _connectionString = connectionString;
    _fabricaDeConexao = fabricaDeConexao;
    _migracoesDeTabelasDoSap = migracoesDeTabelasDoSap;
    _migracoesDePagamento = migracoesDePagamento;
    _preMigracoesDeCobranca = preMigracoesDeCobranca;
    _migracoesDeCobranca = migracoesDeCobranca;
  }

  /// <summary>
  /// A group whose version table is missing adds nothing. An empty result therefore also covers the
  /// case where no version tables exist.
  /// </summary>
  public List<DivergenciaDeMigracao> Verificar() => ObterGruposDeVersionamento().SelectMany(VerificarGrupo).OrderBy(divergencia => divergencia.Versao).ToList();

  private List<GrupoDeVersionamento> ObterGruposDeVersionamento()
  {
    // The first two sources use the company database and the last two use the add-on database.
    // Each source pairs a version table with the runner whose loader supplies its migrations.
    var origens = new List<OrigemDeVersionamento>
    {
      new(_connectionString.CompanyDb, new VersionTableDeTeste(), _migracoesDeTabelasDoSap.GetMigrationRunner()),
      new(_connectionString.CompanyDb, new VersionTable(), _migracoesDePagamento.GetMigrationRunner()),
      new(_connectionString.BancoDeDadosDoAddon, new VersionTableCobrancaPreMigrations(), _preMigracoesDeCobranca.GetMigrationRunner()),
      new(_connectionString.BancoDeDadosDoAddon, new VersionTableCobranca(), _migracoesDeCobranca.GetMigrationRunner()),
    };

    // If two sources share the same database and table name, the first source's metadata supplies
    // the column names. Their migrations are concatenated.
    return origens
      .GroupBy(origem => (origem.BancoDeDados, origem.TabelaDeVersao.TableName))
      .Select(grupo => new GrupoDeVersionamento(grupo.Key.BancoDeDados, grupo.First().TabelaDeVersao, grupo.SelectMany(origem => ObterMigracoesDoCodigo(origem.Runner)).ToList()))
      .ToList();
  }

  private static List<IMigrationInfo> ObterMigracoesDoCodigo(IMigrationRunner runner) => runner.MigrationLoader.LoadMigrations().Values.ToList();

  private List<DivergenciaDeMigracao> VerificarGrupo(GrupoDeVersionamento grupo)
  {
    if (!TabelaDeVersaoExiste(grupo)) return new List<DivergenciaDeMigracao>();

    var descricoesDoCodigo = MapearDescricoesDoCodigo(grupo);
    return ObterVersoesAplicadas(grupo).Where(aplicada => EhDivergente(descricoesDoCodigo, aplicada))
      .Select(aplicada => new DivergenciaDeMigracao(grupo.BancoDeDados, grupo.TabelaDeVersao.TableName, aplicada.Version, aplicada.Description ?? string.Empty, ObterDescricaoDoCodigo(descricoesDoCodigo, aplicada.Version)))
      .ToList();
  }

  /// <summary>
  /// A version can occur more than once across merged sources, so each version maps to all its
  /// candidate names. For example, a class with version 45 and no description yields just its class
  /// name.
  /// </summary>
  private static Dictionary<long, List<string>> MapearDescricoesDoCodigo(GrupoDeVersionamento grupo) => 
    grupo.Migracoes
      .GroupBy(migracao => migracao.Version)
      .ToDictionary(migracoes => migracoes.Key, 
        migracoes => migracoes.SelectMany(ObterDescricoesPossiveis).ToList());

  private static IEnumerable<string> ObterDescricoesPossiveis(IMigrationInfo migracao)
  {
    yield return migracao.Migration.GetType().Name;

    if (!string.IsNullOrWhiteSpace(migracao.Description)) yield return migracao.Description;
  }

  private static bool EhDivergente(Dictionary<long, List<string>> descricoesDoCodigo, LinhaDeVersao aplicada)
  {
    // A version that is unknown to code is divergent outright. Otherwise only an equal description
    // clears it, compared ignoring case. A null stored description never matches, because every
    // candidate is non-null.
    if (!descricoesDoCodigo.TryGetValue(aplicada.Version, out var descricoes)) return true;

    return !descricoes.Any(descricao => string.Equals(descricao, aplicada.Description, StringComparison.OrdinalIgnoreCase));
  }

  /// <summary>
  /// Joins the candidates with " / " to show what code expected. The fallback text marks a version
  /// that no migration in code defines.
  /// </summary>
  private static string ObterDescricaoDoCodigo(Dictionary<long, List<string>> descricoesDoCodigo, long versao) => 
    descricoesDoCodigo.TryGetValue(versao, out var descricoes) ? string.Join(" / ", descricoes) : "nenhuma migration com esta versao existe nesta branch";

  private List<LinhaDeVersao> ObterVersoesAplicadas(GrupoDeVersionamento grupo)
  {
    // The columns are aliased to Version and Description so that Query maps them onto
    // LinhaDeVersao, whatever the metadata's column names are.
    var sql = $@"SELECT {Formatar(grupo.TabelaDeVersao.ColumnName)} AS {Formatar("Version")}, {Formatar(grupo.TabelaDeVersao.DescriptionColumnName)} AS {Formatar("Description")} " +
      $"FROM {Formatar(grupo.TabelaDeVersao.TableName)}";

    // A new connection is opened for each call and disposed on return. ToList reads all rows
    // before that disposal.
    using var dataConnection = _fabricaDeConexao.Crie(grupo.BancoDeDados);

    return dataConnection.Query<LinhaDeVersao>(sql).ToList();
  }

  private bool TabelaDeVersaoExiste(GrupoDeVersionamento grupo)
  {
    using var dataConnection = _fabricaDeConexao.Crie(grupo.BancoDeDados);
    // On HANA the check searches SYS.TABLES and uses the database name as the schema. Otherwise
    // OBJECT_ID resolves the name in the connection's database.
    if (_connectionString.IsHana)
    {
      return dataConnection.Execute<int>("SELECT COUNT(*) FROM SYS.TABLES " +
        $"WHERE SCHEMA_NAME = '{EscaparLiteral(grupo.BancoDeDados)}' AND TABLE_NAME = '{EscaparLiteral(grupo.TabelaDeVersao.TableName)}'") > 0;
    }

    return dataConnection.Execute<int>("SELECT CASE WHEN OBJECT_ID('" + EscaparLiteral(grupo.TabelaDeVersao.TableName) + "') IS NULL THEN 0 ELSE 1 END") > 0;
  }

  /// <summary>
  /// Doubles single quotes so that a name can sit inside a SQL string literal. Null becomes an
  /// empty string.
  /// </summary>
  private static string EscaparLiteral(string valor) => valor?.Replace("'", "''") ?? string.Empty;

  /// <summary>
  /// Quotes an identifier as "name" on HANA or as [name] otherwise, doubling any embedded closing
  /// mark. For example, a]b becomes [a]]b].
  /// </summary>
  private string Formatar(string nome) => _connectionString.IsHana ? $"\"{nome?.Replace("\"", "\"\"")}\"" : $"[{nome?.Replace("]", "]]")}]";

  private sealed class OrigemDeVersionamento
  {
    public string BancoDeDados { get; }

    public IVersionTableMetaData TabelaDeVersao { get; }

    public IMigrationRunner Runner { get; }

    public OrigemDeVersionamento(string bancoDeDados, IVersionTableMetaData tabelaDeVersao, IMigrationRunner runner)
    {
      BancoDeDados = bancoDeDados;
      TabelaDeVersao = tabelaDeVersao;
      Runner = runner;
    }
  }

  private sealed class GrupoDeVersionamento
  {
    public string BancoDeDados { get; }

    public IVersionTableMetaData TabelaDeVersao { get; }

    public List<IMigrationInfo> Migracoes { get; }

    public GrupoDeVersionamento(string bancoDeDados, IVersionTableMetaData tabelaDeVersao, List<IMigrationInfo> migracoes)
    {
      BancoDeDados = bancoDeDados;
      TabelaDeVersao = tabelaDeVersao;
      Migracoes = migracoes;
    }
  }

  /// <summary>
  /// This is the row type for the raw query. Description is nullable, and VerificarGrupo turns null
  /// into an empty string for the report.
  /// </summary>
  private sealed class LinhaDeVersao
  {
    public long Version { get; set; }

    public string? Description { get; set; }
  }
}
