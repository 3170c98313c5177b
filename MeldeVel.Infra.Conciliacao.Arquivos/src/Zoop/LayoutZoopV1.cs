/*
 * Describes the Zoop card statement layout: a payment reconciliation received as a text file,
 * identified by code "V1.4.5" and operator code "021". The lookup tables (brands, products, credit
 * status, adjustment reasons and types, transaction and capture types, operators) are all
 * delegated to one TabelasDaZoop instance created with the layout. Every web service and
 * authentication option is switched off, with empty labels, an empty base URI and an empty file
 * name template.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop
{
	public class LayoutZoopV1 : ILayoutDeConciliacaoDeCartao
	{
		private readonly TabelasDaZoop _tabelasDaZoop;

		public LayoutZoopV1()
		{
			TipoDeConciliacao = TipoDeConciliacao.Pagamento;
			TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
			_tabelasDaZoop = new TabelasDaZoop();
		}

		/// <summary>
		/// This code is the key under which the file manipulators register any reader whose layout
		/// returns it, so changing it changes which reader gets created.
		/// </summary>
		public string CodigoDoLayout => "V1.4.5";
		public string DescricaoDoLayout => "Extrato Eletrônico Zoop V1.4.5";

		public string OperadoraCodigo => "021";

		/// <summary>
		/// Set to payment in the constructor but still writable, unlike TipoDeComunicacao, which is
		/// fixed at construction.
		/// </summary>
		public TipoDeConciliacao TipoDeConciliacao { get; set; }

		public List<BandeiraCartao> ObterBandeiras()
		{
			return _tabelasDaZoop.ObterBandeiras();
		}

		public List<ProdutoDoCartao> ObterProdutos()
		{
			return _tabelasDaZoop.ObterProdutos();
		}

		public List<StatusDoCreditoCartao> ObterStatusDeCredito()
		{
			return _tabelasDaZoop.ObterStatusDoCredito();
		}

		public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
		{
			return _tabelasDaZoop.ObterMotivosDeAjuste();
		}

		public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
		{
			return _tabelasDaZoop.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
		}

		public List<TipoTransacaoCartao> ObterTipoDeTransacao()
		{
			return _tabelasDaZoop.ObterTipoDeTransacao();
		}

		public List<TipoAjusteCartao> ObterTipoDeAjuste()
		{
			return _tabelasDaZoop.ObterTipoDeAjuste();
		}

		public List<TipoCapturaCartao> ObterTipoDeCaptura()
		{
			return _tabelasDaZoop.ObterTipoDeCaptura();
		}

		public Dictionary<string, string> ObterOperadoras()
		{
			return _tabelasDaZoop.ObterOperadoras();
		}

		public string ObterWsBaseUri()
		{
			return string.Empty;
		}

		public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

		public bool HabilitaChaveAutenticacao1 => false;

		public bool ChaveAutenticacao1EhSenha => false;

		public string LabelChaveAutenticacao1 => "";

		public bool HabilitaChaveAutenticacao2 => false;

		public bool ChaveAutenticacao2EhSenha => false;

		public string LabelChaveAutenticacao2 => "";

		public bool HabilitaChaveAutenticacao3 => false;

		public bool ChaveAutenticacao3EhSenha => false;

		public string LabelChaveAutenticacao3 => "";

		public bool HabilitaWsUsuario => false;

		public bool HabilitaWsSenha => false;

		public bool HabilitaSolicitarAutorizacao => false;

		public bool HabilitaWsBaseUrl => false;

		public string TemplateNomeArquivo => "";
	}
}
