/*
 * Token settings; ActionFilter decrypts the session claim with SymmetricSecurityKey.
 */
namespace TortaRia.Servico.API.Inicializacao.Configuracoes;

public class TokenConfigurations
{
    public string SymmetricSecurityKey { get; set; }
    public string Audience { get; set; }
    public string Issuer { get; set; }
    public int TokenLifetimeInMinutes { get; set; }
}
