/*
 * Describes one reconciliation layout: its code, description, operadora code and communication
 * type. It also supplies lookup tables (brands, products, credit statuses, adjustment reasons and
 * types, transaction and capture types, operadoras) and flags and labels that say which credential
 * fields apply.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{

	public interface ILayoutDeConciliacaoDeCartao
	{
		string CodigoDoLayout { get; }
		string DescricaoDoLayout { get; }
		string OperadoraCodigo { get; }
		/// <summary>
		/// TipoDeConciliacao is the only settable member.
		/// </summary>
		TipoDeConciliacao TipoDeConciliacao { get; set; }
		List<BandeiraCartao> ObterBandeiras();
		List<ProdutoDoCartao> ObterProdutos();
		List<StatusDoCreditoCartao> ObterStatusDeCredito();
		List<MotivoAjusteCartao> ObterMotivosDeAjustes();
		List<TipoTransacaoCartao> ObterTipoDeTransacao();
		List<TipoAjusteCartao> ObterTipoDeAjuste();
		List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
		List<TipoCapturaCartao> ObterTipoDeCaptura();
		Dictionary<string, string> ObterOperadoras();
		string ObterWsBaseUri();
		TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
		/// <summary>
		/// Three numbered key slots, each with an enable flag, a flag marking it as a password, and
		/// a label.
		/// </summary>
		bool HabilitaChaveAutenticacao1 { get; }
		bool ChaveAutenticacao1EhSenha { get; }
		string LabelChaveAutenticacao1 { get; }
		bool HabilitaChaveAutenticacao2 { get; }
		bool ChaveAutenticacao2EhSenha { get; }
		string LabelChaveAutenticacao2 { get; }
		bool HabilitaChaveAutenticacao3 { get; }
		bool ChaveAutenticacao3EhSenha { get; }
		string LabelChaveAutenticacao3 { get; }
		bool HabilitaWsUsuario { get; }
		bool HabilitaWsSenha { get; }
		bool HabilitaSolicitarAutorizacao { get; }
		bool HabilitaWsBaseUrl { get; }
		string TemplateNomeArquivo { get; }
	}
}
