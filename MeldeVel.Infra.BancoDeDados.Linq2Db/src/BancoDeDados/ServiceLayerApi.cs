using B1SLayer;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

/// <summary>
/// Service Layer connections from the connection settings: a settings object that already holds a
/// session (SessionId, RouteId) reuses it; otherwise the connection logs in with the company
/// database, user and password. Without settings, the application's own settings are used.
/// </summary>
public class ServiceLayerApi : IServiceLayerApi
{
    private const int TentativasDeLogin = 3;
    private readonly IDbConnectionStringApi _dbConnectionStringApi;

    public ServiceLayerApi(IDbConnectionStringApi dbConnectionStringApi)
    {
        _dbConnectionStringApi = dbConnectionStringApi;
    }

    public SLConnection ObterServiceLayer(IDbConnectionStringApi dbConnectionStringApi = null)
    {
        var connectionString = dbConnectionStringApi ?? _dbConnectionStringApi;
        if (string.IsNullOrEmpty(connectionString.SessionId))
            return CriarServiceLayerDoUsuario(connectionString);

        return new SLConnection(connectionString.ServiceLayer,
            _ => $"B1SESSION={connectionString.SessionId};ROUTEID={connectionString.RouteId}",
            connectionString.SessionTimeout,
            TentativasDeLogin);
    }

    public SLConnection CriarServiceLayerDoUsuario(IDbConnectionStringApi dbConnectionStringApi)
    {
        return new SLConnection(dbConnectionStringApi.ServiceLayer,
            dbConnectionStringApi.CompanyDb,
            dbConnectionStringApi.UserName,
            dbConnectionStringApi.Password);
    }
}
