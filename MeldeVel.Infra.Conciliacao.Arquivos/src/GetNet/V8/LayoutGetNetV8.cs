/*
 * Describes the V8.0 GetNet statement through ILayoutDeConciliacaoDeCartao with the same fixed
 * settings as LayoutGetNetV103: payment reconciliation, text-file transport, and every web-service
 * and authentication switch off. It differs in its code and description, and in taking every
 * lookup list from a TabelasDaGetNet instance, whereas the V10.3 layout uses TabelasDaGetNetV103.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V101;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V8
{
	/// <summary>
	/// Describes the Extrato Eletrônico GetNet V8.0 as a file-based statement; lookup tables come from
	/// TabelasDaGetNet.
	/// </summary>
	public class LayoutGetNetV8 : ILayoutDeConciliacaoDeCartao
	{
		/// <summary>
		/// Built once per instance and read by each of the nine table-returning Obter methods;
		/// readonly, so it is never replaced after construction.
		/// </summary>
		private readonly TabelasDaGetNet _tabelas;

		public LayoutGetNetV8()
		{
			// Publicly writable afterwards, unlike TipoDeComunicacao, which only the constructor
			// sets.
			TipoDeConciliacao = TipoDeConciliacao.Pagamento;
			TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
			_tabelas = new TabelasDaGetNet();
		}

		/// <summary>
		/// Used as the dictionary key when readers register, so it must be unique among layouts in
		/// the assembly; it is the code the layout identification gives this file's header.
		/// </summary>
		public string CodigoDoLayout => "V8.0";
		public string DescricaoDoLayout => "Extrato Eletrônico GetNet V8.0";

		/// <summary>
		/// Equal to LayoutGetNetV103's code, so the two layouts are distinguished only by
		/// CodigoDoLayout and the description.
		/// </summary>
		public string OperadoraCodigo => "007";

		public TipoDeConciliacao TipoDeConciliacao { get; set; }

		public List<BandeiraCartao> ObterBandeiras()
		{
			return _tabelas.ObterBandeiras();
		}

		public List<ProdutoDoCartao> ObterProdutos()
		{
			return _tabelas.ObterProdutos();
		}

		/// <summary>
		/// Forwards to ObterStatusDoCredito, and ObterMotivosDeAjustes below forwards to
		/// ObterMotivosDeAjuste; the method names differ between the two classes.
		/// </summary>
		public List<StatusDoCreditoCartao> ObterStatusDeCredito()
		{
			return _tabelas.ObterStatusDoCredito();
		}

		public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
		{
			return _tabelas.ObterMotivosDeAjuste();
		}

		public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
		{
			return _tabelas.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
		}

		public List<TipoTransacaoCartao> ObterTipoDeTransacao()
		{
			return _tabelas.ObterTipoDeTransacao();
		}

		public List<TipoAjusteCartao> ObterTipoDeAjuste()
		{
			return _tabelas.ObterTipoDeAjuste();
		}

		public List<TipoCapturaCartao> ObterTipoDeCaptura()
		{
			return _tabelas.ObterTipoDeCaptura();
		}

		public Dictionary<string, string> ObterOperadoras()
		{
			return _tabelas.ObterOperadoras();
		}

		/// <summary>
		/// Empty, matching the ArquivoTexto transport and HabilitaWsBaseUrl being false.
		/// </summary>
		public string ObterWsBaseUri()
		{
			return string.Empty;
		}

		public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

		/// <summary>
		/// Every Habilita and EhSenha flag below is false and every label is empty, so no
		/// credential or web-service field applies to this layout.
		/// </summary>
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
