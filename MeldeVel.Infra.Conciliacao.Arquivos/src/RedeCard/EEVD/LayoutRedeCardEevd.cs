/*
 * Describes the EEVD layout to the card-reconciliation code through ILayoutDeConciliacaoDeCartao:
 * fixed codes and labels, a sales reconciliation type, text-file communication, and every
 * credential, web-service and file-name setting turned off or left empty. All lookup tables come
 * from one TabelasDaRedeCard created in the constructor, and each Obter method passes its call
 * straight through to it.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    public class LayoutRedeCardEevd : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Built once per layout instance and shared by every Obter method; the layout adds no
        /// caching or filtering of its own.
        /// </summary>
        private readonly TabelasDaRedeCard _tabelasDaRedeCard;

        public LayoutRedeCardEevd()
        {
            // Consumers branch on this value, so changing it changes how the files are routed.
            TipoDeConciliacao =
                TipoDeConciliacao.Venda;
            // The base URI is empty and HabilitaWsBaseUrl is false, so no service address is ever
            // supplied from here.
            TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
            _tabelasDaRedeCard = new TabelasDaRedeCard();
        }

        public string CodigoDoLayout => "EEVD";

        public string DescricaoDoLayout => "Extrato Eletrônico de Vendas Débito";

        public string OperadoraCodigo => "001";

        /// <summary>
        /// Settable, unlike TipoDeComunicacao, so a caller can override the Venda value the
        /// constructor assigns.
        /// </summary>
        public TipoDeConciliacao TipoDeConciliacao { get; set; }

        public List<BandeiraCartao> ObterBandeiras()
        {
            return _tabelasDaRedeCard.ObterBandeiras();
        }

        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasDaRedeCard.ObterProdutos();
        }

        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            return _tabelasDaRedeCard.ObterStatusDoCredito();
        }

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            return _tabelasDaRedeCard.ObterMotivosDeAjuste();
        }


        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasDaRedeCard.ObterTipoDeTransacao();
        }

        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasDaRedeCard.ObterTipoDeAjuste();
        }

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasDaRedeCard.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasDaRedeCard.ObterTipoDeCaptura();
        }

        public Dictionary<string, string> ObterOperadoras()
        {
            return _tabelasDaRedeCard.ObterOperadoras();
        }

        /// <summary>
        /// Returns an empty string rather than null, so callers can use the result without a null
        /// check.
        /// </summary>
        public string ObterWsBaseUri()
        {
            return string.Empty;
        }

        /// <summary>
        /// Get-only, so the ArquivoTexto value set in the constructor cannot be changed afterwards.
        /// </summary>
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
        /// <summary>
        /// All three authentication key slots report disabled and non-password, with empty labels.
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
        /// Empty, so this layout supplies no file-name pattern.
        /// </summary>
        public string TemplateNomeArquivo => "";
    }
}
