/*
 * Describes the Santander payments API for setup screens. It gives production and sandbox
 * endpoints for the token and payment calls, which credential and certificate fields to show,
 * their labels, and whether each is masked. It also seeds two default parameters. Every member is
 * a fixed value except ParametrosApi, which is settable.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10;

public class PagamentoOnlineSantanderApiV1 : IPagamentoOnlineApi
{
    public PagamentoOnlineSantanderApiV1()
    {
        // Each new instance starts with both parameters set to "Sim". The list is settable, so
        // callers may replace or edit it.
        ParametrosApi = new List<IParametroApi>
        {
            new ParametroApi
            {
                Nome = "Ativar_DDA", Valor = "Sim"
            },
            new ParametroApi
            {
                Nome = "Ativar_Webhook", Valor = "Sim"
            }
        };
    }
    public string CodigoApi => "033_PGCT_V1.0";
    public string DescricaoApi => "Santander Pagamentos de Contas V1.0";
    public string BancoCodigo => "033";
    public string Pais => "BR";
    public bool ExibirUriToken => true;
    public string LabelUriToken => "URL do Token";
    /// <summary>
    /// Each endpoint comes in two forms, one for production and one with the Teste suffix for the
    /// sandbox host; this class does not choose between them.
    /// </summary>
    public string UriToken => "https://trust-open.api.santander.com.br/auth/oauth/v2/token";
    public string UriTokenTeste => "https://trust-sandbox.api.santander.com.br/auth/oauth/v2/token";
    public bool ExibirUriRegistro => true;
    public string LabelUriRegistro => "URL de Pagamento";
    public string UriRegistro => "https://trust-open.api.santander.com.br/management_payments_partners/v1";
    public string UriRegistroTeste => "https://trust-sandbox.api.santander.com.br/management_payments_partners/v1";
    public bool ExibirToken => true;
    public string LabelToken => "Token";
    /// <summary>
    /// The communicator sends key 1 both as client_id in the token request and as the
    /// X-Application-Key header, and sends key 2 as client_secret.
    /// </summary>
    public bool HabilitaChaveAutenticacao1 => true;
    public bool ChaveAutenticacao1EhSenha => true;
    public string LabelChaveAutenticacao1 => "Cliente ID";
    public bool HabilitaChaveAutenticacao2 => true;
    public bool ChaveAutenticacao2EhSenha => true;
    public string LabelChaveAutenticacao2 => "Chave Secreta";
    public bool HabilitaChaveAutenticacao3 => true;
    /// <summary>
    /// Unlike keys 1 and 2, the third key is shown unmasked.
    /// </summary>
    public bool ChaveAutenticacao3EhSenha => false;
    public string LabelChaveAutenticacao3 => "Espaço de trabalho Id";
    public bool ExibirGravarValidadeToken => true;
    public bool HabilitaCertificado => true;
    public string LabelCertificado => "Certificado Digital";
    public List<IParametroApi> ParametrosApi { get; set; }
    /// <summary>
    /// Credentialing is switched off throughout: the type is Nenhum, the URL is empty and the flag
    /// is false.
    /// </summary>
    public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
    public string UrlCredenciamento => "";
    public bool HabilitaCredenciamento => false;
}
