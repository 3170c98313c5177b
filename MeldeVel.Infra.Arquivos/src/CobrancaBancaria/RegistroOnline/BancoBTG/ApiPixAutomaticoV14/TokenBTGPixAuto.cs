/*
 * Receives a token reply; expires_in is its only numeric field, and session_id and sessionId are
 * kept as two separate properties.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14;

public class TokenBTGPixAuto
{
    public string access_token { get; set; }
    public string refresh_token { get; set; }
    public string scope { get; set; }
    public string id_token { get; set; }
    public string session_id { get; set; }
    public string sessionId { get; set; }
    public string token_type { get; set; }
    public int expires_in { get; set; }
}
