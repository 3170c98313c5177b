/*
 * Describes the FitBank charge webhook integration as fixed metadata: bank and API codes, country,
 * production and test URLs, and flags that tell a setup screen which fields to offer. Only the
 * registration URL is shown. Token, the three authentication keys, certificate, token validity and
 * credentialing are all switched off. The parameter list starts empty for whoever configures the
 * integration to fill.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.FitBankV1
{
    public class IntegracaoWebHookFitBankApiV1 : IIntegracaoWebHookApi
    {
        public IntegracaoWebHookFitBankApiV1()
        {
            // The list is created here because ParametrosApi has only a getter, so callers can add
            // entries but cannot replace the list.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "450_V1.0";

        public string DescricaoApi => "WebHook FitBank";

        public string BancoCodigo => "450";

        public string Pais => "BR";

        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://webhook.example/api";
        public string UriTokenTeste => "https://webhook-stg.example/api";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL WebHook FitBank";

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
        /// <summary>
        /// NaoDefinido leaves the boleto modality unset for this integration.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public List<IParametroApi> ParametrosApi { get; }

        /// <summary>
        /// This is the only settable member. Nothing in this class assigns it, so it holds the enum
        /// default until a caller sets it.
        /// </summary>
        public TipoIdentificadoWebHookTituloEnum TipoIdentificadoWebHookTituloEnum { get; set; }
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
