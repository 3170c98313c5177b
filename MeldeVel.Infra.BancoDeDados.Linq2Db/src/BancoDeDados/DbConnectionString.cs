/*
 * Holds the server, credentials, engine flag and database names, and builds ADO.NET connection
 * strings from them for either SAP HANA or SQL Server. Every string property is computed again on
 * each read, so changing CompanyDb or IsHana changes ConnectionString at once. The HANA forms
 * choose the database through CURRENTSCHEMA and the SQL Server forms through Database. The
 * variants differ only in which database name they embed: a name passed in, no name, the company
 * database or the add-on database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Tipos.Extensoes;
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class DbConnectionString : IDbConnectionString
{
    public string Server { get; set; }
    public string CompanyDb { get; set; }
    public string BancoDoAddon { get; set; }
    public string DbUser { get; set; }
    /// <summary>
    /// When AmbienteCloud is set, the company database name is used in place of BancoDoAddon.
    /// </summary>
    public string BancoDeDadosDoAddon => AmbienteCloud ? CompanyDb : BancoDoAddon;
    public string ProviderName => "";

    public string ObterConnectionString(string dbName)
    {
        // Null, empty or whitespace names fall back to the server-level string with no database
        // selected.
        if (string.IsNullOrWhiteSpace(dbName))
        {
            return ConnectionStringSemBanco;
        }

        // Both forms strip double quotes from dbName, so a quoted name such as "X" is embedded as
        // X.
        return IsHana
                   ? $"UID={DbUser};" +
                     $"PWD={DbPassword};" +
                     $"{Server.ParametroDeServidorHana()};" +
                     $"CURRENTSCHEMA={dbName.Replace("\"", string.Empty)};" +
                     "encrypt=false;" +
                     $"sslValidateCertificate=false"
                   : $"Server={Server};" +
                     $"Database={dbName.Replace("\"", string.Empty)};" +
                     $"User Id={DbUser};" +
                     $"Password={DbPassword};"
                     + "Connection Timeout=0;" +
                     "TrustServerCertificate=True;" +
                     "Max Pool Size=300;";
    }

    /// <summary>
    /// Has the same settings as ObterConnectionString but no CURRENTSCHEMA or Database entry, for
    /// connections not tied to one database.
    /// </summary>
    public string ConnectionStringSemBanco => IsHana
                                                  ? $"UID={DbUser};" +
                                                    $"PWD={DbPassword};" +
                                                    $"{Server.ParametroDeServidorHana()};" +
                                                    "encrypt=false;" +
                                                    $"sslValidateCertificate=false"
                                                  : $"Server={Server};" +
                                                    $"User Id={DbUser};" +
                                                    $"Password={DbPassword};"
                                                    + "Connection Timeout=0;" +
                                                    "TrustServerCertificate=True;" +
                                                    "Max Pool Size=300;";
    public string DbPassword { get; set; }
    public string UserName { get; set; }
    public bool IsHana { get; set; }
    /// <summary>
    /// Uses CompanyDb. Only the HANA branch strips quotes; the SQL Server branch embeds CompanyDb
    /// unchanged.
    /// </summary>
    public string ConnectionString => IsHana
                                          ? $"UID={DbUser};" +
                                            $"PWD={DbPassword};" +
                                            $"{Server.ParametroDeServidorHana()};" +
                                            $"CURRENTSCHEMA={CompanyDb.Replace("\"", string.Empty)};" +
                                            "encrypt=false;" +
                                            $"sslValidateCertificate=false"
                                          : $"Server={Server};" +
                                            $"Database={CompanyDb};" +
                                            $"User Id={DbUser};" +
                                            $"Password={DbPassword};"
                                            + "Connection Timeout=0;" +
                                            "TrustServerCertificate=True;" +
                                            "Max Pool Size=300;";
    /// <summary>
    /// Targets BancoDeDadosDoAddon. After quotes are stripped, the name is wrapped in a single pair
    /// of double quotes, so "Y" and Y both become "Y".
    /// </summary>
    public string ConnectionStringDoAddon => IsHana
                                                 ? $"UID={DbUser};" +
                                                   $"PWD={DbPassword};" +
                                                   $"{Server.ParametroDeServidorHana()};" +
                                                   $"CURRENTSCHEMA=\"{BancoDeDadosDoAddon.Replace("\"", string.Empty)}\";" +
                                                   "encrypt=false;" +
                                                   $"sslValidateCertificate=false"
                                                 : $"Server={Server};" +
                                                   $"Database=\"{BancoDeDadosDoAddon}\";" +
                                                   $"User Id={DbUser};" +
                                                   $"Password={DbPassword};"
                                                   + "Connection Timeout=0;" +
                                                   "TrustServerCertificate=True;" +
                                                   "Max Pool Size=300;";

    public bool AmbienteCloud { get; set; }
    /// <summary>
    /// Picks the common database name for the current engine from ConstantesDoBancoDados.
    /// </summary>
    public string CommonDb => IsHana ? ConstantesDoBancoDados.COMMONDB_NAME_HANA : ConstantesDoBancoDados.COMMONDB_NAME_SQL;
    public string SLDServer { get; set; }
}
