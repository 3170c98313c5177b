/*
 * Supplies the fixed answers the program asks of a layout: codes and labels as constant
 * properties, reconciliation and communication types set in the constructor, and code tables
 * forwarded one by one to a TabelasDoEExtratoApi. CodigoDoLayout and OperadoraCodigo form the pair
 * ConciliacaoCartaoWebService compares when picking a reader whose layout reports the same values,
 * so changing either changes which runs reach that reader. The first key is flagged as plain text
 * and the second as a password.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93
{
    /// <summary>
    /// Settings of the statement API V9.03: the access key and the secret key that the reader sends
    /// as headers, and the base URL, which the user enters; no user, password or file name
    /// template.
    /// </summary>
    public class LayoutEExtratoV93 : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Assigned once in the constructor and shared by every Obter method, so all table lookups
        /// of one layout instance go to the same object.
        /// </summary>
        private readonly TabelasDoEExtratoApi _tabelasDoEExtratoApi;

        /// <inheritdoc />
        public string CodigoDoLayout => "V9.03";

        /// <inheritdoc />
        public string DescricaoDoLayout => "Extrato Eletrônico API V9.03";

        /// <inheritdoc />
        public string OperadoraCodigo => "024";

        /// <inheritdoc />
        public TipoDeConciliacao TipoDeConciliacao { get; set; }

        /// <inheritdoc />
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

        /// <inheritdoc />
        public bool HabilitaChaveAutenticacao1 => true;

        /// <inheritdoc />
        public bool ChaveAutenticacao1EhSenha => false;

        /// <inheritdoc />
        public string LabelChaveAutenticacao1 => "Chave de Acesso";

        /// <inheritdoc />
        public bool HabilitaChaveAutenticacao2 => true;

        /// <inheritdoc />
        public bool ChaveAutenticacao2EhSenha => true;

        /// <inheritdoc />
        public string LabelChaveAutenticacao2 => "Chave Secreta";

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
        /// Makes the only assignments of the three non-constant members and takes no argument, so
        /// every instance starts configured alike.
        /// </summary>
        public LayoutEExtratoV93()
        {
            // VendaEPagamento is only the starting value; the property setter allows it to be
            // changed later.
            TipoDeConciliacao = TipoDeConciliacao.VendaEPagamento;
            // TipoDeComunicacao has no setter, so REST is fixed for every instance.
            TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceRest;
            _tabelasDoEExtratoApi = new TabelasDoEExtratoApi();
        }

        /// <inheritdoc />
        public List<BandeiraCartao> ObterBandeiras()
        {
            // Nothing is copied or filtered here; the list is exactly what TabelasDoEExtratoApi
            // returns.
            return _tabelasDoEExtratoApi.ObterBandeiras();
        }

        /// <inheritdoc />
        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasDoEExtratoApi.ObterProdutos();
        }

        /// <inheritdoc />
        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            // Forwards to ObterStatusDoCredito, whose name differs from this interface member.
            return _tabelasDoEExtratoApi.ObterStatusDoCredito();
        }

        /// <inheritdoc />
        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            // Forwards to ObterMotivosDeAjuste, the singular name the tables use for this list.
            return _tabelasDoEExtratoApi.ObterMotivosDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasDoEExtratoApi.ObterTipoDeTransacao();
        }

        /// <inheritdoc />
        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasDoEExtratoApi.ObterTipoDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            // Returns whatever the tables hold for the reason and type relation; the layout adds
            // no filtering.
            return _tabelasDoEExtratoApi.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        /// <inheritdoc />
        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasDoEExtratoApi.ObterTipoDeCaptura();
        }

        /// <inheritdoc />
        public Dictionary<string, string> ObterOperadoras()
        {
            // The operator dictionary is passed through unchanged.
            return _tabelasDoEExtratoApi.ObterOperadoras();
        }

        /// <inheritdoc />
        public string ObterWsBaseUri()
        {
            // The reader takes the base URL the user enters (HabilitaWsBaseUrl).
            return string.Empty;
        }
    }
}
