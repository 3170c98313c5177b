/*
 * Describes the Asaas billing webhook integration for bank code 594 with fixed values: identifying
 * code, description, country, and production and test URLs for token and registration. Among the
 * display flags only the registration URL one is on. Token, the three authentication keys, the
 * certificate and accreditation are all switched off. The parameter list is created empty.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Asa.Cobranca
{
    public class IntegracaoWebHookCobrancaAsaApiV1 : IIntegracaoWebHookApi
    {
        #region Construtor
        
        public IntegracaoWebHookCobrancaAsaApiV1()
        {
            // The property has only a getter, so the list is created once here and callers always
            // get an empty list rather than null.
            ParametrosApi = new List<IParametroApi>();
        }

        #endregion

        #region IIntegracaoApi

        /// <summary>
        /// Holds the bank code 594 from BancoCodigo followed by a version suffix.
        /// </summary>
        public string CodigoApi => "594_V3.0";
        public string DescricaoApi => "WebHook Cobrança Banco Asaas";
        public string BancoCodigo => "594";
        public string Pais => "BR";

        // Token
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// The token URLs use the same hosts as the registration URLs, but ExibirUriToken is false.
        /// </summary>
        public string UriToken => "https://webhook-relay.example/api";
        public string UriTokenTeste => "https://webhook-relay-stg.example/api";

        // Registro
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL WebHook Cobrança Asaas";
        public string UriRegistro => "https://webhook-relay.example/api";
        public string UriRegistroTeste => "https://webhook-relay-stg.example/api";

        // Parametros
        public bool ExibirToken => false;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => false;
        public bool ChaveAutenticacao1EhSenha => false;
        /// <summary>
        /// The labels are empty because the matching key is disabled by the flag above.
        /// </summary>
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

        // Campos Customiveis da Api
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Marks the integration as a billing (Cobranca) webhook rather than another webhook kind.
        /// </summary>
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;

        #endregion
    }
}
