/*
 * Describes a Sicoob boleto registration API, version 3.0, to the configuration layer. It covers
 * the identifying codes, the token and issuing endpoints, and which credential fields a settings
 * screen shows, with their labels and whether they are masked as secrets. Every member is a fixed
 * expression-bodied value except ParametrosApi, which the constructor builds once. Token and
 * issuing addresses are the same for production and test.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30
{
    public class RegistroBoletoOnlineSicoobApiV30 : IRegistroOnlineCobrancaApi
    {

        public RegistroBoletoOnlineSicoobApiV30()
        {
            // Adds one extra configurable parameter, "ID DO WEBHOOK". The property is get-only, so
            // the list reference stays fixed, but callers can still add or remove items.
            ParametrosApi = new List<IParametroApi>() {
                new ParametroApi() { Nome = "ID DO WEBHOOK" }
            };
        }

        /// <summary>
        /// Joins the bank code from BancoCodigo with a version tag, giving "756_V3.0".
        /// </summary>
        public string CodigoApi => "756_V3.0";
        public string DescricaoApi => "Sicoob Boleto Online V3.0 - JSON";
        public string BancoCodigo => "756";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://auth.sicoob.com.br/auth/realms/cooperado/protocol/openid-connect/token";
        public string UriTokenTeste => "https://auth.sicoob.com.br/auth/realms/cooperado/protocol/openid-connect/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Emissão";
        public string UriRegistro => "https://api.sicoob.com.br/cobranca-bancaria/v3";
        public string UriRegistroTeste => "https://api.sicoob.com.br/cobranca-bancaria/v3";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        /// <summary>
        /// Both enabled keys are flagged as secrets. Key 1 is labelled Client ID and key 2
        /// Contrato.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client ID";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Contrato";
        
        /// <summary>
        /// Disabled, so its label is only a placeholder that is never shown.
        /// </summary>
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "ChaveAutenticacao3";
        
        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";

        public bool HabilitaAtualizarCodigoDeBarras => false;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public bool HabilitaParametros => true;

        public List<IParametroApi> ParametrosApi { get; }

        /// <summary>
        /// Being expression-bodied, each read returns a new empty list, so anything added to it is
        /// lost on the next access.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        /// <summary>
        /// Empty because credentialing is off (Nenhum type, HabilitaCredenciamento false).
        /// </summary>
        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
    }
}
