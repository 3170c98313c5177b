/*
 * Carries the login credentials and session details of a connected user.
 */
namespace TortaRia.Web.API.Inicializacao;

public class UsuarioESenha
{
    public string CompanyDb { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
    public string SessionId { get; set; }
    public string Version { get; set; }
    public int SessionTimeout { get; set; }
    public string NumeroDaInstalacao { get; set; } = null;
    public string CodigoDoUsuarioSap { get; set; } = null;

    /// <summary>
    /// Returns CodigoDoUsuarioSap unless it is null, empty or whitespace; for example, a value of "
    /// " yields UserName.
    /// </summary>
    public string ObterCodigoDoUsuarioSap()
    {
        return string.IsNullOrWhiteSpace(CodigoDoUsuarioSap) ? UserName : CodigoDoUsuarioSap;
    }
}
