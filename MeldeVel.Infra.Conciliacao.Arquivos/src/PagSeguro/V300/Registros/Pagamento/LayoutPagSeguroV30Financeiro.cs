/*
 * Describes the PagSeguro V3.00 payment reconciliation layout to the card-reconciliation framework
 * through ILayoutDeConciliacaoDeCartao. It gives a fixed layout code, description and operator
 * code, and the lookup lists for its code tables. Each lookup method forwards to the single
 * TabelasDaPagSeguroV30 instance built in the constructor. Every authentication, web-service user,
 * password, authorization and base-URL switch returns false or an empty string, matching the
 * text-file communication type.
 */
#region Using

using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System.Collections.Generic;

#endregion

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Pagamento
{
    public class LayoutPagSeguroV30Financeiro : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Created once per layout instance and shared by every lookup method, so all lists come
        /// from the same table object.
        /// </summary>
        private readonly TabelasDaPagSeguroV30 _tabelasDaPago;

        public LayoutPagSeguroV30Financeiro()
        {
            // Starts as Pagamento, but unlike TipoDeComunicacao this property has a public setter,
            // so callers can change it after construction.
            TipoDeConciliacao = TipoDeConciliacao.Pagamento;

            // The file comes in as a file, not a web service, which is why
            // every authentication key, web-service user, password and URL option below is turned
            // off.
            TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;

            _tabelasDaPago = new TabelasDaPagSeguroV30();
        }

        /// <summary>
        /// Fixed identifiers that depend on no instance state.
        /// </summary>
        public string CodigoDoLayout => "30V02";

        public string DescricaoDoLayout => "PagSeguro V3.00 - Pagamento";

        public string OperadoraCodigo => "010";

        public TipoDeConciliacao TipoDeConciliacao { get; set; }

        #region MyRegion

        public List<BandeiraCartao> ObterBandeiras()
        {
            return _tabelasDaPago.ObterBandeiras();
        }

        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasDaPago.ObterProdutos();
        }

        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            return _tabelasDaPago.ObterStatusDoCredito();
        }

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            return _tabelasDaPago.ObterMotivosDeAjuste();
        }

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasDaPago.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasDaPago.ObterTipoDeTransacao();
        }

        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasDaPago.ObterTipoDeAjuste();
        }

        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasDaPago.ObterTipoDeCaptura();
        }

        public Dictionary<string, string> ObterOperadoras()
        {
            return _tabelasDaPago.ObterOperadoras();
        }

        /// <summary>
        /// Empty because there is no web-service endpoint, consistent with HabilitaWsBaseUrl being
        /// false.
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
        /// Empty, so this layout offers no file-name template.
        /// </summary>
        public string TemplateNomeArquivo => "";

        #endregion MyRegion
    }
}
