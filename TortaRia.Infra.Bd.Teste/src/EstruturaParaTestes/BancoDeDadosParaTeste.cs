/*
 * Creates, recreates and fills test databases on either SAP HANA or SQL Server, choosing the
 * dialect from the IsHana flag on every call. Setup methods open an administrative connection
 * without a target database. Over that connection they create, or drop and recreate, the company
 * database or schema, plus the add-on one outside cloud environments. Data helpers open a fresh
 * connection per call through the factory, for the database chosen by ObterBancoDeDados, and
 * dispose it before returning. Insert helpers build SQL text with dialect-specific identifier
 * quoting and parameter prefixes, then bind values as parameters whose names match those
 * placeholders.
 */
using System.Data.Common;
using System.Data.SqlClient;

using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

using LinqToDB;
using LinqToDB.Data;

using Sap.Data.Hana;

using DataConnection = LinqToDB.Data.DataConnection;
using FWSqlServerConnection = System.Data.SqlClient.SqlConnection;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class BancoDeDadosParaTeste : IBancoDeDadosParaTeste
{
    /// <summary>
    /// Source of the IsHana and AmbienteCloud flags and of the database names that steer every
    /// branch below; the flags are read on each call rather than cached.
    /// </summary>
    private readonly IDbConnectionString _connectionString;
    /// <summary>
    /// Opens connections to a named database for the data helpers; the administrative setup methods
    /// do not use it.
    /// </summary>
    private readonly IDataConnectionFactory _fabricaDeConexao;

    // Limite de parametros por comando do SQL Server, acima deste valor ocorre "SqlException: A RPC ...".
    internal const int LimiteDeParametrosDoSqlServer = 2100;

    public BancoDeDadosParaTeste(IDbConnectionString connectionString, IDataConnectionFactory factory)
    {
        _connectionString = connectionString;
        _fabricaDeConexao = factory;
    }

    /// <summary>
    /// Existing databases or schemas are left untouched, because both creation helpers check for
    /// existence before creating.
    /// </summary>
    public void CriarBancoSeNaoExistir()
    {
        if (_connectionString.IsHana)
        {
            CriarBancoHana();
            return;
        }

        CriarBancoSqlServer();
    }

    /// <summary>
    /// Unlike CriarBancoSeNaoExistir, this discards all existing data, and only for the company
    /// database; the add-on database is not affected.
    /// </summary>
    public void RecriarBancoDaEmpresa()
    {
        if (_connectionString.IsHana)
        {
            RecriarSchemaHana(_connectionString.CompanyDb);
            return;
        }

        RecriarBancoSqlServer(_connectionString.CompanyDb);
    }

    private void RecriarBancoSqlServer(string banco)
    {
        // Libera conexoes em pool que ainda referenciam o banco antes da exclusao.
        FWSqlServerConnection.ClearAllPools();

        // The connection targets master (or no schema on HANA), so it does not itself hold the
        // database being dropped.
        using var conn = CriarConexaoAdministrativa();

        using (var cmdDrop = conn.CreateCommand())
        {
            // SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back other sessions' work and disconnects
            // them, so DROP DATABASE is not blocked by open connections.
            cmdDrop.CommandText = $"""
                                     IF DB_ID('{EscaparTexto(banco, "'")}') IS NOT NULL
                                     BEGIN
                                         ALTER DATABASE [{EscaparTexto(banco, "]")}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;
                                         DROP DATABASE [{EscaparTexto(banco, "]")}];
                                     END
                                     """;
            cmdDrop.ExecuteNonQuery();
        }

        // Runs on the same connection; after the drop, the helper's DB_ID check finds no database,
        // so it is created empty.
        ExecutarCriacaoBancoSqlServer(conn, banco);
    }

    private void RecriarSchemaHana(string schema)
    {
        using var conn = CriarConexaoAdministrativa();

        using (var cmd = conn.CreateCommand())
        {
            cmd.CommandText = """
                    SELECT COUNT(*)
                    FROM SYS.SCHEMAS
                    WHERE SCHEMA_NAME = :schemaName
                """;

            // The schema name is passed as a parameter for this query, but the DDL below cannot
            // bind an identifier and relies on escaped quoting instead.
            cmd.Parameters.Add(new HanaParameter("schemaName", schema));

            var existe = Convert.ToInt32(cmd.ExecuteScalar()) > 0;

            //Apaga todos os dados e o schema
            if (existe)
            {
                // The command object is reused, so the :schemaName parameter is removed before
                // running a statement that declares none.
                cmd.Parameters.Clear();
                // CASCADE drops every object in the schema along with it.
                cmd.CommandText = $"DROP SCHEMA \"{EscaparTexto(schema, "\"")}\" CASCADE";
                cmd.ExecuteNonQuery();
            }
        }

        // The query command has already been disposed, but the connection is still open; the
        // existence check now counts zero, so the schema is recreated empty.
        ExecutarCriacaoSchemaHana(conn, schema);
    }

    private void CriarBancoSqlServer()
    {
        using var conn = CriarConexaoAdministrativa();

        ExecutarCriacaoBancoSqlServer(conn, _connectionString.CompanyDb);

        // In cloud environments only CompanyDb is created, consistent with ObterBancoDeDados,
        // which maps every request to CompanyDb there.
        if (_connectionString.AmbienteCloud)
            return;

        ExecutarCriacaoBancoSqlServer(conn, _connectionString.BancoDoAddon);
    }

    private void CriarBancoHana()
    {
        using var conn = CriarConexaoAdministrativa();

        ExecutarCriacaoSchemaHana(conn, _connectionString.CompanyDb);

        if (_connectionString.AmbienteCloud)
            return;

        ExecutarCriacaoSchemaHana(conn, _connectionString.BancoDoAddon);
    }

    /// <summary>
    /// Returns without any change when SYS.SCHEMAS already lists the name.
    /// </summary>
    private void ExecutarCriacaoSchemaHana(DataConnection conn, string schema)
    {
        using var cmd = conn.CreateCommand();

        cmd.CommandText = """

                               SELECT COUNT(*)

                               FROM SYS.SCHEMAS

                               WHERE SCHEMA_NAME = :schemaName
                          """;

        cmd.Parameters.Add(new HanaParameter("schemaName", schema));

        var existe = Convert.ToInt32(cmd.ExecuteScalar()) > 0;

        if (existe)
            return;

        cmd.Parameters.Clear();
        cmd.CommandText = $"CREATE SCHEMA \"{EscaparTexto(schema, "\"")}\"";
        cmd.ExecuteNonQuery();
    }

    private void ExecutarCriacaoBancoSqlServer(DataConnection conn, string banco)
    {
        using var cmd = conn.CreateCommand();

        // The name is escaped two different ways: single quotes are doubled inside the DB_ID
        // string literal, and closing brackets are doubled inside the bracketed identifier.
        cmd.CommandText = $"""
                           IF DB_ID('{EscaparTexto(banco, "'")}') IS NULL 

                                CREATE DATABASE [{EscaparTexto(banco, "]")}]
                           """;

        cmd.ExecuteNonQuery();
    }

    // Duplica o delimitador para que o valor nao encerre o literal ou identificador no SQL.
    private static string? EscaparTexto(string? valor, string delimitador)
    {
        // For example, "a]b" with delimiter "]" becomes "a]]b"; null input yields null.
        return valor?.Replace(delimitador, delimitador + delimitador);
    }

    //No Hana, o nome de coluna deve ser envolto em aspas duplas
    private string ObterFormatacaoCampo(string name)
    {
        // For example, CardCode becomes "CardCode" on HANA and [CardCode] on SQL Server.
        return _connectionString.IsHana ? $"\"{EscaparTexto(name, "\"")}\"" : $"[{EscaparTexto(name, "]")}]";
    }

    //No Hana, o parametro deve estar no formato ":param" enquanto que no SQL Server, o parametro deve ser "@param"
    private string PrefixoDoParametro => _connectionString.IsHana ? ":" : "@";

    private string MontarSqlInsert(string nomeTabela, string[] colunas)
    {
        var nomes = string.Join(", ", colunas.Select(c => ObterFormatacaoCampo(c)));
        var valores = string.Join(", ", colunas.Select(c => PrefixoDoParametro + c));

        // Formato comum entre Hana e SQL Server: INSERT INTO {tabela} ({colunas}) VALUES ({valores})
        return $"INSERT INTO {ObterFormatacaoCampo(nomeTabela)} ({nomes}) VALUES ({valores})";
    }

    //Valida se o lote excede o limite de parametros por comando do SQL Server (2100) - SqlException: A RPC ...
    private void GarantirLimiteDeParametrosDoSqlServer(string nomeTabela, int quantidadeDeColunas, int quantidadeDeLinhas)
    {
        if (_connectionString.IsHana)
            return;

        // For example, 10 columns × 211 rows = 2110 parameters, which exceeds 2100, so the method
        // throws and suggests batches of up to 210 rows (2100 / 10).
        var quantidadeDeParametros = quantidadeDeColunas * quantidadeDeLinhas;

        if (quantidadeDeParametros <= LimiteDeParametrosDoSqlServer)
            return;

        // This is reached only when the product exceeds the limit, so quantidadeDeColunas is at
        // least 1 here and the division is never by zero.
        var maximoDeLinhasPermitidas = LimiteDeParametrosDoSqlServer / quantidadeDeColunas;

        throw new InvalidOperationException
        (
            $"Inserir em lote na tabela {nomeTabela} exige {quantidadeDeParametros} parametros " +
            $"({quantidadeDeLinhas} linhas x {quantidadeDeColunas} colunas), acima do limite de " +
            $"{LimiteDeParametrosDoSqlServer} parametros do SQL Server. Divida a insercao em lotes de " +
            $"ate {maximoDeLinhasPermitidas} linhas."
        );
    }

    /// <summary>
    /// Produces a single statement with quantidadeDeLinhas tuples; its placeholder names must match
    /// the parameters built in the list overload of Inserir, which uses the same prefix, column and
    /// index pattern.
    /// </summary>
    private string MontarSqlInsertEmLote(string nomeTabela, string[] colunas, int quantidadeDeLinhas)
    {
        var nomes = string.Join(", ", colunas.Select(c => ObterFormatacaoCampo(c)));

        // Gera um grupo de parametros por linha, p.ex. (@CardCode_0, @CardName_0), (@CardCode_1, @CardName_1), ...
        var grupos = Enumerable.Range(0, quantidadeDeLinhas)
            .Select(indice => "(" + string.Join(", ", colunas.Select(c => $"{PrefixoDoParametro}{c}_{indice}")) + ")");

        // Formato comum entre Hana e SQL Server: INSERT INTO {tabela} ({colunas}) VALUES {grupos}
        return $"INSERT INTO {ObterFormatacaoCampo(nomeTabela)} ({nomes}) VALUES {string.Join(", ", grupos)}";
    }

    public void LimparTabela(string tabela, string? bancoDeDados = null)
    {
        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);
        // Removes every row from the table in the database chosen by ObterBancoDeDados; the table
        // name is quoted for the active dialect.
        conn.Execute("DELETE FROM " + ObterFormatacaoCampo(tabela));
    }

    public void LimparTabelaComDelete(string tabela, string? bancoDeDados = null)
    {
        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);

        conn.Execute("DELETE FROM " + ObterFormatacaoCampo(tabela));
    }

    public void ExecutarComando(string comandoSql, string? bancoDeDados = null)
    {
        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);

        // Runs the SQL text exactly as given, with no parameters and no quoting.
        conn.Execute(comandoSql);
    }

    public T? ExecutarEscalar<T>(string comandoSql, string? bancoDeDados = null)
    {
        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);

        return conn.Execute<T>(comandoSql);
    }

    public void Inserir(string nomeTabela, Dictionary<string, object?> colunas, string? bancoDeDados = null)
    {
        var nomes = colunas.Keys.ToArray();
        var executar = MontarSqlInsert(nomeTabela, nomes);
        // Parameter names carry the dialect prefix and follow the same key order, so they match
        // the placeholders built by MontarSqlInsert.
        var parametros = colunas
            .Select(c => new DataParameter { Name = PrefixoDoParametro + c.Key, Value = c.Value })
            .ToArray();

        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);

        conn.Execute(executar, parametros);
    }

    public void Inserir(string nomeTabela, List<Dictionary<string, object?>> listaDeColunas, string? bancoDeDados = null)
    {
        // An empty list inserts nothing and opens no connection.
        if (listaDeColunas.Count == 0)
            return;

        // Preserva a ordem das colunas e considera a uniao de chaves de todos os dicionarios.
        var nomes = listaDeColunas.SelectMany(c => c.Keys).Distinct().ToArray();

        // The check uses the union column count, so rows that lack some keys still count in full,
        // since they receive DBNull parameters.
        GarantirLimiteDeParametrosDoSqlServer(nomeTabela, nomes.Length, listaDeColunas.Count);

        var executar = MontarSqlInsertEmLote(nomeTabela, nomes, listaDeColunas.Count);

        // Parameters are laid out row by row in the order of nomes; for example, column CardCode
        // in row 1 becomes @CardCode_1 (:CardCode_1 on HANA).
        var parametros = listaDeColunas
            .SelectMany((colunas, indice) => nomes.Select(nome =>
                new DataParameter
                {
                    // Sufixo _{indice} garante nomes unicos entre as linhas.
                    Name = $"{PrefixoDoParametro}{nome}_{indice}",
                    // Colunas ausentes no dicionario da linha recebem null.
                    Value = colunas.TryGetValue(nome, out var valor) ? valor : DBNull.Value
                }))
            .ToArray();

        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);

        // All rows go in one statement; the using declaration disposes the connection even when
        // the insert throws.
        conn.Execute(executar, parametros);
    }

    public List<T> ObterTodos<T>(string? bancoDeDados = null) where T : class
    {
        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);

        // ToList materializes the rows before the connection is disposed at the end of the method.
        return conn.GetTable<T>().ToList();
    }

    public List<T> ObterTodosDaTabela<T>(string nomeDaTabela, string? bancoDeDados = null) where T : class
    {
        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);

        // TableName overrides the table mapped for T, so one entity type can read a table with a
        // different name.
        return conn.GetTable<T>().TableName(nomeDaTabela).ToList();
    }

    public T? ObterPor<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate, string? bancoDeDados = null) where T : class
    {
        var banco = ObterBancoDeDados(bancoDeDados);

        using var conn = _fabricaDeConexao.Crie(banco);

        // Returns null when no row matches; linq2db translates the predicate to SQL.
        return conn.GetTable<T>().FirstOrDefault(predicate);
    }

    private DataConnection CriarConexaoAdministrativa()
    {
        // Administrative connections bypass the factory and start from ConnectionStringSemBanco,
        // so they work before the target database exists.
        return _connectionString.IsHana ? CriarConexaoAdministrativaHana() : CriarConexaoAdministrativaSqlServer();
    }

    private DataConnection CriarConexaoAdministrativaHana()
    {
        var opcoes = new DataOptions
        (
            new ConnectionOptions
            (
                ConfigurationString: null,
                ConnectionString: _connectionString.ConnectionStringSemBanco,
                DataProvider: null!,
                ProviderName: ProviderName.SapHanaNative
            )
        );

        return new DataConnection(opcoes);
    }

    private DataConnection CriarConexaoAdministrativaSqlServer()
    {
        // The catalog is forced to master, overriding any catalog in the base string.
        var builder = new SqlConnectionStringBuilder(_connectionString.ConnectionStringSemBanco)
        {
            InitialCatalog = "master"
        };

        var opcoes = new DataOptions
        (
            new ConnectionOptions
            (
                ConfigurationString: null,
                ConnectionString: builder.ConnectionString,
                DataProvider: null!,
                ProviderName: ProviderName.SqlServer2012
            )
        );

        return new DataConnection(opcoes);
    }

    private string ObterBancoDeDados(string? bancoDeDados = null)
    {
        // In cloud environments the argument is ignored; null or empty also falls back to
        // CompanyDb. For example, "X" yields "X" only outside cloud.
        if (_connectionString.AmbienteCloud || string.IsNullOrEmpty(bancoDeDados))
            return _connectionString.CompanyDb;

        return bancoDeDados;
    }
}
