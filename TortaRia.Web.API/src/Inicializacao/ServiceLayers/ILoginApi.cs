/*
 * Declares a login contract that turns a login request into a session context.
 */
using TortaRia.Web.API.Inicializacao.Integridade;

namespace TortaRia.Web.API.Inicializacao.ServiceLayers;

public interface ILoginApi
{
    SessionContext Login(LoginRequest loginRequest);
}
