/*
 * Describes the payment API's conciliation setup to the shared card-conciliation code. Its flags
 * tell the configuration screen to ask only for the secret key and a base URL, and the reader gets
 * no fixed address, since ObterWsBaseUri is empty. The reconciliation type defaults to sales and
 * payments but stays settable, while the communication type is fixed as REST in the constructor.
 * The empty file-name template means no file name is derived from this layout. All lookup tables
 * are answered by one TabelasStripe instance that the constructor creates.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10
{
    /// <summary>
    /// Settings of the Stripe API: the secret key that the reader sends as a bearer token and the
    /// base URL, which the user enters; no user, password or file name template.
    /// </summary>
    public class LayoutStripeV10 : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Created once in the constructor and used by every Obter… method, so all callers share
        /// the same tables.
        /// </summary>
        private readonly TabelasStripe _tabelasStripe;

        /// <inheritdoc />
        public string CodigoDoLayout => "V1.0";

        /// <inheritdoc />
        public string DescricaoDoLayout => "Stripe API V1.0";

        /// <inheritdoc />
        public string OperadoraCodigo => "025";

        /// <inheritdoc />
        public TipoDeConciliacao TipoDeConciliacao { get; set; }

        /// <inheritdoc />
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

        /// <inheritdoc />
        public bool HabilitaChaveAutenticacao1 => true;

        /// <inheritdoc />
        public bool ChaveAutenticacao1EhSenha => true;

        /// <inheritdoc />
        public string LabelChaveAutenticacao1 => "Chave Secreta";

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
        public bool HabilitaWsBaseUrl => true;

        /// <inheritdoc />
        public string TemplateNomeArquivo => "";

        /// <summary>
        /// Both enum properties get their values here; TipoDeComunicacao has no setter, so this is
        /// the only place it is set.
        /// </summary>
        public LayoutStripeV10()
        {
            TipoDeConciliacao = TipoDeConciliacao.VendaEPagamento;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceRest;
            _tabelasStripe = new TabelasStripe();
        }

        /// <inheritdoc />
        public List<BandeiraCartao> ObterBandeiras()
        {
            // Each Obter… method below returns exactly what the matching TabelasStripe method
            // returns, with no filtering or copying here.
            return _tabelasStripe.ObterBandeiras();
        }

        /// <inheritdoc />
        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasStripe.ObterProdutos();
        }

        /// <inheritdoc />
        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            // The interface's name ObterStatusDeCredito maps to the table's ObterStatusDoCredito.
            return _tabelasStripe.ObterStatusDoCredito();
        }

        /// <inheritdoc />
        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            return _tabelasStripe.ObterMotivosDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasStripe.ObterTipoDeTransacao();
        }

        /// <inheritdoc />
        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasStripe.ObterTipoDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasStripe.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasStripe.ObterTipoDeCaptura();
        }

        /// <inheritdoc />
        public Dictionary<string, string> ObterOperadoras()
        {
            // Operator codes come from the same tables as the rest, not from OperadoraCodigo.
            return _tabelasStripe.ObterOperadoras();
        }

        /// <inheritdoc />
        public string ObterWsBaseUri()
        {
            // The reader takes the base URL the user enters (HabilitaWsBaseUrl).
            return string.Empty;
        }
    }
}
