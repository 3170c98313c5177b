/*
 * Pairs the claim name required by authorization with stored credentials.
 */
namespace TortaRia.Web.API.Inicializacao;

public class SessionContext
{
    public const string StoredContext = "SS1_DE";
    public UsuarioESenha UsuarioESenha { get; set; }
}
