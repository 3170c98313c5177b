/*
 * Describes one card-reconciliation layout through the ILayoutDeConciliacaoDeCartao contract. It
 * gives fixed identifying text and the carrier code "002". The constructor sets the reconciliation
 * type and the communication type. Every lookup list is forwarded to one TabelasDaCielo instance,
 * so this layout holds no table data of its own.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15._15NegociacaoV15;

/// <summary>
/// Settings for the receivables-negotiation layout. Bank tables come from TabelasDaCielo.
/// Authentication keys, web service user, password, authorisation and base URL are all turned off,
/// and the base URI and file-name template are empty.
/// </summary>
public class LayoutCielo15NegociacaoV15 : ILayoutDeConciliacaoDeCartao
{

    /// <summary>
    /// Created once in the constructor and never replaced, so each Obter call on one instance goes
    /// to the same tables object.
    /// </summary>
    private readonly TabelasDaCielo _tabelasDaCielo;
    public LayoutCielo15NegociacaoV15()
    {
        // Pagamento is only the starting value. The property has a public setter, so a caller can
        // change the type after construction.
        TipoDeConciliacao = TipoDeConciliacao.Pagamento;
        // TipoDeComunicacao is get-only, so this constructor is the only place it is set. Text
        // file stays fixed for the life of the instance.
        TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoTexto;
        _tabelasDaCielo = new TabelasDaCielo();

    }

    /// <summary>
    /// This code is reported on each reconciliation and shown in the reader's rejection message.
    /// </summary>
    public string CodigoDoLayout => "15";
    public string DescricaoDoLayout => "Negociação de Recebíveis V15";
    public string OperadoraCodigo => "002";
    public TipoDeConciliacao TipoDeConciliacao { get; set; }

    /// <summary>
    /// Each Obter method returns whatever the matching TabelasDaCielo method returns, with no
    /// filtering here.
    /// </summary>
    public List<BandeiraCartao> ObterBandeiras() => _tabelasDaCielo.ObterBandeiras();

    public List<ProdutoDoCartao> ObterProdutos() => _tabelasDaCielo.ObterProdutos();

    public List<StatusDoCreditoCartao> ObterStatusDeCredito() => _tabelasDaCielo.ObterStatusDoCredito();

    public List<MotivoAjusteCartao> ObterMotivosDeAjustes() => _tabelasDaCielo.ObterMotivosDeAjuste();

    public List<TipoTransacaoCartao> ObterTipoDeTransacao() => _tabelasDaCielo.ObterTipoDeTransacao();

    public List<TipoAjusteCartao> ObterTipoDeAjuste() => _tabelasDaCielo.ObterTipoDeAjuste();

    public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() => _tabelasDaCielo.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();

    public List<TipoCapturaCartao> ObterTipoDeCaptura() => _tabelasDaCielo.ObterTipoDeCaptura();

    public Dictionary<string, string> ObterOperadoras() => _tabelasDaCielo.ObterOperadoras();
    /// <summary>
    /// Stays empty because HabilitaWsBaseUrl below is false.
    /// </summary>
    public string ObterWsBaseUri() => string.Empty;

    public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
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
