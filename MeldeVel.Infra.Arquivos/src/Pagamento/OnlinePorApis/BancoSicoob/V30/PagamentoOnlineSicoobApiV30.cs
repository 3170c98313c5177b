/*
 * Supplies, as constant read-only properties, the fixed settings a setup screen needs for the
 * bank's payments API version 3.0: its code and country, its endpoints, which credential, token
 * and certificate fields to show, and their labels. Apart from ParametrosApi, nothing is stored,
 * and each read returns the same literal.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSicoob.V30;

/// <summary>
/// Describes the payments API for setup: endpoints, which credential fields to show and their
/// labels. The cooperative number and the ISPB go in the second and third keys.
/// </summary>
public class PagamentoOnlineSicoobApiV30 : IPagamentoOnlineApi
{
    public string CodigoApi => "756_PAG_V3.0";
    public string DescricaoApi => "Sicoob Pagamentos V3.0";
    public string BancoCodigo => "756";
    public string Pais => "BR";
    public bool ExibirUriToken => true;
    public string LabelUriToken => "URL do Token";
    public string UriToken => "https://auth.sicoob.com.br/auth/realms/cooperado/protocol/openid-connect/token";
    /// <summary>
    /// The token URL and the payment URL are each identical for production and test, so choosing
    /// the test environment points at the same hosts.
    /// </summary>
    public string UriTokenTeste => "https://auth.sicoob.com.br/auth/realms/cooperado/protocol/openid-connect/token";
    public bool ExibirUriRegistro => true;
    public string LabelUriRegistro => "URL de Pagamento";
    public string UriRegistro => "https://api.sicoob.com.br/pagamentos/v3";
    public string UriRegistroTeste => "https://api.sicoob.com.br/pagamentos/v3";
    public bool ExibirToken => true;
    public string LabelToken => "Token";
    public bool HabilitaChaveAutenticacao1 => true;
    public bool ChaveAutenticacao1EhSenha => true;
    public string LabelChaveAutenticacao1 => "Client ID";
    public bool HabilitaChaveAutenticacao2 => true;
    /// <summary>
    /// Only the first key has its EhSenha property set to true; the cooperative and ISPB keys have
    /// theirs set to false.
    /// </summary>
    public bool ChaveAutenticacao2EhSenha => false;
    public string LabelChaveAutenticacao2 => "Cooperativa";
    public bool HabilitaChaveAutenticacao3 => true;
    public bool ChaveAutenticacao3EhSenha => false;
    public string LabelChaveAutenticacao3 => "ISPB";
    public bool ExibirGravarValidadeToken => true;
    public bool HabilitaCertificado => true;
    public string LabelCertificado => "Certificado Digital";
    /// <summary>
    /// Settable, and initialized to a new empty list for each instance.
    /// </summary>
    public List<IParametroApi> ParametrosApi { get; set; } = new List<IParametroApi>();
    public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
    public string UrlCredenciamento => "";
    public bool HabilitaCredenciamento => false;
}
