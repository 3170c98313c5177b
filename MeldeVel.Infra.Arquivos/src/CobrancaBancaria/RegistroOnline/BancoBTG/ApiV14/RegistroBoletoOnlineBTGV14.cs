/*
 * Describes the BTG boleto API with PIX, version 1.4, as fixed read-only values: the bank and API
 * codes, production and sandbox URLs for the token and registration endpoints, and the labels and
 * flags for the credential fields. Only ParametrosApi holds state, and nothing else in the class
 * changes after construction.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14
{
    /// <summary>
    /// Classe com parametrizações referente ao Banco BTG
    /// </summary>
    public class RegistroBoletoOnlineBTGV14 : IRegistroOnlineCobrancaApi
    {
        /// <summary>
        /// ParametrosApi has only a getter, so it can be assigned only here; creating it empty
        /// means readers always get a non-null list.
        /// </summary>
        public RegistroBoletoOnlineBTGV14()
        {
            ParametrosApi = new List<IParametroApi>();
        }

        /// <summary>
        /// BancoCodigo below, 208, is also the prefix of this code.
        /// </summary>
        public string CodigoApi => "208_V2.0";
        public string DescricaoApi => $"BTG API Boletos - com PIX V1.4";
        public string BancoCodigo => "208";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// The sandbox host differs from the production host only by the extra "sandbox" segment,
        /// and the same holds for the registration URLs.
        /// </summary>
        public string UriToken => "https://id.btgpactual.com/oauth2/token";
        public string UriTokenTeste => "https://id.sandbox.btgpactual.com/oauth2/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://api.empresas.btgpactual.com/v1";
        public string UriRegistroTeste => "https://api.sandbox.empresas.btgpactual.com/v1";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        /// <summary>
        /// All three keys are enabled and masked; in the communicator, key 3 is sent as the
        /// authorization code while Token is empty and as the refresh token otherwise, which is why
        /// its label names both.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";
        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => true;
        public string LabelChaveAutenticacao3 => "Auth Code / Refresh Token";
        public bool ExibirGravarValidadeToken => true;
        /// <summary>
        /// The certificate field is disabled, but it still has a label.
        /// </summary>
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros => false;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// A new empty list is built on every read, so anything added to the returned list is lost.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.InternoExterno;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => true;
    }
}
