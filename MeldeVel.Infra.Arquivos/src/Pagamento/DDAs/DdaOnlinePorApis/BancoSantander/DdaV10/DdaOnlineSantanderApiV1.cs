/*
 * Describes the Santander DDA Online V1.0 integration as fixed settings: identifiers, production
 * and sandbox URIs for the token and DDA endpoints, labels and flags for three authentication keys
 * and a certificate, and a file-name template. Every member except ParametrosApi is a read-only
 * expression-bodied constant, so each instance reports the same settings. The JSON transport type
 * and the absence of any credentialing step are also declared here.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander.DdaV10
{
    public class DdaOnlineSantanderApiV1 : IDdaOnlineApi
    {
        public DdaOnlineSantanderApiV1()
        {
            // Starts with an empty list so callers can add parameters without a null check; this
            // bank defines no parameters of its own.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "033_DDA_V1.0";
        public string DescricaoApi => "Santander DDA Online V1.0";
        public string BancoCodigo => "033";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://trust-open.api.santander.com.br/auth/oauth/v2/token";
        public string UriTokenTeste => "https://trust-sandbox.api.santander.com.br/auth/oauth/v2/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de DDA";
        public string UriRegistro => "https://trust-open.api.santander.com.br/management_payments_partners/v1/workspaces";
        public string UriRegistroTeste => "https://trust-sandbox.api.santander.com.br/management_payments_partners/v1";
        public bool ExibirToken => true;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        /// <summary>
        /// Keys 1 and 2 (client id and secret) are flagged as secret values, while key 3, the
        /// workspace id, is shown as plain text.
        /// </summary>
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Chave Secreta";

        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Espaço de trabalho Id";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";

        public List<IParametroApi> ParametrosApi { get; set; }

        public TipoDeComunicacaoEnum TipoDeComunicacaoEnum => TipoDeComunicacaoEnum.Json;
        /// <summary>
        /// Braced tokens are placeholders; ObterNomeDoArquivo replaces tokens of exactly this form
        /// with the bank code, the API code and the start date as yyyyMMdd.
        /// </summary>
        public string TemplateNomeArquivo => "Dda-{BancoCodigo}-{Layout}-{VencimentoInicio}.json";

        /// <summary>
        /// No credentialing step: the type is Nenhum, the URL is empty and the feature is disabled.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
