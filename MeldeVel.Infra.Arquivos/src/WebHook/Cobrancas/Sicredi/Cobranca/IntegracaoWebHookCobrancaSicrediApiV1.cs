using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicredi.Cobranca
{
    /// <summary>
    /// Static configuration for the Sicredi V1 collection webhook, read through the same relay as
    /// the Sicoob one. Only the registration URL is shown to the user; no token, authentication
    /// keys, certificate or credentialing are used.
    /// </summary>
    public class IntegracaoWebHookCobrancaSicrediApiV1 : IIntegracaoWebHookApi
    {
        public IntegracaoWebHookCobrancaSicrediApiV1()
        {
            ParametrosApi = new List<IParametroApi>();
        }

        /// <summary>
        /// Bank code 748 followed by the API version.
        /// </summary>
        public string CodigoApi => "748_V1.0";
        public string DescricaoApi => "WebHook Cobrança Sicredi V1";
        public string BancoCodigo => "748";
        public string Pais => "BR";

        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://webhook-relay.example/api";
        public string UriTokenTeste => "https://webhook-relay-stg.example/api";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL WebHook Cobrança Sicredi";
        /// <summary>
        /// Base of the relative paths "receive/{id}/messages/...".
        /// </summary>
        public string UriRegistro => "https://webhook-relay.example/api";
        public string UriRegistroTeste => "https://webhook-relay-stg.example/api";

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

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        /// <summary>
        /// Starts empty. It must receive the "ID DO WEBHOOK" parameter before queries can run.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; }
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
