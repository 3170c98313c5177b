using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	/// <summary>
	/// The authorisation an acquirer's API grants: the access token, the token that renews it,
	/// their expiry texts as the API sends them, and the error flag with its messages.
	/// </summary>
	public class AutorizacaoCredenciamentoApi
	{
		public string Token { get; set; }
		public string TokenAtualizacao { get; set; }
		public string DataExepricaoToken { get; set; }
		public string DataExpriracaoTokenAtualizacao { get; set; }
		public bool ErroToken { get; set; }
		public List<string> Mensagens { get; set; }
	}
}
