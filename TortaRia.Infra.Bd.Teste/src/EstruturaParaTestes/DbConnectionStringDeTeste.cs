/*
 * Parses one connection string into the settings the tests read: whether it targets HANA, whether
 * an AmbienteCcc=true flag is present, and the company database name. It then keeps a base string
 * that has no database key and no flag, and adds Max Pool Size when the string does not already
 * set it. ObterConnectionString rebuilds a full string for any database from that base. All
 * parsing splits on ';' and compares keys without regard to case.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class DbConnectionStringDeTeste : IDbConnectionString
{
    public string ConnectionStringSemBanco => _connectionStringBase;
    public string Server { get; set; } = null!;
    public string DbUser { get; set; } = null!;
    public string DbPassword { get; set; } = null!;
    /// <summary>
    /// Stays empty when the string has no database key for its dialect.
    /// </summary>
    public string CompanyDb { get; set; }
    public string UserName { get; set; } = null!;
    public string? BancoDoAddon { get; set; }
    public bool IsHana { get; set; }
    public bool AmbienteCloud { get; set; }

    /// <summary>
    /// HANA is assumed when CURRENTSCHEMA= or UID= appears anywhere in the string, so
    /// "Server=x;UID=a;PWD=b" counts as HANA.
    /// </summary>
    private static bool DetectarSeHana(string stringDeConexao) =>
        ChavesDeteccaoHana.Any(chave => stringDeConexao.Contains($"{chave}=", StringComparison.OrdinalIgnoreCase));

    // Verifica se uma chave da string de conexão refere-se a uma base de dados,
    // respeitando o dialeto de cada banco: HANA usa CURRENTSCHEMA; SQL Server usa
    // Database e Initial Catalog.
    private static bool EhChaveDaBaseDeDados(string chave, bool isHana) =>
        (isHana ? ChavesHana : ChavesSqlServer)
        .Any(c => chave.StartsWith($"{c}=", StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Only a whole segment equal to AmbienteCcc=true matches, ignoring case; "AmbienteCcc = true"
    /// with spaces would not.
    /// </summary>
    private static bool EhAmbienteCcc(string stringDeConexao)
    {
        var chaves = ObterChavesDaStringDeConexao(stringDeConexao);
        return chaves.Any(s => s.Equals("AmbienteCcc=true", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The first database segment wins. Split with a limit of 2 keeps any later '=' inside the
    /// value, and trimming removes spaces and double quotes, so CURRENTSCHEMA="SBO" gives SBO. With
    /// no such segment the result is an empty string.
    /// </summary>
    private static string ExtrairNomeBanco(string stringDeConexao, bool isHana)
    {
        var chaves = ObterChavesDaStringDeConexao(stringDeConexao);
        var chave = chaves.FirstOrDefault(s => EhChaveDaBaseDeDados(s, isHana));
        return chave?.Split('=', 2)[1].Trim().Trim('"') ?? string.Empty;
    }

    // Remove a chave do banco da ConnectionString (CURRENTSCHEMA,
    // Database e Initial Catalog) para usá-la como base de reconstrução via ObterConnectionString.
    private static string RemoverBancoDaStringDeConexao(string stringDeConexao, bool isHana)
    {
        var chaves = ObterChavesDaStringDeConexao(stringDeConexao).Where(s => !EhChaveDaBaseDeDados(s, isHana));
        return ConcatenarChaves(chaves);
    }

    private static string RemoverAmbienteCcc(string stringDeConexao)
    {
        var segmentosSemAmbienteCcc = ObterChavesDaStringDeConexao(stringDeConexao)
            .Where(s => !EhChaveAmbienteCcc(s));

        return ConcatenarChaves(segmentosSemAmbienteCcc);
    }

    private static bool EhChaveAmbienteCcc(string segmento) =>
        segmento.StartsWith($"{ChaveAmbienteCcc}=", StringComparison.OrdinalIgnoreCase);

    // Troca o valor da chave de banco de uma string de conexão já sem essa chave, retornada por
    // ObterConnectionString.
    private static string SubstituirBanco(string cs, string dbName, bool isHana)
    {
        var chaves = isHana ? ChavesHana : ChavesSqlServer;
        // HANA names are always re-quoted, so SBO and "SBO" both become "SBO"; SQL Server names
        // are used as given.
        var dbNameFormatado = isHana ? $"\"{dbName.Trim('"')}\"" : dbName;
        var factory = ObterChavesDaStringDeConexao(cs).Select(s =>
        {
            // A matching segment is rewritten with the key's spelling from the list, so
            // "database=a" becomes "Database=b".
            var chave = chaves.FirstOrDefault(c => s.StartsWith($"{c}=", StringComparison.OrdinalIgnoreCase));
            return chave == null ? s : $"{chave}={dbNameFormatado}";
        }).ToList();

        // The base built in the constructor has no database key, so this branch normally runs. It
        // appends the first key, which is CURRENTSCHEMA for HANA and Database for SQL Server.
        if (!factory.Any(p => EhChaveDaBaseDeDados(p, isHana)))
            factory.Add($"{chaves[0]}={dbNameFormatado}");

        return ConcatenarChaves(factory);
    }

    private static readonly string[] ChavesHana = ["CURRENTSCHEMA"];

    private static readonly string[] ChavesSqlServer = ["Database", "Initial Catalog"];

    private static readonly string[] ChavesDeteccaoHana = ["CURRENTSCHEMA", "UID"];
    private const string ChaveHana = "CURRENTSCHEMA";
    private const string ChaveDatabase = "Database";
    private const string ChaveInitialCatalog = "Initial Catalog";
    private const string ChaveAmbienteCcc = "AmbienteCcc";
    private const string ChaveUid = "UID";
    private const string ChaveMaxPoolSize = "Max Pool Size";

    // Teto do pool de conexões no ambiente de testes.
    // A chave só é acrescentada quando a string de conexão não trouxe Max Pool Size explícito.
    private const int MaxPoolSizeParaTestes = 300;

    private readonly string _connectionStringBase;

    public DbConnectionStringDeTeste(string connectionString)
    {
        // Both flags are read from the raw string before AmbienteCcc is removed, so the flag is
        // recorded but never reaches any connection string that is built later.
        AmbienteCloud = EhAmbienteCcc(connectionString);
        IsHana = DetectarSeHana(connectionString);

        var cs = RemoverAmbienteCcc(connectionString);

        CompanyDb = ExtrairNomeBanco(cs, IsHana);

        // This fixed add-on database name is used only when AmbienteCloud is false; see
        // BancoDeDadosDoAddon.
        BancoDoAddon = "PelriNo_Teste";

        // The base has no database key and always contains a Max Pool Size, so every string
        // derived from it shares the same pool limit.
        _connectionStringBase = AdicionarMaxPoolSizeSeAusente(RemoverBancoDaStringDeConexao(cs, IsHana));
    }

    public string ProviderName => string.Empty;

    public string CommonDb => string.Empty;

    /// <summary>
    /// In the cloud environment the add-on uses the company database instead of the separate add-on
    /// database.
    /// </summary>
    public string BancoDeDadosDoAddon => AmbienteCloud ? CompanyDb : BancoDoAddon!;

    public string SLDServer { get; set; } = null!;

    public string ConnectionStringDoAddon => ObterConnectionString(BancoDeDadosDoAddon);

    public string ConnectionString => ObterConnectionString(CompanyDb);

    /// <summary>
    /// A blank name returns the base unchanged, which is a connection with no database selected.
    /// </summary>
    public string ObterConnectionString(string dbName) =>
        string.IsNullOrWhiteSpace(dbName)
            ? _connectionStringBase
            : SubstituirBanco(_connectionStringBase, dbName, IsHana);

    // Retorna a lista de segmentos da connection string já dividida por ';', descartando segmentos vazios
    private static IEnumerable<string> ObterChavesDaStringDeConexao(string cs) =>
        cs.Split(';', StringSplitOptions.RemoveEmptyEntries);

    private static string ConcatenarChaves(IEnumerable<string> segmentos) =>
        string.Join(";", segmentos);

    private static string AdicionarMaxPoolSizeSeAusente(string stringDeConexao)
    {
        var chaves = ObterChavesDaStringDeConexao(stringDeConexao);

        // A Max Pool Size that is already present is kept as it is; otherwise "Max Pool Size=300"
        // is appended as the last segment.
        if (chaves.Any(c => c.StartsWith($"{ChaveMaxPoolSize}=", StringComparison.OrdinalIgnoreCase)))
            return stringDeConexao;

        return ConcatenarChaves(chaves.Append($"{ChaveMaxPoolSize}={MaxPoolSizeParaTestes}"));
    }
}
