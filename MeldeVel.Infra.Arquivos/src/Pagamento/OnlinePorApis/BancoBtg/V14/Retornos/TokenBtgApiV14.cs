/*
 * Holds a token response, with fields named in snake_case.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14.Retornos
{
	public class TokenBtgApiV14
	{
		public string access_token { get; set; }		
		public string refresh_token { get; set; }		
		public string scope { get; set; }		
		public string id_token { get; set; }		
		public string session_id { get; set; }		
		/// <summary>
		/// Both session_id and sessionId exist, so either spelling can be filled.
		/// </summary>
		public string sessionId { get; set; }		
		public string token_type { get; set; }		
		/// <summary>
		/// An int, so it stays 0 if never set.
		/// </summary>
		public int expires_in { get; set; }
	}
}
