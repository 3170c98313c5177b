/*
 * Describes one online-collection API to the configuration screen as fixed values. These are the
 * identifying codes, the production and test addresses for the token and for registration, which
 * credential fields appear and how they are labelled, and extra parameters the user fills in. The
 * constructor builds the parameter list once. Every other member is an expression-bodied constant
 * that is evaluated again on each read.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento
{
    /// <summary>
    /// Settings of the API for the configuration screen: codes, addresses and labels; it sends no
    /// request itself.
    /// </summary>
    public class RegistroOnlineJustaApiLinkPagamento : IRegistroOnlineCobrancaApi
    {
        public RegistroOnlineJustaApiLinkPagamento()
        {
            // Each entry starts with only a name, so the screen shows it empty. The one exception
            // is the product name, which starts as LinkDePagamento. The list is built once per
            // instance and returned as the same object on every read, so changes made to it stay
            // with this instance.
            ParametrosApi = new List<IParametroApi>
            {
                new ParametroApi { Nome = "TIPO DE ESTABELECIMENTO" },
                new ParametroApi { Nome = "CNAE" },
                new ParametroApi { Nome = "DATA DE CRIACAO DA EMPRESA" },
                new ParametroApi { Nome = "RG" },
                new ParametroApi { Nome = "TELEFONE CELULAR" },
                new ParametroApi { Nome = "TELEFONE" },
                new ParametroApi { Nome = "10004_LINK_V1.0 DO 10004" },
                new ParametroApi { Nome = "NOME DO PRODUTO", Valor = "LinkDePagamento" },
                new ParametroApi { Nome = "URL DE REDIRECIONAMENTO" },
                new ParametroApi { Nome = "URL LOGO" }
            };
        }

        public string CodigoApi => "10004_LINK_V1.0";
        public string DescricaoApi => "Justa Link de Pagamento V1.0 - JSON";
        public string BancoCodigo => "10004";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://justa-link.example/oauth/token";
        public string UriTokenTeste => "https://justa-link-stg.example/oauth/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://justa-link.example/";
        public string UriRegistroTeste => "https://justa-link-stg.example/";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        /// <summary>
        /// Keys 1 and 2 are masked as passwords and labelled Client Id and Client Secret. The
        /// communicator for this API sends those same two keys as client_id and client_secret when
        /// it asks for the token. Key 3 stays disabled with an empty label.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";

        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";

        public bool ExibirGravarValidadeToken => true;
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// A new empty list is built on every read, so adding to the returned list changes nothing
        /// here.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Interno;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => true;
    }
}
