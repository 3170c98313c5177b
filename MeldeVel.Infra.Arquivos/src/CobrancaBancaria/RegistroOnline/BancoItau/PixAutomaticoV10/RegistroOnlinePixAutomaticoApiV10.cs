/*
 * Describes, as fixed property values, a PIX automatic-charge registration API for bank code 341.
 * The values set which settings fields are shown and how they are labelled, the production and
 * sandbox endpoints for token and registration, and which credential slots are active. Key 1 holds
 * the client ID and key 2 the client secret, both masked as passwords. Key 3, card brands and
 * accreditation are switched off. The only mutable state is the parameter list filled by the
 * constructor.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10
{
    public class RegistroOnlinePixAutomaticoApiV10 : IRegistroOnlineCobrancaApi
    {
        /// <summary>
        /// Fixed code that identifies this bank, modality and version combination among the
        /// registration APIs.
        /// </summary>
        public string CodigoApi => "341_PIX_Automatico_V1.0";

        public string DescricaoApi => $"Itau PIX Automático V1.0 - JSON";
        public string BancoCodigo => "341";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://sts.itau.com.br/api/oauth/token";
        public string UriTokenTeste => "https://sandbox.devportal.itau.com.br/oauth/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://recebimentos-pix.api.itau.com/qrcode-pix-automatico/v1/";
        public string UriRegistroTeste => "https://sandbox.devportal.itau.com.br/itau-ep9-api-qrcode-pix-automatico-v1-externo/v1/";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";
        public bool ExibirGravarValidadeToken => true;
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.PixAutomatico;
        public bool HabilitaParametros => true;

        /// <summary>
        /// Get-only, so the list object stays the same for the instance, but callers can still edit
        /// or add entries.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; }

        public RegistroOnlinePixAutomaticoApiV10()
        {
            // A new list is built for each instance, so editing one instance's defaults does not
            // affect another; the webhook ID entry starts with no Valor set.
            ParametrosApi = new List<IParametroApi>()
            {
                new ParametroApi(){Nome= "Política de retentativa", Valor ="NAO_PERMITE"},
                new ParametroApi(){Nome= "Descrição recorrência", Valor ="streaming de música"},
                new ParametroApi(){Nome= "Periodicidade", Valor ="MENSAL"},
                new ParametroApi(){Nome= "ID DO WEBHOOK"}
            };
        }

        /// <summary>
        /// A new empty list is returned on every read, so anything added to it is discarded.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
