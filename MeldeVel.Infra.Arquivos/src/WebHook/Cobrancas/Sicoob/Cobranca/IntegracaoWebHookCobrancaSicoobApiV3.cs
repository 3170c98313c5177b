/*
 * Describes the Sicoob V3 billing webhook integration to configuration code: an API code and
 * label, bank 756, country, production and test URLs, and flags that switch settings on or off.
 * Only the registration URL flag is on. Token, authentication keys, certificate and accreditation
 * are all switched off, and no boleto modality is set. The processor reads its "ID DO WEBHOOK"
 * value from the configured integration's ParametrosApi, not from this object's list.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicoob.Cobranca
{
    public class IntegracaoWebHookCobrancaSicoobApiV3 : IIntegracaoWebHookApi
    {
        public IntegracaoWebHookCobrancaSicoobApiV3()
        {
            // Created once per instance and never filled here, so the list is empty unless a
            // caller adds to it.
            ParametrosApi = new List<IParametroApi>();
        }
        /// <summary>
        /// CodigoApi and DescricaoApi appear in the processor's error text when the webhook id
        /// parameter is missing.
        /// </summary>
        public string CodigoApi => "756_V3.0";

        public string DescricaoApi => "WebHook Cobrança Sicoob V3";

        public string BancoCodigo => "756";

        public string Pais => "BR";

        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://webhook-relay.example/api";
        public string UriTokenTeste => "https://webhook-relay-stg.example/api";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL WebHook Cobrança Sicoob";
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

        public List<IParametroApi> ParametrosApi { get; }
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
