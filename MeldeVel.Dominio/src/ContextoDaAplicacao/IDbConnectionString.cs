/*
 * Describes database connection settings. Server, database names, credentials and engine flags are
 * settable. The connection strings, ProviderName, CommonDb and BancoDeDadosDoAddon are get-only,
 * so callers can read them but cannot assign them. ObterConnectionString returns a connection
 * string for a given database name.
 */
namespace MeldeVel.Dominio.ContextoDaAplicacao
{
    public interface IDbConnectionString
    {
        bool AmbienteCloud { get; set; }

        string CompanyDb { get; set; }

        string BancoDoAddon { get; set; }

        string ConnectionString { get; }

        string ConnectionStringDoAddon { get; }

        string ConnectionStringSemBanco { get; }

        string DbPassword { get; set; }

        string DbUser { get; set; }

        bool IsHana { get; set; }

        string ProviderName { get; }

        string Server { get; set; }

        string UserName { get; set; }

        string CommonDb { get; }

        string BancoDeDadosDoAddon { get; }

        string SLDServer { get; set; }

        string ObterConnectionString(string dbName);
    }
}
