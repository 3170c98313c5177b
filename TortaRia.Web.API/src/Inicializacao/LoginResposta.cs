/*
 * Holds a login reply: session id, version and session timeout.
 */
namespace TortaRia.Web.API.Inicializacao;

public class LoginResposta
{
    public string SessionId { get; set; }
    public string Version { get; set; }
    public int SessionTimeout { get; set; }
}
