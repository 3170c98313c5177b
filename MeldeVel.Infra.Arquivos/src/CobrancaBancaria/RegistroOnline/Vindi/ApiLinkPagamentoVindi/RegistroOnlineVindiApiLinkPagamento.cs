/*
 * Describes the gateway's payment-link API to the configuration screen. It has no token step and
 * authenticates with a single API key in key 1. It has one base URL per environment and four
 * parameters with starting values. Every member except the parameter list is a constant evaluated
 * on each read. The bank code comes from the shared table of bank codes rather than a literal.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi
{
    /// <summary>
    /// Settings screen and defaults of the gateway's payment-link API v1: the API key, the base
    /// URL, and the parameters the bodies read (product code, payment method, mobile phone, card
    /// payment-method id).
    /// </summary>
    public class RegistroOnlineVindiApiLinkPagamento : IRegistroOnlineCobrancaApi
    {
        public RegistroOnlineVindiApiLinkPagamento()
        {
            // Only the payment method has a real starting value, credit_card. The other three
            // start as empty strings, not null. The list is created once per instance and the same
            // object is returned on every read.
            ParametrosApi = new List<IParametroApi>
            {
                new ParametroApi { Nome = "CODIGO DO PRODUTO", Valor = "" },
                new ParametroApi { Nome = "METODO DE PAGAMENTO", Valor = "credit_card" },
                new ParametroApi { Nome = "TELEFONE CELULAR", Valor = "" },
                new ParametroApi { Nome = "ID DO METODO DE PAGAMENTO CARTAO", Valor = "" }
            };
        }

        public string CodigoApi => "10005_LINK_V1.0";
        public string DescricaoApi => "Vindi Link de Pagamento V1.0 - JSON";
        public string BancoCodigo => CodigosDosBancos_Brasil.VINDI;
        public string Pais => "BR";
        /// <summary>
        /// With no token step, the token URL, the token field and the token-validity option are all
        /// hidden, and both token addresses are empty.
        /// </summary>
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "";
        public string UriTokenTeste => "";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL Base";
        public string UriRegistro => "https://app.vindi.com.br/api/v1";
        public string UriRegistroTeste => "https://sandbox-app.vindi.com.br/api/v1";
        public bool ExibirToken => false;
        public string LabelToken => "Token";
        /// <summary>
        /// Only key 1 is enabled and masked as a password. Keys 2 and 3 are disabled and have empty
        /// labels.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Chave da API";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";
        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        public List<string> BandeirasCartao => new List<string>();
        /// <summary>
        /// Accreditation is switched off entirely: the type is Nenhum, the URL is empty and the
        /// feature flag is false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
