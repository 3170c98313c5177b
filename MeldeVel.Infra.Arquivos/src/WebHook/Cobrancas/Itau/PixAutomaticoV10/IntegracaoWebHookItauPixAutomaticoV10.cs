/*
 * Describes the Itau PIX Automático webhook as fixed configuration metadata: API and bank codes,
 * country, production and test URLs, and flags that decide which fields a setup screen offers.
 * Only the registration URL field is shown. Token, the three authentication keys, certificate and
 * credentialing are disabled. The boleto modality is fixed to Pix, and the parameter list starts
 * empty for the caller to fill.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau.PixAutomaticoV10
{
    public class IntegracaoWebHookItauPixAutomaticoV10 : IIntegracaoWebHookApi
    {
        public IntegracaoWebHookItauPixAutomaticoV10()
        {
            // The list is created here because the property has only a getter, so callers add
            // entries but cannot swap the list.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "341_PIX_AUTOMATICO_V1.0";
        public string DescricaoApi => "WebHook PIX Automático Itau";
        public string BancoCodigo => "341";
        public string Pais => "BR";
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://webhook.example/api";
        public string UriTokenTeste => "https://webhook-stg.example/api";

        /// <summary>
        /// This is the only Exibir flag set to true, so the registration URL is the sole address a
        /// user can edit.
        /// </summary>
        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL WebHook Cobrança Itau";

        public string UriRegistro => "https://webhook.example/api";
        public string UriRegistroTeste => "https://webhook-stg.example/api";


        public bool ExibirToken => false;
        public string LabelToken => "Token";


        public bool HabilitaChaveAutenticacao1 => false;
        public bool ChaveAutenticacao1EhSenha => false;
        public string LabelChaveAutenticacao1 => "";

        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";

        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";


        public bool ExibirGravarValidadeToken => false;

        public bool HabilitaCertificado => false;
        public string LabelCertificado => "";
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;

        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// The integration is classified as a charge webhook, the same type the FitBank integration
        /// uses.
        /// </summary>
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
