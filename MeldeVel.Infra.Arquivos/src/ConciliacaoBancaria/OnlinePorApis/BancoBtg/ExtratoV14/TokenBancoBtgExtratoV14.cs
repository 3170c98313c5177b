/*
 * Token response data: access token, token type and lifetime in seconds.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV14
{
	public class TokenBancoBtgExtratoV14
	{
		public string access_token { get; set; }
		public string token_type { get; set; }
		public int expires_in { get; set; }
	}
}
