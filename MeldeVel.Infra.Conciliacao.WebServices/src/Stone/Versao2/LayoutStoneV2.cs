/*
 * Describes layout v2.2 of the acquirer's conciliation service to the shared card-conciliation
 * setup. The screens and the reader query it for which credentials to ask for, which address to
 * call and how to name the stored files. The lookup tables come from a TabelasStone instance that
 * the class holds and never replaces. Only one authentication key is used. The base URL is both
 * editable and offered as a fixed default.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao2
{
    /// <summary>
    /// Layout of the acquirer's conciliation file API, layout 2.2: the code is also the version
    /// segment of the request path (base address + "v2.2/yyyyMMdd"). The reader takes brands,
    /// products and types from the answer itself, so the tables are empty.
    /// </summary>
    public class LayoutStoneV2 : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Every Obter… method below delegates to this one instance, so all callers share the same
        /// tables.
        /// </summary>
        private readonly TabelasStone _tabelasStone = new TabelasStone();

        public LayoutStoneV2()
        {
            // Sales and payments is the default, but TipoDeConciliacao has a setter, so callers
            // can change it after construction; TipoDeComunicacao is get-only and is fixed here as
            // REST.
            TipoDeConciliacao = TipoDeConciliacao.VendaEPagamento;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceRest;
        }

        public string CodigoDoLayout => "v2.2";
        public string DescricaoDoLayout => "Arquivo de Conciliação V2.2";
        public string OperadoraCodigo => CodigosDeOperadorasDeCartao.Stone;
        public TipoDeConciliacao TipoDeConciliacao { get; set; }
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

        /// <summary>
        /// Key 1 is the only credential, labelled with the header name Authorization and flagged as
        /// a secret; keys 2 and 3, user, password and authorization request stay disabled with
        /// empty labels.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Authorization";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";

        public bool HabilitaWsUsuario => false;
        public bool HabilitaWsSenha => false;
        public bool HabilitaSolicitarAutorizacao => false;
        public bool HabilitaWsBaseUrl => true;
        /// <summary>
        /// The {ContratoAdquirente} and {DataOperacao} placeholders are the merchant contract and
        /// the operation date that go into the stored file's name.
        /// </summary>
        public string TemplateNomeArquivo => "ConciliationV22v2.2-{ContratoAdquirente}-{DataOperacao}.xml";

        public List<BandeiraCartao> ObterBandeiras() => _tabelasStone.ObterBandeiras();
        public List<ProdutoDoCartao> ObterProdutos() => _tabelasStone.ObterProdutos();
        public List<StatusDoCreditoCartao> ObterStatusDeCredito() => _tabelasStone.ObterStatusDoCredito();
        public List<MotivoAjusteCartao> ObterMotivosDeAjustes() => _tabelasStone.ObterMotivosDeAjuste();
        public List<TipoTransacaoCartao> ObterTipoDeTransacao() => _tabelasStone.ObterTipoDeTransacao();
        public List<TipoAjusteCartao> ObterTipoDeAjuste() => _tabelasStone.ObterTipoDeAjuste();
        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() => _tabelasStone.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        public List<TipoCapturaCartao> ObterTipoDeCaptura() => _tabelasStone.ObterTipoDeCaptura();
        public Dictionary<string, string> ObterOperadoras() => _tabelasStone.ObterOperadoras();
        /// <summary>
        /// A fixed default address is returned here, although HabilitaWsBaseUrl still lets the user
        /// enter one.
        /// </summary>
        public string ObterWsBaseUri() => "https://conciliation.stone.com.br/conciliation-file/";
    }
}
