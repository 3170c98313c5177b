/*
 * Describes one payment API integration as fixed metadata: its code, country, bank number,
 * production and test endpoints for the token and payment calls, and which credential fields are
 * enabled, how they are labelled and whether they are masked. The only mutable state is
 * ParametrosApi.
 */
using System.Collections.Generic;
using System.Web;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10
{
    public class PagamentoOnlineBradescoV10 : IPagamentoOnlineApi
    {
        public PagamentoOnlineBradescoV10()
        {
            // The list starts empty, so callers can add parameters without checking for null
            // first.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "237_PAG_V1.0";

        public string DescricaoApi => "Bradesco Pagamento Online V1.0";

        public string BancoCodigo => "237";

        public string Pais => "BR";

        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";

        /// <summary>
        /// Each endpoint comes as a production and test pair, and the test addresses use a separate
        /// sandbox host.
        /// </summary>
        public string UriToken => "https://openapi.bradesco.com.br/auth/server-mtls/v2/token";

        public string UriTokenTeste => "https://openapisandbox.prebanco.com.br/auth/server-mtls/v2/token";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL de Pagamento";

        /// <summary>
        /// The payment URIs end with a slash, which matters if they are used as a base with path
        /// suffixes appended directly.
        /// </summary>
        public string UriRegistro => "https://openapi.bradesco.com.br/";

        public string UriRegistroTeste => "https://openapisandbox.prebanco.com.br/";

        public bool ExibirToken => true;

        public string LabelToken => "Token";

        /// <summary>
        /// Only the first two keys are enabled, and both are masked as secrets. The third is
        /// disabled and has an empty label.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;

        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Cliente ID";

        public bool HabilitaChaveAutenticacao2 => true;

        public bool ChaveAutenticacao2EhSenha => true;

        public string LabelChaveAutenticacao2 => "Cliente Secret";

        public bool HabilitaChaveAutenticacao3 => false;

        public bool ChaveAutenticacao3EhSenha => false;

        public string LabelChaveAutenticacao3 => "";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => true;

        public string LabelCertificado => "Certificado Digital";

        public List<IParametroApi> ParametrosApi { get; set; }

        /// <summary>
        /// No credentialing step applies here: the type is Nenhum, the URL is empty and the flag is
        /// off, and these three stay consistent.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
    }
}
