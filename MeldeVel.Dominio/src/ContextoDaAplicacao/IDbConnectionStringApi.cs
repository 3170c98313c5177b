/*
 * Extends the connection settings with the values an API connection carries: session, route,
 * access token, company id, version, session timeout, password and service layer. All of them are
 * settable.
 */
namespace MeldeVel.Dominio.ContextoDaAplicacao
{
    public interface IDbConnectionStringApi : IDbConnectionString
    {
        string SessionId { get; set; }

        string RouteId { get; set; }

        string TokenDeAcesso { get; set; }

        string IdDaEmpresaNoSap { get; set; }

        string Version { get; set; }

        int SessionTimeout { get; set; }

        string Password { get; set; }

        string ServiceLayer { get; set; }
    }
}
