/*
 * Presents the operator "013" layout to the reconciliation code: its identity (code, description
 * and operator), its reconciliation and communication kinds, and its lookup tables. The
 * constructor sets the reconciliation type to sale and the communication to text file, and creates
 * the single TabelasLinxPay that every table method forwards to. Some names differ between the two
 * classes: ObterStatusDeCredito calls ObterStatusDoCredito, and ObterMotivosDeAjustes calls
 * ObterMotivosDeAjuste. Because the tables build their lists on each call, every getter returns a
 * new list.
 */
using System.Collections.Generic;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V40
{
	/// <summary>
	/// Layout "004.00" for operator "013". It reads files only: the base URI and every web service
	/// and authentication option are empty or off, and every table call goes to TabelasLinxPay.
	/// </summary>
	public class LayoutLinxPayV40 : ILayoutDeConciliacaoDeCartao
    {
		/// <summary>
		/// Created once in the constructor; its methods keep no state, so every call through it
		/// returns the same data.
		/// </summary>
		private readonly TabelasLinxPay _tabelasLinxPay;
		public LayoutLinxPayV40()
        {
			// TipoDeConciliacao has a public setter, so this Venda default can be replaced after
			// construction. TipoDeComunicacao is get-only and stays as set here.
			TipoDeConciliacao = TipoDeConciliacao.Venda;
			TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
			_tabelasLinxPay = new TabelasLinxPay();
		}

		public string CodigoDoLayout => "004.00";
		public string DescricaoDoLayout => "Extrato Eletrônico LinxPay V4.0";
		/// <summary>
		/// Has to equal the Operadora value on the rows the tables return, which is "013".
		/// </summary>
		public string OperadoraCodigo => "013";
		public TipoDeConciliacao TipoDeConciliacao { get; set; }

        public List<BandeiraCartao> ObterBandeiras()
        {
            return _tabelasLinxPay.ObterBandeiras();
        }

        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasLinxPay.ObterProdutos();
        }

        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            return _tabelasLinxPay.ObterStatusDoCredito();
        }

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            return _tabelasLinxPay.ObterMotivosDeAjuste();
        }

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasLinxPay.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasLinxPay.ObterTipoDeTransacao();
        }

        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasLinxPay.ObterTipoDeAjuste();
        }

        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasLinxPay.ObterTipoDeCaptura();
        }

        public Dictionary<string, string> ObterOperadoras()
        {
            return _tabelasLinxPay.ObterOperadoras();
        }

        /// <summary>
        /// Returns an empty string because this layout reads text files and uses no web service
        /// address.
        /// </summary>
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
        /// <summary>
        /// An empty value here means the layout gives no file name pattern.
        /// </summary>
        public string TemplateNomeArquivo => "";
    }
}
