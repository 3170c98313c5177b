/*
 * Describes the acquirer's V2.01 movement layout for card reconciliation. It fixes the layout
 * code, description and operator code, and sets REST as the communication type. The constructor
 * also sets one run to cover both sales and payments. Every lookup method delegates to the single
 * tables object built in the constructor. The authentication settings enable only the first key,
 * labeled "Token" and marked as a password. User, password, authorization request and base-URL
 * entry are all switched off.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagSeguro.Versao20
{
    public class LayoutPagSeguroV20 : ILayoutDeConciliacaoDeCartao
    {
        #region AtributosPublicos
        public string CodigoDoLayout => "V2.01";
        public string DescricaoDoLayout => "Movimentação Financeira V2.01";
        public string OperadoraCodigo => "022";

        public TipoDeConciliacao TipoDeConciliacao { get; set; }
        #endregion

        #region Atributos

        /// <summary>
        /// Created once in the constructor and shared by every lookup method below, so each table
        /// comes from this one instance.
        /// </summary>
        private readonly TabelasDaPagSeguro _tabelasDaPagSeguro;
        #endregion

        #region Construtor
        public LayoutPagSeguroV20()
        {
            // Both sales and payments, because one run fetches both sales (tipoMovimento 1) and receivables
            // (tipoMovimento 2).
            TipoDeConciliacao = TipoDeConciliacao.VendaEPagamento;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceRest;

            _tabelasDaPagSeguro = new TabelasDaPagSeguro();
        }
        #endregion

        #region MétodosPublicos

        public List<BandeiraCartao> ObterBandeiras() => _tabelasDaPagSeguro.ObterBandeiras();

        public List<ProdutoDoCartao> ObterProdutos() => _tabelasDaPagSeguro.ObterProdutos();

        public List<StatusDoCreditoCartao> ObterStatusDeCredito()  => _tabelasDaPagSeguro.ObterStatusDoCredito();

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes() => _tabelasDaPagSeguro.ObterMotivosDeAjuste();

        public List<TipoTransacaoCartao> ObterTipoDeTransacao() => _tabelasDaPagSeguro.ObterTipoDeTransacao();

        public List<TipoAjusteCartao> ObterTipoDeAjuste() => _tabelasDaPagSeguro.ObterTipoDeAjuste();

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() => _tabelasDaPagSeguro.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();

        public List<TipoCapturaCartao> ObterTipoDeCaptura() => _tabelasDaPagSeguro.ObterTipoDeCaptura();

        public Dictionary<string, string> ObterOperadoras() => _tabelasDaPagSeguro.ObterOperadoras();

        /// <summary>
        /// Fixed address for this layout; the reader in RetornoPagSeguroV20 builds its requests
        /// from ConciliacaoDeCartao.WsUrl, not from this method.
        /// </summary>
        public string ObterWsBaseUri() => "https://edi.api.pagbank.com.br/edi/v1/2.01/";

        #endregion

        #region AtributosConcreto
        /// <summary>
        /// Get-only, so only the constructor can set it, and there it is fixed to WebServiceRest.
        /// </summary>
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
        #endregion

        #region ChaveAutenticacao
        public bool HabilitaChaveAutenticacao1 => true;

        /// <summary>
        /// The single enabled key is treated as a secret value, unlike keys 2 and 3, which are
        /// disabled and have empty labels.
        /// </summary>
        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Token";

        public bool HabilitaChaveAutenticacao2 => false;

        public bool ChaveAutenticacao2EhSenha => false;

        public string LabelChaveAutenticacao2 => "";

        public bool HabilitaChaveAutenticacao3 => false;

        public bool ChaveAutenticacao3EhSenha => false;

        public string LabelChaveAutenticacao3 => "";
        #endregion

        #region UsuarioPadraoWebService
        public bool HabilitaWsUsuario => false;

        public bool HabilitaWsSenha => false;
        #endregion

        #region WebService
        public bool HabilitaSolicitarAutorizacao => false;
        public bool HabilitaWsBaseUrl => false;
        # endregion

        #region NomeArquivo

        /// <summary>
        /// RetornoPagSeguroV20 builds the file name with its own format string rather than from
        /// this template, using the first contract and the operation date as ddMMyyyy.
        /// </summary>
        public string TemplateNomeArquivo { get; } = "PagSeguroV2.01-{ContratoAdquirente}-{DataOperacao}.json";

        #endregion
    }
}
