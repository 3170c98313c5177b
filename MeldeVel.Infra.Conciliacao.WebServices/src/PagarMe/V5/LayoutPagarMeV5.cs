/*
 * Describes the Pagar.me V5 layout to the configuration screens through fixed property values.
 * Every lookup-table request is delegated to one TabelasPagarMe instance created in the
 * constructor. That instance returns a new, empty list for each table. The one exception is the
 * operator list, which holds a single Pagar.me entry. The base URI is left empty because
 * HabilitaWsBaseUrl is true, so the address comes from what the user enters.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5
{
    /// <summary>
    /// Settings of the Pagar.me API V5: the secret key and the password that the reader sends as
    /// basic authentication, and the base URL, which the user enters; no user or file name template.
    /// </summary>
    public class LayoutPagarMeV5 : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// This is the only table source, assigned once in the constructor and read by every Obter
        /// method.
        /// </summary>
        private readonly TabelasPagarMe _tabelasPagarMe;

        /// <inheritdoc />
        public string CodigoDoLayout => "V5";

        /// <inheritdoc />
        public string DescricaoDoLayout => "Pagar.me API V5";

        /// <inheritdoc />
        public string OperadoraCodigo => "016";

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
        public bool HabilitaWsSenha => true;

        /// <inheritdoc />
        public bool HabilitaSolicitarAutorizacao => false;

        /// <inheritdoc />
        public bool HabilitaWsBaseUrl => true;

        /// <inheritdoc />
        public string TemplateNomeArquivo => "";

        /// <summary>
        /// Sets the two values that are not fixed by expression-bodied members.
        /// </summary>
        public LayoutPagarMeV5()
        {
            // Both sales and payments, because one run gathers charges as well as payables into
            // RetornoSucessoPagarMeV5.
            TipoDeConciliacao = TipoDeConciliacao.VendaEPagamento;
            // This property has only a getter, so the constructor is the only place it can be
            // assigned.
            TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceRest;
            // Created before any lookup can run, since each Obter method dereferences this field.
            _tabelasPagarMe = new TabelasPagarMe();
        }

        /// <inheritdoc />
        public List<BandeiraCartao> ObterBandeiras()
        {
            // An empty list, because brands come from the API answer itself.
            return _tabelasPagarMe.ObterBandeiras();
        }

        /// <inheritdoc />
        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasPagarMe.ObterProdutos();
        }

        /// <inheritdoc />
        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            // The interface and table method names differ (StatusDeCredito versus
            // StatusDoCredito), but the mapping is still one to one.
            return _tabelasPagarMe.ObterStatusDoCredito();
        }

        /// <inheritdoc />
        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            // Same pattern here: the interface's ObterMotivosDeAjustes maps to the table's
            // singular ObterMotivosDeAjuste.
            return _tabelasPagarMe.ObterMotivosDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasPagarMe.ObterTipoDeTransacao();
        }

        /// <inheritdoc />
        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasPagarMe.ObterTipoDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasPagarMe.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasPagarMe.ObterTipoDeCaptura();
        }

        /// <inheritdoc />
        public Dictionary<string, string> ObterOperadoras()
        {
            // The only table with content: one entry mapping the Pagar.me operator code to the
            // name "Pagar.me".
            return _tabelasPagarMe.ObterOperadoras();
        }

        /// <inheritdoc />
        public string ObterWsBaseUri()
        {
            // The reader takes the base URL the user enters (HabilitaWsBaseUrl).
            return string.Empty;
        }
    }
}
