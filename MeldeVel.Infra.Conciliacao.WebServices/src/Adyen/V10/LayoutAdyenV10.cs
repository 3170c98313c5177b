/*
 * Describes the Adyen payment layout "ADY_V1.0" for operator "019". Every table query is forwarded
 * to a private TabelasAdyen instance, and fixed flags tell which credential fields the
 * configuration asks for. Communication is through a REST web service, and the base URI points at
 * the report download path for merchant accounts.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Adyen.V10;

public class LayoutAdyenV10 : ILayoutDeConciliacaoDeCartao
{
    /// <summary>
    /// Created once in the constructor and reused by each forwarding method, which still returns
    /// fresh lists because TabelasAdyen builds them on every call.
    /// </summary>
    private readonly TabelasAdyen _tabelasAdyen;
    
    public LayoutAdyenV10()
    {
        // Payment conciliation over a web-service channel.
        TipoDeConciliacao = TipoDeConciliacao.Pagamento;
        TipoDeComunicacao = TipoDeComunicacaoGenerico.WebServiceRest;
        _tabelasAdyen = new TabelasAdyen();
    }
    
    public string CodigoDoLayout => "ADY_V1.0";
    public string DescricaoDoLayout => "Pagamentos Versão V1.0";
    /// <summary>
    /// Must equal the Operadora value "019" on every row of the Adyen tables.
    /// </summary>
    public string OperadoraCodigo => "019";
    public TipoDeConciliacao TipoDeConciliacao { get; set; }
    public List<BandeiraCartao> ObterBandeiras() => _tabelasAdyen.ObterBandeiras();
    
    public List<ProdutoDoCartao> ObterProdutos() => _tabelasAdyen.ObterProdutos();

    public List<StatusDoCreditoCartao> ObterStatusDeCredito() => _tabelasAdyen.ObterStatusDoCredito();
    public List<MotivoAjusteCartao> ObterMotivosDeAjustes() => _tabelasAdyen.ObterMotivosDeAjuste();
    public List<TipoTransacaoCartao> ObterTipoDeTransacao() => _tabelasAdyen.ObterTipoDeTransacao();
    public List<TipoAjusteCartao> ObterTipoDeAjuste() => _tabelasAdyen.ObterTipoDeAjuste();
    public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() => _tabelasAdyen.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
    public List<TipoCapturaCartao> ObterTipoDeCaptura() => _tabelasAdyen.ObterTipoDeCaptura();
    public Dictionary<string, string> ObterOperadoras() => _tabelasAdyen.ObterOperadoras();

    public string ObterWsBaseUri()
    {
        // Ends with a slash, so Path.Combine, as ComunicadorWebServiceAdyenV10 uses it, adds no
        // extra separator before a path joined after it.
        return "https://ca-live.adyen.com/reports/download/MerchantAccount/";
    }

    public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
    /// <summary>
    /// None of the three extra authentication keys is used, so each one is disabled and has an
    /// empty label.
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
    /// Only user, password and base URL are enabled; ComunicadorWebServiceAdyenV10 reads user and
    /// password from the WsParams entries WsUsuario and WsSenha.
    /// </summary>
    public bool HabilitaWsUsuario => true;
    public bool HabilitaWsSenha => true;
    public bool HabilitaSolicitarAutorizacao => false;
    public bool HabilitaWsBaseUrl => true;
    /// <summary>
    /// The brace placeholders name the acquirer contract and the operation date.
    /// </summary>
    public string TemplateNomeArquivo => "PagamentosV10-{ContratoAdquirente}-{DataOperacao}.csv";
}
