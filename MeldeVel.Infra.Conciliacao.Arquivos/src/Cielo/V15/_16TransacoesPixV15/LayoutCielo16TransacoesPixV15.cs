/*
 * Describes the Cielo "Transações Pix V15" layout to the reconciliation framework through
 * ILayoutDeConciliacaoDeCartao. Its identification values are fixed constants, and every lookup
 * table comes from one TabelasDaCielo instance built in the constructor. All authentication and
 * web-service options are switched off.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15._16TransacoesPixV15 {
    public class LayoutCielo16TransacoesPixV15 : ILayoutDeConciliacaoDeCartao {

        /// <summary>
        /// Created once per layout instance and shared by all the Obter methods, which return its
        /// lists unchanged.
        /// </summary>
        private readonly TabelasDaCielo _tabelasDaCielo;

        public LayoutCielo16TransacoesPixV15() {
            // Only TipoDeConciliacao has a setter, so callers may switch it after construction.
            // The communication type stays a text file.
            TipoDeConciliacao = TipoDeConciliacao.Venda;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
            _tabelasDaCielo = new TabelasDaCielo();
        }

        public string CodigoDoLayout => "16";
        public string DescricaoDoLayout => "Transações Pix V15";
        public string OperadoraCodigo => "002";
        public TipoDeConciliacao TipoDeConciliacao { get; set; }
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

        /// <summary>
        /// Each Obter method is a direct pass-through, so changing a table for this layout means
        /// changing TabelasDaCielo.
        /// </summary>
        public List<BandeiraCartao> ObterBandeiras() {
            return _tabelasDaCielo.ObterBandeiras();
        }

        public List<ProdutoDoCartao> ObterProdutos() {
            return _tabelasDaCielo.ObterProdutos();
        }

        public List<StatusDoCreditoCartao> ObterStatusDeCredito() {
            return _tabelasDaCielo.ObterStatusDoCredito();
        }

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes() {
            return _tabelasDaCielo.ObterMotivosDeAjuste();
        }

        public List<TipoTransacaoCartao> ObterTipoDeTransacao() {
            return _tabelasDaCielo.ObterTipoDeTransacao();
        }

        public List<TipoAjusteCartao> ObterTipoDeAjuste() {
            return _tabelasDaCielo.ObterTipoDeAjuste();
        }

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() {
            return _tabelasDaCielo.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        public List<TipoCapturaCartao> ObterTipoDeCaptura() {
            return _tabelasDaCielo.ObterTipoDeCaptura();
        }

        public Dictionary<string, string> ObterOperadoras() {
            return _tabelasDaCielo.ObterOperadoras();
        }

        /// <summary>
        /// Returns an empty string, consistent with HabilitaWsBaseUrl being false, because this
        /// layout is read from a text file rather than a web service.
        /// </summary>
        public string ObterWsBaseUri() {
            return string.Empty;
        }

        /// <summary>
        /// All three credential slots are disabled with empty labels, so the layout asks for no
        /// authentication keys.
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

        /// <summary>
        /// Web-service user, password, authorization request and base URL are all disabled,
        /// matching the ArquivoTexto communication type set in the constructor.
        /// </summary>
        public bool HabilitaWsUsuario => false;
        public bool HabilitaWsSenha => false;
        public bool HabilitaSolicitarAutorizacao => false;
        public bool HabilitaWsBaseUrl => false;
        public string TemplateNomeArquivo => "";
    }
}
