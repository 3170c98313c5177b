/*
 * Describes one fixed online charge-registration API configuration for the host application. It
 * holds identifiers, bank code and country, the labels and visibility flags for the token,
 * registration, key and certificate fields, and the registration endpoints. Every value is a
 * constant except ParametrosApi, whose list is created once in the constructor and shared with
 * anyone who reads it.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PagarMeV1
{
    public class RegistroBoletoOnlineBradescoPagarMeApiV1 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineBradescoPagarMeApiV1()
        {
            // ParametrosApi has only a getter, so this is the only place its list is created;
            // callers add items to this same instance.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi { get => "237_PagarMe_V1.0"; }
        public string DescricaoApi { get => "Bradesco Boleto Online PagarMe V1.0 - JSON"; }
        public string BancoCodigo { get => "237"; }
        public string Pais { get => "BR"; }

        public bool ExibirUriToken { get => false; }
        public string LabelUriToken { get => "URL do Token"; }
        public string UriToken { get => ""; }
        public string UriTokenTeste { get => ""; }

        public bool ExibirUriRegistro { get => true; }
        public string LabelUriRegistro { get => "URL de Emissão"; }
        public string UriRegistro { get => "https://api.pagar.me/1/transactions"; }
        /// <summary>
        /// Test and production point to the same endpoint, so the chosen environment does not
        /// change where requests go.
        /// </summary>
        public string UriRegistroTeste { get => "https://api.pagar.me/1/transactions"; }

        public bool ExibirToken { get => false; }
        public string LabelToken { get => "Token"; }

        /// <summary>
        /// All three authentication keys are enabled and flagged as passwords, so they are
        /// collected with the labels below.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 { get => true; }
        public bool ChaveAutenticacao1EhSenha { get => true; } 
        public string LabelChaveAutenticacao1 { get => "Api Key"; }

        public bool HabilitaChaveAutenticacao2 { get => true; }
        public bool ChaveAutenticacao2EhSenha { get => true; } 
        public string LabelChaveAutenticacao2 { get => "Recebedor Taxa"; } 

        public bool HabilitaChaveAutenticacao3 { get => true; }
        public bool ChaveAutenticacao3EhSenha { get => true; } 
        public string LabelChaveAutenticacao3 { get => "Recebedor Boleto"; } 

        public bool ExibirGravarValidadeToken { get => false; }

        public bool HabilitaCertificado { get => false; }
        public string LabelCertificado { get => "Certificado Digital"; }

        /// <summary>
        /// Barcode updating is enabled while the boleto modality stays NaoDefinido.
        /// </summary>
        public bool HabilitaAtualizarCodigoDeBarras { get => true; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get => ModalidadeDeBoletoEnum.NaoDefinido; }

        public bool HabilitaParametros { get => false; } 
        public List<IParametroApi> ParametrosApi { get; } 
        /// <summary>
        /// A new empty list is built on every read, so anything added to the returned list is lost.
        /// </summary>
        public List<string> BandeirasCartao { get => new List<string>(); }

        /// <summary>
        /// Credentialing is turned off: type Nenhum, empty URL and HabilitaCredenciamento false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
