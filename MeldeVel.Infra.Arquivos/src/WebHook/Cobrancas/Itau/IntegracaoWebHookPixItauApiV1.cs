/*
 * Describes the Itau PIX collection webhook integration as fixed, read-only values, so a caller
 * working through IIntegracaoWebHookApi can decide which settings to show and which addresses to
 * use. The registration URL is the only field flagged for display. Token, authentication keys,
 * certificate, token validity and credentialing are all switched off.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau
{
    public class IntegracaoWebHookPixItauApiV1 : IIntegracaoWebHookApi
    {
		/// <summary>
		/// ParametrosApi has only a getter, so this empty list is the only instance the property
		/// ever returns, although callers may still add items to it.
		/// </summary>
		public IntegracaoWebHookPixItauApiV1()
		{
			ParametrosApi = new List<IParametroApi>();
		}
        public string CodigoApi => "341_PIX_V1.0";
        public string DescricaoApi => "WebHook PIX Itau";
        public string BancoCodigo => "341";

        public string Pais => "BR";

        public bool ExibirUriToken => false;

        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// The production token and registration addresses hold the same value, as do the two test
        /// addresses, so choosing between them depends only on the environment picked elsewhere.
        /// </summary>
        public string UriToken => "https://cobranca-webhook.example/api";

        public string UriTokenTeste => "https://cobranca-webhook-stg.example/api";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL WebHook Cobrança Itau";

        public string UriRegistro => "https://cobranca-webhook.example/api";

        public string UriRegistroTeste => "https://cobranca-webhook-stg.example/api";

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

        public bool HabilitaCertificado => false ;//Não tem

        public string LabelCertificado => "";



        /// <summary>
        /// Marks this integration as PIX, while the Justa description reports Link.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;

        public List<IParametroApi> ParametrosApi { get;  }
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
    }
}
