/*
 * Describes the Yapay V3.0 reconciliation layout to the rest of the system: its fixed identifiers,
 * a sales-and-payments reconciliation type, REST web-service communication and the authentication
 * fields it enables. Every lookup table is delegated to the single TabelasYapay instance created
 * in the constructor, so these methods return exactly that operator's tables. The remaining
 * members are constants that only switch fields on or off and label them.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Yapay.V30
{
    public class LayoutYapayV30 : ILayoutDeConciliacaoDeCartao
    {
        private readonly TabelasYapay _tabelasYapay;

        public LayoutYapayV30()
        {
            // TipoDeConciliacao stays settable after construction, while TipoDeComunicacao is
            // get-only and receives its only assignment here.
            TipoDeConciliacao = TipoDeConciliacao.VendaEPagamento;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceRest;
            _tabelasYapay = new TabelasYapay();
        }

        #region Propriedades

        public string CodigoDoLayout => "V3.0";

        public string DescricaoDoLayout => "Venda e Pagamentos Versão V3.0";

        /// <summary>
        /// Must match the Operadora code carried by every TabelasYapay entry and the key returned
        /// by ObterOperadoras.
        /// </summary>
        public string OperadoraCodigo => "023";

        public TipoDeConciliacao TipoDeConciliacao { get; set; }



        #endregion

        #region Métodos

        public List<BandeiraCartao> ObterBandeiras()
        {
            return _tabelasYapay.ObterBandeiras();
        }

        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasYapay.ObterProdutos();
        }

        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            // The name differs from the TabelasYapay method it calls, ObterStatusDoCredito, but
            // the data is the same.
            return _tabelasYapay.ObterStatusDoCredito();
        }

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            return _tabelasYapay.ObterMotivosDeAjuste();
        }

        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasYapay.ObterTipoDeTransacao();
        }

        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasYapay.ObterTipoDeAjuste();
        }

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasYapay.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasYapay.ObterTipoDeCaptura();
        }

        public Dictionary<string, string> ObterOperadoras()
        {
            return _tabelasYapay.ObterOperadoras();
        }

        public string ObterWsBaseUri()
        {
            // Fixed base address of the V3.0 sales API, returned unchanged on every call.
            return "https://api.intermediador.yapay.com.br/api/v3/sales";
        }
        #endregion

        #region Archivo
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get;  }
        /// <summary>
        /// Only the first authentication key is enabled; it is treated as a secret value and
        /// labelled "Código Autorização". Keys 2 and 3 are disabled and have empty labels.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        
        public string LabelChaveAutenticacao1 => "Código Autorização";
        
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";
        public bool HabilitaChaveAutenticacao3 => false;
       
        public bool ChaveAutenticacao3EhSenha => false;

        public string LabelChaveAutenticacao3 => "";
        
        /// <summary>
        /// The user, password, authorization-request and base URL fields are all enabled for this
        /// layout.
        /// </summary>
        public bool HabilitaWsUsuario => true;
        
        public bool HabilitaWsSenha => true;
        
        public bool HabilitaSolicitarAutorizacao => true;
        
        public bool HabilitaWsBaseUrl => true;

        /// <summary>
        /// Empty, so this layout defines no file-name template.
        /// </summary>
        public string TemplateNomeArquivo => "";
        #endregion
    }
}
