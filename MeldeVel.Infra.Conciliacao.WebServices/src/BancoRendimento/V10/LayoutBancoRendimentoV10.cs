/*
 * Tells the rest of the program how this acquirer is configured and reached. The constructor fixes
 * the reconciliation as Gerenciador and the communication as SOAP. The authentication flags expose
 * only the first key, flagged as a password, and every code table is delegated to one
 * TabelasBancoRendimento instance.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10
{
    /// <summary>
    /// Layout of the bank's card service (SOAP), version 1.0: the account is the acquirer
    /// contract and the key the authorization key. The reader takes the brand from the answer
    /// itself, so the tables are empty.
    /// </summary>
    public class LayoutBancoRendimentoV10 : ILayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Created once per layout, so all Obter calls on the same layout read from the same tables
        /// object.
        /// </summary>
        private readonly TabelasBancoRendimento _tabelasBancoRendimento = new TabelasBancoRendimento();

        public LayoutBancoRendimentoV10()
        {
            // TipoDeConciliacao keeps a setter and can be changed after construction;
            // TipoDeComunicacao is get-only, so this constructor is the only place it is assigned.
            TipoDeConciliacao = TipoDeConciliacao.Gerenciador;
            TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceSoap;
        }

        public string CodigoDoLayout => "V1.0";
        public string DescricaoDoLayout => "Banco Rendimento Cartões V1.0";
        public string OperadoraCodigo => CodigosDeOperadorasDeCartao.BancoRendimento;
        public TipoDeConciliacao TipoDeConciliacao { get; set; }
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Chave";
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
        /// The braced parts are placeholders for the contract and the operation date, between a
        /// fixed prefix and the .xml extension.
        /// </summary>
        public string TemplateNomeArquivo => "PagamentosV10-{ContratoAdquirente}-{DataOperacao}.xml";

        public List<BandeiraCartao> ObterBandeiras() => _tabelasBancoRendimento.ObterBandeiras();
        public List<ProdutoDoCartao> ObterProdutos() => _tabelasBancoRendimento.ObterProdutos();
        public List<StatusDoCreditoCartao> ObterStatusDeCredito() => _tabelasBancoRendimento.ObterStatusDoCredito();
        public List<MotivoAjusteCartao> ObterMotivosDeAjustes() => _tabelasBancoRendimento.ObterMotivosDeAjuste();
        public List<TipoTransacaoCartao> ObterTipoDeTransacao() => _tabelasBancoRendimento.ObterTipoDeTransacao();
        public List<TipoAjusteCartao> ObterTipoDeAjuste() => _tabelasBancoRendimento.ObterTipoDeAjuste();
        public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() => _tabelasBancoRendimento.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
        public List<TipoCapturaCartao> ObterTipoDeCaptura() => _tabelasBancoRendimento.ObterTipoDeCaptura();
        public Dictionary<string, string> ObterOperadoras() => _tabelasBancoRendimento.ObterOperadoras();
        /// <summary>
        /// The address is left to the base URL field that HabilitaWsBaseUrl turns on, so the layout
        /// supplies none.
        /// </summary>
        public string ObterWsBaseUri() => string.Empty;
    }
}
