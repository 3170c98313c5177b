/*
 * Describes this API to the configuration screens: its identifying codes, the production and
 * sandbox endpoints for token and registration, and which credential fields are shown and masked.
 * Every value is fixed except ParametrosApi, whose list is created empty in the constructor and
 * can be filled but not replaced.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14
{
    public class RegistroBoletoOnlineBTGPìxV14 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineBTGPìxV14()
        {
            this.ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "208_PIX_V14.0";
        public string DescricaoApi => "BTG API PIX V1.4";
        public string BancoCodigo => "208";


        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// Token and registration URIs come in production and sandbox pairs, and the Teste variants
        /// point at the sandbox hosts.
        /// </summary>
        public string UriToken => "https://id.btgpactual.com/oauth2/token";
        public string UriTokenTeste => "https://id.sandbox.btgpactual.com/oauth2/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://api.empresas.btgpactual.com/v1/companies";
        public string UriRegistroTeste => "https://api.sandbox.empresas.btgpactual.com/v1/companies";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";
        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => true;
        /// <summary>
        /// This matches the communicator, which sends this key as an auth code while no token is
        /// stored and as a refresh token afterwards.
        /// </summary>
        public string LabelChaveAutenticacao3 => "Auth Code / Refresh Token";
        public bool ExibirGravarValidadeToken => true;
        /// <summary>
        /// The certificate field is disabled, and the communicator never attaches Certificado to
        /// its requests.
        /// </summary>
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;
        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// A new empty list is built on each read, so anything added to it is lost.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.InternoExterno;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => true;
    }
}
