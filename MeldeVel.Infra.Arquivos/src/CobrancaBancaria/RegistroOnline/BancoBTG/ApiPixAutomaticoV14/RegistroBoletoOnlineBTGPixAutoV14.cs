/*
 * Describes one selectable charge API to the surrounding configuration screens: its codes, bank
 * and country, and its production and test endpoints. It also sets which credential fields are
 * shown and masked, plus the default extra parameters. Every member except ParametrosApi returns a
 * constant, and ParametrosApi is built once in the constructor. The three credential labels
 * correspond to ChaveAutenticacao1 to 3 in the companion communicator.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14
{
    public class RegistroBoletoOnlineBTGPixAutoV14 : IRegistroOnlineCobrancaApi, IProcessoOnlineApi
    {
        public RegistroBoletoOnlineBTGPixAutoV14()
        {
            // Two defaults are seeded: the charge periodicity, preset to "MONTHLY", and a webhook
            // id left without a value. ParametrosApi has no setter, so this list object stays
            // fixed, though its entries can still be changed.
            ParametrosApi = new List<IParametroApi>()
            {
                new ParametroApi() { Nome = "Periodicidade Da Cobranca", Valor = "MONTHLY" },
                new ParametroApi() { Nome = "ID DO WEBHOOK" }
            };
        }

        public string CodigoApi { get { return "208_PIX_Automatico_V14.0"; } }
        public string DescricaoApi { get { return "BTG API PIX Automatico V1.4"; } }
        public string BancoCodigo { get { return "208"; } }
        public string Pais { get { return "BR"; } }
        public bool ExibirUriToken { get { return true; } }
        public string LabelUriToken { get { return "URL do Token"; } }
        public string UriToken { get { return "https://id.btgpactual.com/oauth2/token"; } }
        public string UriTokenTeste { get { return "https://id.sandbox.btgpactual.com/oauth2/token"; } }
        public bool ExibirUriRegistro { get { return true; } }
        public string LabelUriRegistro { get { return "URL de Registro"; } }
        public string UriRegistro { get { return "https://api.empresas.btgpactual.com"; } }
        public string UriRegistroTeste { get { return "https://api.sandbox.empresas.btgpactual.com"; } }
        public bool ExibirToken { get { return true; } }
        public string LabelToken { get { return "Token"; } }
        public bool HabilitaChaveAutenticacao1 { get { return true; } }
        public bool ChaveAutenticacao1EhSenha { get { return true; } }
        public string LabelChaveAutenticacao1 { get { return "Client Id"; } }
        public bool HabilitaChaveAutenticacao2 { get { return true; } }
        public bool ChaveAutenticacao2EhSenha { get { return true; } }
        public string LabelChaveAutenticacao2 { get { return "Client Secret"; } }
        public bool HabilitaChaveAutenticacao3 { get { return true; } }
        public bool ChaveAutenticacao3EhSenha { get { return true; } }
        /// <summary>
        /// One field serves both OAuth2 grants. It holds the authorization code while no token
        /// exists and the refresh token afterwards, matching the branch in ObterToken.
        /// </summary>
        public string LabelChaveAutenticacao3 { get { return "Auth Code / Refresh Token"; } }
        public bool ExibirGravarValidadeToken { get { return true; } }
        /// <summary>
        /// The certificate is disabled here, and the communicator's requests never attach its
        /// Certificado property.
        /// </summary>
        public bool HabilitaCertificado { get { return false; } }
        public string LabelCertificado { get { return "Certificado Digital"; } }
        public bool HabilitaAtualizarCodigoDeBarras { get { return false; } }

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get { return ModalidadeDeBoletoEnum.PixAutomatico; } }

        public bool HabilitaParametros { get { return true; } }
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Each read returns a new empty list, so adding to it has no lasting effect.
        /// </summary>
        public List<string> BandeirasCartao { get { return new List<string>(); } }
        public TipoCredenciamentoApiEnum TipoCredenciamento { get { return TipoCredenciamentoApiEnum.InternoExterno; } }
        /// <summary>
        /// The credentialing URL is empty even though credentialing is enabled.
        /// </summary>
        public string UrlCredenciamento { get { return ""; } }
        public bool HabilitaCredenciamento { get { return true; } }
    }
}
