/*
 * Describes the Justa collection webhook integration behind IIntegracaoWebHookApi as fixed,
 * read-only values. It mirrors the Itau PIX description except for its codes, labels and payment
 * modality. The registration URL is the only field flagged for display, while token,
 * authentication keys, certificate and credentialing are all disabled.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.JustaV1
{
    public class IntegracaoWebHookJustaApiV1 : IIntegracaoWebHookApi
    {
		/// <summary>
		/// Created once here and exposed without a setter, so the same empty list is returned for
		/// the object's whole lifetime.
		/// </summary>
		public IntegracaoWebHookJustaApiV1()
		{
			ParametrosApi = new List<IParametroApi>();
		}
        /// <summary>
        /// CodigoApi starts with BancoCodigo followed by a version suffix, the same pattern the
        /// Itau description uses.
        /// </summary>
        public string CodigoApi => "10004_V1.0";
        public string DescricaoApi => "WebHook Justa";
        public string BancoCodigo => "10004";

        public string Pais => "BR";

        public bool ExibirUriToken => false;

        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://cobranca-webhook.example/api";

        public string UriTokenTeste => "https://cobranca-webhook-stg.example/api";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL WebHook Justa";

        /// <summary>
        /// Uses the same production and staging addresses as the token URLs, which stay hidden
        /// because ExibirUriToken is false.
        /// </summary>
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



        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Link;//Apenas link para essa api

        public List<IParametroApi> ParametrosApi { get; }
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
    }
}
