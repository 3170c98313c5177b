/*
 * Holds the fixed configuration of one payment API: its identifier, description, bank code and
 * country, production and test endpoints for the token and the batch Pix payment calls, and which
 * credential, token and certificate fields the setup screens show, under which labels. Every
 * member except ParametrosApi is a constant expression, so each read returns the same value.
 * ParametrosApi is the only mutable state and starts as an empty list.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.PagBbV12
{
    public class PagamentoOnlinePagBbApiV12 : IPagamentoOnlineApi
    {
        public string CodigoApi => "001_PGBB_V1.2";

        public string DescricaoApi => "BB Pagamento em Lote Pix (PagBB) V1.2.1";
        
        public string BancoCodigo => "001";
        
        public string Pais => "BR";

        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";

        /// <summary>
        /// The token and registration endpoints come in pairs, with the Teste variant being the
        /// test-environment address of the same call.
        /// </summary>
        public string UriToken => "https://oauth.bb.com.br/oauth/token";

        public string UriTokenTeste => "https://oauth.hm.bb.com.br/oauth/token";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL de Pagamento Pix em Lote";

        public string UriRegistro => "https://pagbb.mtls.api.bb.com.br/v1/";

        public string UriRegistroTeste => "https://pagbb.mtls.api.hm.bb.com.br/v1/";

        public bool ExibirToken => true;

        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;

        /// <summary>
        /// All three authentication keys are flagged as secrets. The communicator sends keys 1 and
        /// 2 as Basic credentials when requesting a token, and key 3 as a query parameter on each
        /// API call.
        /// </summary>
        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Cliente ID";

        public bool HabilitaChaveAutenticacao2 => true;

        public bool ChaveAutenticacao2EhSenha => true;

        public string LabelChaveAutenticacao2 => "Chave Secreta";

        public bool HabilitaChaveAutenticacao3 => true;

        public bool ChaveAutenticacao3EhSenha => true;

        public string LabelChaveAutenticacao3 => "Chave de Aplicação";

        public bool ExibirGravarValidadeToken => true;

        /// <summary>
        /// A certificate is required because the communicator attaches it as a client certificate
        /// on each API request other than the token request.
        /// </summary>
        public bool HabilitaCertificado => true;

        public string LabelCertificado => "Certificado Digital";

        /// <summary>
        /// Credentialing is switched off as a whole: type Nenhum, an empty URL and
        /// HabilitaCredenciamento false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;

        /// <summary>
        /// Settable and initialised empty, so reading it never gives null unless a caller assigns
        /// null.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; set; } = new List<IParametroApi>();

    }
}
