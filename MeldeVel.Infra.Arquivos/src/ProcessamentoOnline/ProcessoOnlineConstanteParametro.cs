/*
 * Constants for online processing: names of certificate parameters, proxy endpoints for three
 * environments, a proxy authorization value, the CnpjInvent number and a redirect address. Nothing
 * in this class chooses between them.
 */
namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public class ProcessoOnlineConstanteParametro
    {
        public const string ParametroCertificado = "CERTIFICADO";
        public const string ParametroCertificadoSenha = "CERTIFICADOSENHA";

        public const string ParametroUrlProxy = "https://webhook.example/api/proxy/proxy";
        public const string ParametroUrlProxyStg = "https://webhook-stg.example/api/proxy/proxy";
        public const string ParametroUrlProxyLocal = "https://localhost:5008/api/proxy/proxy";
        public const string ParametroAuthorizationProxy = "<AUTHORIZATION_PROXY>";
        public const string CnpjInvent = "11222333000181";
        public const string UrlDeRedirecionamento = "https://redirecionamento.example/produto";
    }
}
