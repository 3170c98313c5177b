/*
 * Implements the card-reconciliation layout contract for a payments layout whose identity values
 * are fixed constants. The constructor sets the reconciliation and communication types and creates
 * one shared-tables instance. Each lookup method then forwards to that instance and hands back its
 * result unchanged. The web-service and key members return fixed false or empty values.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using System.Collections.Generic;
using Enums = MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15._04PagamentoV15
{
    /// <summary>
    /// Describes the payments layout 04 version 015. It reads by file, has no web service or
    /// authentication keys, and serves its lookup tables from the acquirer's shared tables.
    /// </summary>
    public class LayoutCielo04PagamentoV15 : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so every lookup call on one layout
        /// instance goes to the same tables object.
        /// </summary>
        private readonly TabelasDaCielo _tabelasDaCielo;

        public LayoutCielo04PagamentoV15()
        {
            // This is only the starting value: the property has a public setter, so callers may
            // change it later.
            TipoDeConciliacao = Enums.TipoDeConciliacao.Pagamento;
            // The property is get-only, so this constructor is the one place it can be assigned.
            TipoDeComunicacao = Enums.TipoDeComunicacaoGenerico.ArquivoTexto;
            _tabelasDaCielo = new TabelasDaCielo();
        }

        public string CodigoDoLayout => "04V15";

        public string DescricaoDoLayout => "Pagamentos V15";

        /// <summary>
        /// Kept as text so the leading zeros of the operator code survive.
        /// </summary>
        public string OperadoraCodigo { get => "002"; }

        public Enums.TipoDeConciliacao TipoDeConciliacao { get; set; }

        public List<BandeiraCartao> ObterBandeiras()
        {
            return _tabelasDaCielo.ObterBandeiras();
        }

        public List<ProdutoDoCartao> ObterProdutos()
        {
            return _tabelasDaCielo.ObterProdutos();
        }

        public List<StatusDoCreditoCartao> ObterStatusDeCredito()
        {
            // The names differ by one word: this member says DeCredito and the tables' method says
            // DoCredito, so the call pairs them by purpose, not by name.
            return _tabelasDaCielo.ObterStatusDoCredito();
        }

        public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
        {
            return _tabelasDaCielo.ObterMotivosDeAjuste();
        }

        public List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return _tabelasDaCielo.ObterTipoDeTransacao();
        }

        public List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            return _tabelasDaCielo.ObterTipoDeAjuste();
        }

        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            return _tabelasDaCielo.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        }

        public List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            return _tabelasDaCielo.ObterTipoDeCaptura();
        }

        public Dictionary<string, string> ObterOperadoras()
        {
            return _tabelasDaCielo.ObterOperadoras();

        }

        /// <summary>
        /// Returns an empty string, not null, because this layout has no web-service address.
        /// </summary>
        public string ObterWsBaseUri() => string.Empty;

        public Enums.TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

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
