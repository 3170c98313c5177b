/*
 * Token reply from Sicoob. expires_in is an int, and the attribute maps the hyphenated
 * not-before-policy key, which cannot be a C# name.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSicoob.V30;

public class TokenSicoobV30
{
    public string access_token { get; set; }
    public int expires_in { get; set; }
    public string token_type { get; set; }
    public string id_token { get; set; }
    [Newtonsoft.Json.JsonProperty("not-before-policy")]
    public int notbeforepolicy { get; set; }
    public string session_state { get; set; }
    public string scope { get; set; }
}
