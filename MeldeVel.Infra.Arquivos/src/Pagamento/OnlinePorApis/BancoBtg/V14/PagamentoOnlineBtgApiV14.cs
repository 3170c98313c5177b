/*
 * Describes one payment API integration to the rest of the system through IPagamentoOnlineApi. It
 * exposes fixed values: an API code and description, a bank code and a country, a production and a
 * sandbox URI for both the token and the payment endpoints, and flags and labels for which
 * configuration fields to show. Authentication keys 1, 2 and 3 are labelled client ID, client
 * secret and auth code/refresh token, which is how PagamentoOnlineBtgComunicadorV14 uses
 * ChaveAutenticacao1–3. The certificate is switched off, and registration is of the
 * internal/external type with an empty URL.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14
{
    public class PagamentoOnlineBtgApiV14 : IPagamentoOnlineApi
    {
        /// <summary>
        /// The constructor starts ParametrosApi as an empty list, so reading it is null-free unless
        /// a caller assigns null through the public setter.
        /// </summary>
        public PagamentoOnlineBtgApiV14()
        {
            ParametrosApi = new List<IParametroApi>();          
        }

        public string CodigoApi => "208_BTG_V1.4";
        public string DescricaoApi => "BTG PagamentoOnline V1.4";
        public string BancoCodigo => "208";
        public string Pais => "BR";

        /// <summary>
        /// Each Exibir/Habilita flag is hard-coded to true or false. Only the label text changes
        /// what is shown.
        /// </summary>
        public bool ExibirUriToken { get => true; }
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://id.btgpactual.com/oauth2/token";
        public string UriTokenTeste => "https://id.sandbox.btgpactual.com/oauth2/token";

        public bool ExibirUriRegistro { get => true; }
        public string LabelUriRegistro => "URL de Pagamento";
        public string UriRegistro => "https://api.empresas.btgpactual.com/";
        public string UriRegistroTeste => "https://api.sandbox.empresas.btgpactual.com/";

        public bool ExibirToken { get => true; }
        public string LabelToken => "Token";

        /// <summary>
        /// All three keys are treated as passwords, which covers the client secret and the OAuth
        /// code or refresh token.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 { get => true; }
        public bool ChaveAutenticacao1EhSenha { get => true; }
        public string LabelChaveAutenticacao1 => "Client ID";
        public bool HabilitaChaveAutenticacao2 { get => true; }
        public bool ChaveAutenticacao2EhSenha { get => true; }
        public string LabelChaveAutenticacao2 => "Client Secret";
        public bool HabilitaChaveAutenticacao3 { get => true; }
        public bool ChaveAutenticacao3EhSenha { get => true; }
        public string LabelChaveAutenticacao3 => "Auth Code / Refresh Token";

        public bool ExibirGravarValidadeToken { get => true; }
        
        /// <summary>
        /// The certificate is disabled, and the communicator never attaches Certificado to its
        /// requests.
        /// </summary>
        public bool HabilitaCertificado { get => false; }
        public string LabelCertificado => "Certificado Digital";

        public List<IParametroApi> ParametrosApi { get; set; }
        public TipoCredenciamentoApiEnum TipoCredenciamento { get => TipoCredenciamentoApiEnum.InternoExterno; }
        /// <summary>
        /// The URL is empty even though credentialing is enabled.
        /// </summary>
        public string UrlCredenciamento { get => ""; }
        public bool HabilitaCredenciamento { get => true; }
    }
}
