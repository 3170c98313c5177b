/*
 * Describes the PagSeguro V3.00 sales layout to the reconciliation framework with fixed identity
 * values: layout "30V01" and operator "010". It uses text-file communication, and every
 * authentication and web-service option is switched off. Lookup tables pass straight through to
 * one TabelasDaPagSeguroV30 instance created in the constructor, and since that instance builds
 * new lists on each call, every Obter method here returns a fresh copy.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Venda
{
    public class LayoutPagSeguroV30Transacional : ILayoutDeConciliacaoDeCartao
    {
        private readonly TabelasDaPagSeguroV30 _tabelasDaPago;

        /// <summary>
        /// TipoDeConciliacao starts as Venda but has a public setter, so callers may change it
        /// later; TipoDeComunicacao is get-only and is fixed here.
        /// </summary>
        public LayoutPagSeguroV30Transacional()
        {
            TipoDeConciliacao = TipoDeConciliacao.Venda;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
            _tabelasDaPago = new TabelasDaPagSeguroV30();
        }

        public string CodigoDoLayout => "30V01";

        public string DescricaoDoLayout => "PagSeguro V3.00 - Venda";
        
        /// <summary>
        /// Matches the Operadora value on every table entry and the single key of ObterOperadoras,
        /// all "010".
        /// </summary>
        public string OperadoraCodigo => "010";

        public TipoDeConciliacao TipoDeConciliacao { get; set; }

        public List<BandeiraCartao> ObterBandeiras()
        {
            return _tabelasDaPago.ObterBandeiras();
        }

        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasDaPago.ObterProdutos();
        }

        /// <summary>
        /// The name differs from the table method it calls, as in ObterMotivosDeAjustes; each call
        /// forwards to the matching table method.
        /// </summary>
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
        /// Returns an empty string; this layout reads text files and HabilitaWsBaseUrl is false, so
        /// it has no web-service address.
        /// </summary>
        public string ObterWsBaseUri()
        {
            return string.Empty;
        }

        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

        /// <summary>
        /// All three authentication keys, the web-service user and password, authorization requests
        /// and the base URL are disabled, and their labels are empty strings.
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
        /// <summary>
        /// The template is empty, so the property gives no file-name pattern for this layout.
        /// </summary>
        public string TemplateNomeArquivo => "";
    }
}
