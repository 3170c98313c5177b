/*
 * Base class for an operadora's lookup tables. Every member is abstract, so a subclass must supply
 * brands, products, capture types, adjustment reasons and types, the reason-to-type pairing,
 * transaction types, credit statuses and the operadora map.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public abstract class TabelasOperadoraCartao
	{
		public abstract List<BandeiraCartao> ObterBandeiras();
		public abstract List<ProdutoDoCartao> ObterProdutos();
		public abstract List<TipoCapturaCartao> ObterTipoDeCaptura();
		public abstract List<MotivoAjusteCartao> ObterMotivosDeAjuste();
		public abstract List<TipoAjusteCartao> ObterTipoDeAjuste();
		public abstract List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
		public abstract List<TipoTransacaoCartao> ObterTipoDeTransacao();
		public abstract List<StatusDoCreditoCartao> ObterStatusDoCredito();
		public abstract Dictionary<string, string> ObterOperadoras();
	}
}
