/*
 * Describes the Mercado Pago reconciliation layout to the rest of the system. It gives fixed
 * identifiers, the operator code and the communication type. It states which authentication inputs
 * are enabled, with their labels: only key 1 is enabled, and it is treated as a password. It also
 * supplies a default base URI. Every lookup table (card brands, products, credit statuses,
 * adjustment reasons and types, capture types, operators) is delegated to one TabelasDaMercadoPago
 * instance created in the constructor.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.MercadoPago.Payments
{
    public class LayoutMercadoPago : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Single source for all lookup lists; it is created once per layout instance and is never
        /// replaced.
        /// </summary>
        private readonly TabelasDaMercadoPago _tabelasDaMercadoPago;

        /// <inheritdoc />
        public string CodigoDoLayout => "API_V1.0";

        /// <inheritdoc />
        public string DescricaoDoLayout => "Venda e Pagamentos Versão V1.0";

        /// <inheritdoc />
        public string OperadoraCodigo => "323";

        /// <inheritdoc />
        public TipoDeConciliacao TipoDeConciliacao { get; set; }

        /// <inheritdoc />
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

        /// <inheritdoc />
        public bool HabilitaChaveAutenticacao1 => true;

        /// <inheritdoc />
        public bool ChaveAutenticacao1EhSenha => true;

        /// <inheritdoc />
        public string LabelChaveAutenticacao1 => "Chave de Autorização";

        /// <inheritdoc />
        public bool HabilitaChaveAutenticacao2 => false;

        /// <inheritdoc />
        public bool ChaveAutenticacao2EhSenha => false;

        /// <inheritdoc />
        public string LabelChaveAutenticacao2 => "";

        /// <inheritdoc />
        public bool HabilitaChaveAutenticacao3 => false;

        /// <inheritdoc />
        public bool ChaveAutenticacao3EhSenha => false;

        /// <inheritdoc />
        public string LabelChaveAutenticacao3 => "";

        /// <inheritdoc />
        public bool HabilitaWsUsuario => false;

        /// <inheritdoc />
        public bool HabilitaWsSenha => false;

        /// <inheritdoc />
        public bool HabilitaSolicitarAutorizacao => false;

        /// <inheritdoc />
        public bool HabilitaWsBaseUrl => false;

        /// <inheritdoc />
        public string TemplateNomeArquivo => "";

        /// <summary>
        /// TipoDeComunicacao is get-only, so it can be set only here. TipoDeConciliacao starts as
        /// VendaEPagamento but stays settable by callers.
        /// </summary>
        public LayoutMercadoPago()
        {
            // RetornoMercadoPago stamps PagamentosDeVendas on its header and on each transaction,
            // and does not read this property.
            TipoDeConciliacao = TipoDeConciliacao.VendaEPagamento;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceRest;
            _tabelasDaMercadoPago = new TabelasDaMercadoPago();
        }

        /// <inheritdoc />
        public List<BandeiraCartao> ObterBandeiras()
        {
            // RetornoMercadoPago matches each payment's payment_method.type, or its
            // operation_type, against the trimmed CodigoExterno of these brands. When nothing
            // matches, it keeps the raw code.
            return _tabelasDaMercadoPago.ObterBandeiras();
        }

        /// <inheritdoc />
        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasDaMercadoPago.ObterProdutos();
        }

        /// <inheritdoc />
        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            return _tabelasDaMercadoPago.ObterStatusDoCredito();
        }

        /// <inheritdoc />
        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            return _tabelasDaMercadoPago.ObterMotivosDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasDaMercadoPago.ObterTipoDeTransacao();
        }

        /// <inheritdoc />
        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasDaMercadoPago.ObterTipoDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasDaMercadoPago.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            // RetornoMercadoPago assigns the first entry of this list as the capture type of every
            // transaction, and null when the list is empty.
            return _tabelasDaMercadoPago.ObterTipoDeCaptura();
        }

        /// <inheritdoc />
        public Dictionary<string, string> ObterOperadoras()
        {
            return _tabelasDaMercadoPago.ObterOperadoras();
        }

        /// <inheritdoc />
        public string ObterWsBaseUri()
        {
            // The trailing slash lets Path.Combine in the communicator append an API path such as
            // "v1/payments/search" directly.
            return "https://api.mercadopago.com/";
        }
    }
}
