/*
 * Describes one PIX charge API to the configuration screens: the token and registration endpoints
 * (production and test), which credential fields are shown and masked, that a certificate and
 * parameters are required, and the default parameter values. Every member is a fixed value except
 * ParametrosApi, which gets a new list in each constructor call and can then be edited by callers.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PixCobV20
{
    public class RegistroOnlinePixCobBradescoApiV20 : IRegistroOnlineCobrancaApi, IProcessoOnlineApi
    {
        /// <summary>
        /// These names are the keys of the default parameters created in the constructor, so code
        /// that looks a parameter up by Nome should use these constants.
        /// </summary>
        public const string ParametroExpiracao = "EXPIRACAO EM SEGUNDOS";
        public const string ParametroIDWebHook = "ID DO WEBHOOK";

        public RegistroOnlinePixCobBradescoApiV20()
        {
            // Each instance gets its own list, so editing one instance's values does not change
            // another's; the webhook id starts blank and the expiration defaults to 86400 seconds
            // (24 × 3600, one day).
            ParametrosApi = new List<IParametroApi>
            {
                new ParametroApi { Nome = ParametroIDWebHook, Valor = string.Empty },
                new ParametroApi { Nome = ParametroExpiracao, Valor = "86400" }
            };
        }

        public string CodigoApi => "237_PIX_COB_V2.0";
        public string DescricaoApi => "Bradesco PIX Cobrança Imediata V2.0 - JSON";
        public string BancoCodigo => "237";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://qrpix.bradesco.com.br/auth/server/oauth/token";
        public string UriTokenTeste => "https://openapisandbox.prebanco.com.br/auth/server/oauth/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://qrpix.bradesco.com.br/v2";
        public string UriRegistroTeste => "https://openapisandbox.prebanco.com.br/v2";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        /// <summary>
        /// Authentication keys 1 and 2 are both enabled and masked as passwords, and key 3 is
        /// disabled with an empty label.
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
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;
        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// A new empty list is returned on each read, so adding to it has no lasting effect.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
