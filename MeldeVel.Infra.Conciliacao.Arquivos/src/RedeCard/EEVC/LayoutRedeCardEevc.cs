/*
 * Describes a sales reconciliation layout that is read from text files and plugs into the card
 * reconciliation layout interface. Each lookup method forwards to one shared tables object created
 * in the constructor, so any list changes come from that object. Web-service and authentication
 * settings are switched off or left empty.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    public class LayoutRedeCardEevc : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Created once per layout instance, so every lookup call on this layout goes through the
        /// same tables object.
        /// </summary>
        private readonly TabelasDaRedeCard _tabelasDaRedeCard;

        /// <summary>
        /// Sets the reconciliation type to sales and communication to text file before any caller
        /// reads them.
        /// </summary>
        public LayoutRedeCardEevc()
        {
            TipoDeConciliacao = TipoDeConciliacao.Venda;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
            _tabelasDaRedeCard = new TabelasDaRedeCard();
        }

        public string CodigoDoLayout => "EEVC";
        public string DescricaoDoLayout => "Extrato Eletrônico de Vendas Crédito";
        public string OperadoraCodigo => "001";
        /// <summary>
        /// Starts as sales, but the public setter lets callers change it after construction.
        /// </summary>
        public TipoDeConciliacao TipoDeConciliacao { get; set; }

        public List<BandeiraCartao> ObterBandeiras() => _tabelasDaRedeCard.ObterBandeiras();

        public List<ProdutoDoCartao> ObterProdutos() => _tabelasDaRedeCard.ObterProdutos();

        public List<StatusDoCreditoCartao> ObterStatusDeCredito() => _tabelasDaRedeCard.ObterStatusDoCredito();

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes() => _tabelasDaRedeCard.ObterMotivosDeAjuste();

        public List<TipoTransacaoCartao> ObterTipoDeTransacao() => _tabelasDaRedeCard.ObterTipoDeTransacao();

        public List<TipoAjusteCartao> ObterTipoDeAjuste() => _tabelasDaRedeCard.ObterTipoDeAjuste();

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() => _tabelasDaRedeCard.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();

        public List<TipoCapturaCartao> ObterTipoDeCaptura() => _tabelasDaRedeCard.ObterTipoDeCaptura();

        public Dictionary<string, string> ObterOperadoras() => _tabelasDaRedeCard.ObterOperadoras();

        /// <summary>
        /// Returns an empty string, in line with HabilitaWsBaseUrl being false.
        /// </summary>
        public string ObterWsBaseUri()
        {
            return string.Empty;
        }

        /// <summary>
        /// Get-only, so the text-file value set in the constructor cannot be changed later.
        /// </summary>
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
        /// <summary>
        /// With all three keys disabled, their empty labels are left unused.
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
        /// No file name template is given for this layout.
        /// </summary>
        public string TemplateNomeArquivo => "";
    }
}
