/*
 * Describes the BTG Cobranças API V2.0 (boleto and BolePIX) to the rest of the system through
 * fixed values. These cover the API's identity, its token and registration URLs for production and
 * sandbox, and the labels and toggles the admin uses for the three authentication keys, the token
 * and the certificate. It also sets credentialing settings. Every member returns a constant except
 * ParametrosApi, which the constructor creates.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV20
{
    public sealed class RegistroOnlineBtgApiV20 : IRegistroOnlineCobrancaApi
    {
        public RegistroOnlineBtgApiV20()
        {
            // The list starts empty and nothing here adds to it; HabilitaParametros is false, so
            // no API parameters are expected for this bank.
            ParametrosApi = new List<IParametroApi>();
        }

        #region Propriedades de identificação da API no MeldeVel

        public string CodigoApi => "208_V20";
                
        public string DescricaoApi => "BTG API Cobranças V2.0 - Boleto + BolePIX";

        public string BancoCodigo => "208"; // código do banco na FEBRABAN

        public string Pais => "BR";

        #endregion

        #region Propriedades referentes a labels, exibição ou não de alguns campos no Admin

        public bool ExibirUriToken => true;
                
        public string LabelUriToken => "URL do Token";

        /// <summary>
        /// Production token endpoint; UriTokenTeste is the sandbox counterpart, and the same
        /// pairing holds for UriRegistro and UriRegistroTeste.
        /// </summary>
        public string UriToken => "https://id.btgpactual.com/oauth2/token";
        
        public string UriTokenTeste => "https://id.sandbox.btgpactual.com/oauth2/token";

        public bool ExibirUriRegistro => true;
        
        public string LabelUriRegistro => "URL da API";

        public string UriRegistro => "https://api.empresas.btgpactual.com";
        
        public string UriRegistroTeste => "https://api.sandbox.empresas.btgpactual.com";

        public bool ExibirToken => true;

        public string LabelToken => "Access Token";

        public bool HabilitaChaveAutenticacao1 => true;
        
        public bool ChaveAutenticacao1EhSenha => false;
        
        public string LabelChaveAutenticacao1 => "Client Id";

        public bool HabilitaChaveAutenticacao2 => true;
        
        /// <summary>
        /// The secret and the third key are flagged as passwords so they can be masked, while the
        /// client id stays in plain text.
        /// </summary>
        public bool ChaveAutenticacao2EhSenha => true;
        
        public string LabelChaveAutenticacao2 => "Client Secret";

        public bool HabilitaChaveAutenticacao3 => true;
        
        public bool ChaveAutenticacao3EhSenha => true;
        
        /// <summary>
        /// RegistroOnlineBtgComunicadorV20.ObterToken sends this key as the authorization code when
        /// no token is stored yet, and as the refresh token otherwise.
        /// </summary>
        public string LabelChaveAutenticacao3 => "Auth Code / Refresh Token";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => false;
        
        public string LabelCertificado => "Certificado Digital";

        public bool HabilitaAtualizarCodigoDeBarras => true;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        #endregion

        #region Parametros da API

        public bool HabilitaParametros => false;
        public List<IParametroApi> ParametrosApi { get; }

        #endregion

        #region Credenciamento para emissão do boleto através do Meldevel

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.InternoExterno;

        public string UrlCredenciamento => string.Empty;

        public bool HabilitaCredenciamento => true;

        #endregion
        
        /// <summary>
        /// Builds a new empty list on each read, so changes to the returned list are not kept.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
    }
}
