/*
 * Describes the Fiserv sales movement layout to the card reconciliation code through
 * ILayoutDeConciliacaoDeCartao. It reports fixed identifiers, marks the reconciliation as sales
 * and the input as a JSON file, and answers every reference table request by forwarding to one
 * TabelasFiserv instance built in the constructor. Web service and authentication options are all
 * switched off, so the layout asks for no credentials, URL or file name template.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    public class LayoutFiservVendaV760 : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Created once in the constructor and shared by every Obter method; readonly, so it is
        /// never replaced afterwards.
        /// </summary>
        private readonly TabelasFiserv _tabelasFiserv;

        public LayoutFiservVendaV760()
        {
            // TipoDeConciliacao has a public setter, so this Venda default can be changed after
            // construction. TipoDeComunicacao has only a getter and keeps the value set here.
            TipoDeConciliacao = TipoDeConciliacao.Venda;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoJson;
            _tabelasFiserv = new TabelasFiserv();
        }

        public string CodigoDoLayout => "V7.6.0V";
        public string DescricaoDoLayout => "Movimento de Vendas";
        public string OperadoraCodigo => "026";
        public TipoDeConciliacao TipoDeConciliacao { get; set; }

        /// <summary>
        /// Each Obter method only forwards to the matching TabelasFiserv method, so the table
        /// contents, and whether a new list is returned, depend entirely on that class.
        /// </summary>
        public List<BandeiraCartao> ObterBandeiras()
        {
            return _tabelasFiserv.ObterBandeiras();
        }

        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasFiserv.ObterProdutos();
        }

        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            return _tabelasFiserv.ObterStatusDoCredito();
        }

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            return _tabelasFiserv.ObterMotivosDeAjuste();
        }

        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasFiserv.ObterTipoDeTransacao();
        }

        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasFiserv.ObterTipoDeAjuste();
        }

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasFiserv.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasFiserv.ObterTipoDeCaptura();
        }

        public Dictionary<string, string> ObterOperadoras()
        {
            return _tabelasFiserv.ObterOperadoras();
        }

        /// <summary>
        /// Returns an empty string rather than null, in line with HabilitaWsBaseUrl being false.
        /// </summary>
        public string ObterWsBaseUri()
        {
            return string.Empty;
        }

        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

        /// <summary>
        /// All three authentication key slots are disabled, not treated as passwords, and have
        /// empty labels.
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
        public string TemplateNomeArquivo => "";
    }
}
