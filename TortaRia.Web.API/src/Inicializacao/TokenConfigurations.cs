/*
 * Settings bound from configuration; Startup validates JWTs with the key, audience and issuer.
 */
namespace TortaRia.Web.API.Inicializacao;

public class TokenConfigurations
{
    public string SymmetricSecurityKey { get; set; }
    public string Audience { get; set; }
    public string Issuer { get; set; }
    public int TokenLifetimeInMinutes { get; set; }
}
