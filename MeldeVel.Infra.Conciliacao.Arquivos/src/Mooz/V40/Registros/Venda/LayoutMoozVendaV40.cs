/*
 * Describes the V4.0 sales-statement layout for one card operator: its fixed codes, which
 * authentication and web-service inputs it asks for, and the lookup tables it exposes. Every
 * lookup method forwards to the single TabelasMooz instance built in the constructor. The sales
 * reader creates this layout and copies CodigoDoLayout, OperadoraCodigo and TipoDeConciliacao onto
 * its reconciliation result.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Venda
{
	public class LayoutMoozVendaV40 : ILayoutDeConciliacaoDeCartao
	{
		private readonly TabelasMooz _tabelasMooz;
		public LayoutMoozVendaV40()
		{
			// TipoDeConciliacao has a public setter, so Venda is only its starting value; the
			// reader copies whatever value it holds at conversion time.
			TipoDeConciliacao = TipoDeConciliacao.Venda;
			TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
			_tabelasMooz = new TabelasMooz();
		}

		/// <summary>
		/// CodigoDoLayout and DescricaoDoLayout also form the reader's incompatible-file error
		/// message.
		/// </summary>
		public string CodigoDoLayout { get { return "V4.0.0V"; } }
		public string DescricaoDoLayout { get { return "EXTRATO DE VENDAS"; } }
		public string OperadoraCodigo { get { return "027"; } }
		public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
		public TipoDeConciliacao TipoDeConciliacao { get; set; }

		/// <summary>
		/// Every authentication-key and web-service switch here returns false, with empty labels,
		/// so the layout takes its input only as a text file.
		/// </summary>
		public bool HabilitaChaveAutenticacao1 { get { return false; } }
		public bool ChaveAutenticacao1EhSenha { get { return false; } }
		public string LabelChaveAutenticacao1 { get { return ""; } }
		public bool HabilitaChaveAutenticacao2 { get { return false; } }
		public bool ChaveAutenticacao2EhSenha { get { return false; } }
		public string LabelChaveAutenticacao2 { get { return ""; } }

		public bool HabilitaChaveAutenticacao3 { get { return false; } }
		public bool ChaveAutenticacao3EhSenha { get { return false; } }
		public string LabelChaveAutenticacao3 { get { return ""; } }
		public bool HabilitaWsUsuario { get { return false; } }
		public bool HabilitaWsSenha { get { return false; } }
		public bool HabilitaSolicitarAutorizacao { get { return false; } }
		public bool HabilitaWsBaseUrl { get { return false; } }
		public string TemplateNomeArquivo { get { return ""; } }

		public List<BandeiraCartao> ObterBandeiras()
		{
			return _tabelasMooz.ObterBandeiras();
		}

		public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
		{
			return _tabelasMooz.ObterMotivosDeAjuste();
		}

		public Dictionary<string, string> ObterOperadoras()
		{
			return _tabelasMooz.ObterOperadoras();
		}

		public List<ProdutoDoCartao> ObterProdutos()
		{
			return _tabelasMooz.ObterProdutos();
		}

		public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
		{
			return _tabelasMooz.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
		}

		public List<StatusDoCreditoCartao> ObterStatusDeCredito()
		{
			return _tabelasMooz.ObterStatusDoCredito();
		}

		public List<TipoAjusteCartao> ObterTipoDeAjuste()
		{
			return _tabelasMooz.ObterTipoDeAjuste();
		}

		public List<TipoCapturaCartao> ObterTipoDeCaptura()
		{
			return _tabelasMooz.ObterTipoDeCaptura();
		}

		public List<TipoTransacaoCartao> ObterTipoDeTransacao()
		{
			return _tabelasMooz.ObterTipoDeTransacao();
		}

		/// <summary>
		/// Returns an empty URI, matching HabilitaWsBaseUrl being false.
		/// </summary>
		public string ObterWsBaseUri()
		{
			return string.Empty;
		}
	}
}
