/*
 * Supplies fixed, read-only settings for one online credit-score integration through
 * IIntegracaoAdminCreditoOnlineApi. These cover its code and description, its token and query
 * endpoints for production and test, which credential fields are shown and how they are labelled,
 * and that it talks JSON with no certificate, accreditation or report-type choice. Every member is
 * an expression-bodied constant, so instances hold no state and all return the same values.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Assertiva.V30
{
    public class IntegracaoAdminCreditoOnlineAssertivaApiV3 : IIntegracaoAdminCreditoOnlineApi
    {
        public string CodigoApi => "SCORE_Assertiva_V3.0";

        public string DescricaoApi => "Assertiva SCORE Online V3.0";

        public string BancoCodigo => "90000";

        public string Pais => "BR";

        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";

        /// <summary>
        /// Production and test token endpoints are identical, so choosing the test environment
        /// reaches the same server.
        /// </summary>
        public string UriToken => "https://api.assertivasolucoes.com.br/oauth2/v3/token";
        public string UriTokenTeste => "https://api.assertivasolucoes.com.br/oauth2/v3/token";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL da Score Online";

        public string UriRegistro => "https://api.assertivasolucoes.com.br";
        public string UriRegistroTeste => "https://api.assertivasolucoes.com.br";

        public bool ExibirToken => true;

        public string LabelToken => "Token";

        /// <summary>
        /// The first two keys are the pair that ObterToken in the communicator joins into its Basic
        /// credential; the third stays disabled even though it has a label.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => false;
        public string LabelChaveAutenticacao1 => "Client ID";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "Client Secret:";

        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Id Finalidade";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => false;

        public string LabelCertificado => "Certificado Digital";

        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;

        public bool HabilitaTipoDeRelatorio => false;
    }
}
