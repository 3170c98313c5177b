/*
 * Describes the automatic Pix charge webhook integration to the code that lists and configures
 * integrations. It supplies fixed identifiers, the label and visibility of each settings field,
 * and default production and test addresses. Only the registration address is offered for editing.
 * The token address, token, the three keys, token validity, certificate and accreditation are
 * switched off. Every member except ParametrosApi is a constant expression, so instances differ
 * only in what gets added to that list.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.BTG.PixAutomaticoV10
{
    public class IntegracaoWebHookBtgPixAutomaticoV10 : IIntegracaoWebHookApi
    {

        /// <summary>
        /// ParametrosApi has no setter, so this is the only place the list is created, and it
        /// starts empty.
        /// </summary>
        public IntegracaoWebHookBtgPixAutomaticoV10()
        {
            this.ParametrosApi = new List<IParametroApi>();
        }

        /// <summary>
        /// Made of the BancoCodigo value followed by the product name and version suffix.
        /// </summary>
        public string CodigoApi => "208_PIX_AUTOMATICO_V1.0";
        public string DescricaoApi => "WebHook PIX Automático BTG";
        public string BancoCodigo => "208";
        public string Pais => "BR";
        /// <summary>
        /// Hidden, so the token address and its label are not offered for editing even though
        /// values are supplied below.
        /// </summary>
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://webhook.relay-provider.example/api";
        public string UriTokenTeste => "https://webhook-stg.relay-provider.example/api";
        /// <summary>
        /// The one address field shown to the user. UriRegistro and UriRegistroTeste supply its
        /// defaults for the production and test environments.
        /// </summary>
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL WebHook Cobrança BTG";
        public string UriRegistro => "https://webhook.relay-provider.example/api";
        public string UriRegistroTeste => "https://webhook-stg.relay-provider.example/api";
        public bool ExibirToken => false;
        public string LabelToken => "Token";
        /// <summary>
        /// All three keys are disabled, so their secret flags and empty labels have no visible
        /// effect.
        /// </summary>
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
        /// <summary>
        /// This is the only difference in kind from the plain Pix integration, which reports Pix
        /// instead of PixAutomatico.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.PixAutomatico;
        public List<IParametroApi> ParametrosApi { get; }
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;
        /// <summary>
        /// No accreditation is used, which matches the empty UrlCredenciamento and
        /// HabilitaCredenciamento set to false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
