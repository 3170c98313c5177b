/*
 * Builds connection strings for either SAP HANA or SQL Server from settable server, credential and
 * database properties, and IsHana chooses the format of every one of them. On HANA the server
 * value is passed through SubStringAteFinal with "@" and any "@" left over is removed, and the
 * database is given as CURRENTSCHEMA; on SQL Server it is given as Database. The four strings
 * differ only in which database they target: one passed by the caller, none, CompanyDb or the
 * add-on database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using LicenseControlLib;

namespace MeldeVel.Service.Configuration;

public class DbConnectionStringApi : IDbConnectionStringApi
{
    public string ProviderName => "";

    public string Server { get; set; }
    public string CompanyDb { get; set; }
    public string DbUser { get; set; }
    public string DbPassword { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
    public string ServiceLayer { get; set; }
    public bool IsHana { get; set; }
    public bool AmbienteCloud { get; set; }
    public string BancoDoAddon { get; set; }
    /// <summary>
    /// In a cloud environment this resolves to CompanyDb, otherwise to BancoDoAddon; with
    /// AmbienteCloud true and CompanyDb set to SBODEMO the result is SBODEMO whatever BancoDoAddon
    /// holds.
    /// </summary>
    public string BancoDeDadosDoAddon => AmbienteCloud ? CompanyDb : BancoDoAddon;
    public string SessionId { get; set; }
    public string RouteId { get; set; }
    public string TokenDeAcesso { get; set; }
    public string IdDaEmpresaNoSap { get; set; }
    public string Version { get; set; }
    public int SessionTimeout { get; set; }
    
    /// <summary>
    /// A null, empty or whitespace name returns ConnectionStringSemBanco instead. Otherwise double
    /// quotes are removed from the name, so "MYDB" becomes MYDB in either CURRENTSCHEMA or
    /// Database.
    /// </summary>
    public string ObterConnectionString(string dbName)
    {
        if (string.IsNullOrWhiteSpace(dbName))
        {
            return ConnectionStringSemBanco;
        }
        
        // On HANA the connection is encrypted with certificate validation; on SQL Server
        // Connection Timeout=0 makes opening a connection wait without limit, and the pool is
        // capped at 300 connections.
        return
            IsHana ?
                $"UID={DbUser};PWD={DbPassword};Server={Server.SubStringAteFinal("@").Replace("@", string.Empty)};CURRENTSCHEMA={dbName.Replace("\"", string.Empty)};encrypt=true;sslValidateCertificate=true"
                : $"Server={Server};" +
                  $"Database={dbName.Replace("\"", string.Empty)};" +
                  $"User Id={DbUser};" +
                  $"Password={DbPassword};" +
                  $"Connection Timeout=0;TrustServerCertificate=False;Max Pool Size=300;";
    }

    /// <summary>
    /// Same server and credentials as the other strings, but with no CURRENTSCHEMA or Database key,
    /// so the session starts on the server's default database.
    /// </summary>
    public string ConnectionStringSemBanco =>
        IsHana ?
            $"UID={DbUser};PWD={DbPassword};Server={Server.SubStringAteFinal("@").Replace("@", string.Empty)};encrypt=true;sslValidateCertificate=true"
            : $"Server={Server};" +
              $"User Id={DbUser};" +
              $"Password={DbPassword};" +
              $"Connection Timeout=0;TrustServerCertificate=False;Max Pool Size=300;";

    /// <summary>
    /// Targets CompanyDb; quotes are stripped from it only on the HANA branch, while the SQL Server
    /// branch inserts it as is.
    /// </summary>
    public string ConnectionString =>
    IsHana ?
        $"UID={DbUser};PWD={DbPassword};Server={Server.SubStringAteFinal("@").Replace("@", string.Empty)};CURRENTSCHEMA={CompanyDb.Replace("\"", string.Empty)};encrypt=true;sslValidateCertificate=true"
        : $"Server={Server};" +
          $"Database={CompanyDb};" +
          $"User Id={DbUser};" +
          $"Password={DbPassword};" +
          $"Connection Timeout=0;TrustServerCertificate=False;Max Pool Size=300;";
    
    /// <summary>
    /// The database name is stripped of quotes and then wrapped in one pair of double quotes, so a
    /// name like MeldeVel becomes "MeldeVel".
    /// </summary>
    public string ConnectionStringDoAddon =>
        IsHana ?
            $"UID={DbUser};PWD={DbPassword};Server={Server.SubStringAteFinal("@").Replace("@", string.Empty)};CURRENTSCHEMA=\"{BancoDeDadosDoAddon.Replace("\"", string.Empty)}\";encrypt=true;sslValidateCertificate=true"
            : $"Server={Server};" +
              $"Database=\"{BancoDeDadosDoAddon}\";" +
              $"User Id={DbUser};" +
              $"Password={DbPassword};" +
              $"Connection Timeout=0;TrustServerCertificate=False;Max Pool Size=300;";

    /// <summary>
    /// Name of the common database, spelled without the hyphen on HANA and with it on SQL Server.
    /// </summary>
    public string CommonDb => IsHana ? "SBOCOMMON" : "SBO-COMMON";

    public string SLDServer { get; set; }
}
