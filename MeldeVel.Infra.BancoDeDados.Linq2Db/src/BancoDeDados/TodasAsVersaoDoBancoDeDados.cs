/*
 * Checks whether databases, tables and columns exist, and reads the server version, using raw SQL
 * run through Linq2Db. Each call picks HANA or SQL Server text through IsHana. Each public method
 * builds its query text first, then passes a lambda to the inherited Executar along with a
 * database name. That name is the company database for server-wide lookups and the checked
 * database for table and column lookups. Rows are loaded and then filtered in memory with exact
 * string comparisons. BancoDeDados is a one-column row type for the database-name lists.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class TodasAsVersaoDoBancoDeDados : Repositorio<VersaoDeBancoDeDados>, ITodasAsVersaoDoBancoDeDados
{
    private readonly IEmpresaLogada _empresaLogada;
    /// <summary>
    /// Consulted on every call to choose between the HANA and the SQL Server query text.
    /// </summary>
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;

    public TodasAsVersaoDoBancoDeDados(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
    }

    /// <summary>
    /// Maps Nome to DBNAME, the alias both database-list queries give their name column, so those
    /// rows fill Nome.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder
            .Entity<BancoDeDados>()
            .Property(p => p.Nome).HasColumnName("DBNAME");
    }

    public VersaoDeBancoDeDados Obter()
    {
        // On HANA no version query is built and Obter returns null.
        var query = _tiposDeConexaoComBancoDeDados.IsHana() ? "" : @"SELECT SERVERPROPERTY('productversion')";
        return Executar(_empresaLogada.CompanyDb, db=>
        {
            if (_tiposDeConexaoComBancoDeDados.IsHana()) return null;
            
            var versao = db.Execute<string>(query);
            // Codigo is the first two characters of the version string, e.g. "15.0.2000.5" gives
            // "15".
            var retorno = new VersaoDeBancoDeDados()
            {
                Codigo = versao.Substring(0, 2),
                Versao = versao
            };
            return retorno;
        });
    }
    
    public bool ExisteOBancoDeDados(string bancoDeDados)
    {
        var query = ObterQueryDeBancoDeDados();
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            // The whole database list is fetched and the name is filtered afterwards, using an
            // exact, case-sensitive string comparison.
            var bancos = db.Query<BancoDeDados>(query).Where(b => b.Nome == bancoDeDados);
            
            var quantidade = bancos.Count();
            
            return quantidade > 0;
        });
    }
    public bool ExisteATabelaNoBancoDeDados(string bancoDeDados, string tabela)
    {
        var query = ObterQueryDeTabelas();
        // On SQL Server the information schema lists only the connected database, so the query
        // runs on a connection to the database being checked.
        return Executar(bancoDeDados, db =>
        {
            // All tables on the server are loaded before filtering, so cost grows with the catalog
            // size.
            var tabelas = db.Query<Tabela>(query).Where(b => b.BancoDeDados == bancoDeDados && b.NomeDaTabela == tabela).ToList();
            
            var quantidade = tabelas.Count;
            
            return quantidade > 0;
        });
    }
    public bool ExisteAColunaNoBancoDeDados(string bancoDeDados, string tabela, string nomeColuna)
    {
        var query = ObterQueryColunas();
        // Follows the same pattern as the table check, but a match needs the database, table and
        // column names all to agree.
        return Executar(bancoDeDados, db =>
        {
            var tabelas = db.Query<Tabela>(query).Where(b => b.BancoDeDados == bancoDeDados && b.NomeDaTabela == tabela && b.NomeDaColuna == nomeColuna).ToList();
            
            var quantidade = tabelas.Count;
            
            return quantidade > 0;
        });
    }
    /// <summary>
    /// On HANA, schemas stand in for databases; both branches alias the name as DBNAME to fit
    /// DefinirExtrutura.
    /// </summary>
    private string ObterQueryDeBancoDeDados() => _tiposDeConexaoComBancoDeDados.IsHana()
        ? @"SELECT SCHEMA_NAME AS DBNAME FROM SCHEMAS "
        : @"SELECT NAME AS DBNAME FROM MASTER..SYSDATABASES with (nolock) ";

    /// <summary>
    /// Aliases are quoted so their case is kept and they match the Tabela properties used in the
    /// filters.
    /// </summary>
    private string ObterQueryDeTabelas() => _tiposDeConexaoComBancoDeDados.IsHana()
        ? "SELECT schema_name AS \"BancoDeDados\", table_name AS \"NomeDaTabela\" FROM PUBLIC.M_TABLES "
        : "SELECT TABLE_CATALOG AS \"BancoDeDados\", TABLE_NAME AS \"NomeDaTabela\" FROM INFORMATION_SCHEMA.TABLES with (nolock) ";

    private string ObterQueryColunas() => _tiposDeConexaoComBancoDeDados.IsHana()
        ? "SELECT SCHEMA_NAME AS \"BancoDeDados\", TABLE_NAME AS \"NomeDaTabela\", COLUMN_NAME  AS \"NomeDaColuna\" FROM SYS.TABLE_COLUMNS"
        : "SELECT TABLE_CATALOG AS \"BancoDeDados\", TABLE_NAME AS \"NomeDaTabela\", COLUMN_NAME AS \"NomeDaColuna\" FROM INFORMATION_SCHEMA.COLUMNS";

    /// <summary>
    /// Returns the subset of the given names that exist on the server; an empty input list yields
    /// an empty result.
    /// </summary>
    public List<string> ObterSeExistirPor(List<string> bancosDeDados)
    {
        var query = ObterQueryDeBancoDeDados();
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            // Names absent from the server are simply left out; the result keeps server order, not
            // the input order.
            var bancos = db.Query<BancoDeDados>(query).Where(b => bancosDeDados.Contains(b.Nome));

            // Each matching server row is returned once, so a name repeated in the input still
            // appears only once per row.
            return bancos.Select(b => b.Nome).ToList();
        });
    }
}

public class BancoDeDados
{
    public string Nome { get; set; }
}
