/*
 * Describes the Serasa Experian V1.4 integration as fixed metadata behind
 * IIntegracaoAdminCreditoOnlineApi. It supplies identifiers, production and test endpoints for the
 * token and score service, which credential fields are enabled, shown or masked and how they are
 * labelled, and the wire format. Every member is an expression-bodied constant, so the class holds
 * no state and every instance answers the same. The HTTP calls themselves are made by the V1.4
 * communicator in the same namespace.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Serasa.V14
{
    public class IntegracaoAdminCreditoOnlineSerasaApiV14 : IIntegracaoAdminCreditoOnlineApi
    {
        public string CodigoApi => "Serasa_Experian_V1.4";

        public string DescricaoApi => "Serasa Experian V1.4";

        public string BancoCodigo => "90001";

        public string Pais => "BR";

        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";

        public string UriToken => "https://api.serasaexperian.com.br/security/iam/v1/client-identities/login";

        /// <summary>
        /// Test counterpart of UriToken; only the host differs, so the login path is the same in
        /// both environments.
        /// </summary>
        public string UriTokenTeste => "https://uat-api.serasaexperian.com.br/security/iam/v1/client-identities/login";
        

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL da Score Online";

        /// <summary>
        /// Bare host with no path, unlike the token URIs, which include the full login path.
        /// </summary>
        public string UriRegistro => "https://api.serasaexperian.com.br";

        public string UriRegistroTeste => "https://uat-api.serasaexperian.com.br";
        
        public bool ExibirToken => true;

        public string LabelToken => "Token";

        /// <summary>
        /// Keys 1 and 2 are the pair the communicator joins as login:senha for Basic
        /// authentication; only key 2 is flagged as a password.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;

        public bool ChaveAutenticacao1EhSenha => false;

        public string LabelChaveAutenticacao1 => "Login";

        public bool HabilitaChaveAutenticacao2 => true;

        public bool ChaveAutenticacao2EhSenha => true;

        public string LabelChaveAutenticacao2 => "Senha";

        public bool HabilitaChaveAutenticacao3 => true;

        public bool ChaveAutenticacao3EhSenha => false;

        public string LabelChaveAutenticacao3 => "Recursos Opcionais";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => false;

        /// <summary>
        /// An empty label goes with HabilitaCertificado being false.
        /// </summary>
        public string LabelCertificado => "";

        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;

        /// <summary>
        /// The three credentialing members agree: type Nenhum, empty URL and HabilitaCredenciamento
        /// false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;

        public bool HabilitaTipoDeRelatorio => true;
    }
}
