/*
 * Authenticates an API key by comparing it with the "Token" parameter of the current connection
 * service. It returns a principal on a match and null otherwise.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Claims;
using MeldeVel.Dominio.Comum;
using MeldeVel.Service.Configuration;
using InventApp.Client.ServicesConnection;

namespace MeldeVel.Service.Servicos.Api;

public class UserDatabase
{
    /// <summary>
    /// Both sides are upper-cased, so a parameter named "token" or "Token" matches.
    /// </summary>
    private static string NomeParametroToken => "Token".ToUpper();

    public static ClaimsPrincipal GetUserFromApiKey(string apiKey)
    {
        var informacoesAmbiente = InjecaoDependenciaInfraServico.Resolve<IInformacoesAmbiente>(InjecaoDependenciaInfraServico.ServiceProvider);
        var service = informacoesAmbiente.ServicoDeConexao;

        var apiKeyResponse = service.Parametros?.FirstOrDefault(p => p.Nome?.ToUpper() == NomeParametroToken);
        var apiKeyValido = apiKeyResponse?.Valor ?? "";
        // A missing or empty configured token rejects every key. The key itself is compared
        // case-sensitively.
        var apiKeyEhValido = !string.IsNullOrEmpty(apiKeyValido) && apiKeyValido.Equals(apiKey);

        if (!apiKeyEhValido)
        {
            // null here means the key is not authenticated.
            return null;
        }

        // The identity's name is the API key itself, with no password.
        var httpListenerBasicIdentity = new HttpListenerBasicIdentity(apiKey, null);
        var claimsPrincipal = new ClaimsPrincipal(httpListenerBasicIdentity);

        return claimsPrincipal;
    }
}
