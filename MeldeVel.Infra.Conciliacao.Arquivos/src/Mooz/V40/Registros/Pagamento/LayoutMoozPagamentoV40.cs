/*
 * Describes the payment statement layout to the reconciliation code through
 * ILayoutDeConciliacaoDeCartao: fixed identity strings, flags that switch off every credential and
 * web service input, and lookup lists. Each Obter method except ObterWsBaseUri delegates to the
 * TabelasMooz instance built in the constructor, so apart from that instance the only state is the
 * settable reconciliation type.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Pagamento
{
	/// <summary>
	/// The payment statement layout. It shares operator "027" and the lookup tables with the sales
	/// layout, and only its code and description set it apart.
	/// </summary>
	public class LayoutMoozPagamentoV40 : ILayoutDeConciliacaoDeCartao
	{
		/// <summary>
		/// Built once in the constructor and never reassigned, so every lookup call on this object
		/// reads from the same instance.
		/// </summary>
		private readonly TabelasMooz _tabelasMooz;
		/// <summary>
		/// TipoDeConciliacao starts as Pagamento but stays settable.
		/// </summary>
		public LayoutMoozPagamentoV40()
		{
			TipoDeConciliacao = TipoDeConciliacao.Pagamento;
			// Get-only, so text-file communication is fixed for the object's lifetime and cannot
			// be changed afterwards.
			TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
			_tabelasMooz = new TabelasMooz();
		}

		/// <summary>
		/// The trailing "P" keeps it distinct from the sales layout "V4.0.0V".
		/// </summary>
		public string CodigoDoLayout { get { return "V4.0.0P"; } }
		public string DescricaoDoLayout { get { return "EXTRATO DE PAGAMENTOS"; } }
		public string OperadoraCodigo { get { return "027"; } }
		public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
		public TipoDeConciliacao TipoDeConciliacao { get; set; }

		/// <summary>
		/// All three authentication keys are disabled, none is treated as a password, and their
		/// labels are empty.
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
		/// <summary>
		/// No web service user, password, authorization request or base URL is offered.
		/// </summary>
		public bool HabilitaWsUsuario { get { return false; } }
		public bool HabilitaWsSenha { get { return false; } }
		public bool HabilitaSolicitarAutorizacao { get { return false; } }
		public bool HabilitaWsBaseUrl { get { return false; } }
		/// <summary>
		/// Empty: this layout supplies no file name template.
		/// </summary>
		public string TemplateNomeArquivo { get { return ""; } }

		public List<BandeiraCartao> ObterBandeiras()
		{
			return _tabelasMooz.ObterBandeiras();
		}

		public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
		{
			return _tabelasMooz.ObterMotivosDeAjuste();
		}

		/// <summary>
		/// Unlike the other lookups, this returns a dictionary of string pairs rather than a typed
		/// list.
		/// </summary>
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

		public string ObterWsBaseUri()
		{
			// Matches HabilitaWsBaseUrl being false: no base address is given.
			return string.Empty;
		}
	}
}
