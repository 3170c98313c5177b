/*
 * Describes version 2.3 of the Safra online boleto API to the rest of the program. It supplies a
 * fixed API code, description, bank code and country, the production and test URLs for the token
 * and registration endpoints, and which of the three authentication keys are enabled, how they are
 * labelled and which are masked. Every member except ParametrosApi is a getter with a fixed value,
 * so instances differ only in that list.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV23
{
    public class RegistroBoletoOnlineBancoSafraApiV23 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineBancoSafraApiV23()
        {
            // ParametrosApi is get-only, so the constructor is the one place it can be assigned;
            // it starts empty, which matches HabilitaParametros returning false.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi { get => "422_V2.3"; }
        public string DescricaoApi { get => "Banco Safra Boleto Online V2.3"; }
        public string BancoCodigo { get => "422"; }
        public string Pais { get => "BR"; }
        public bool ExibirUriToken { get => true; }
        public string LabelUriToken { get => "URL do Token"; }
        /// <summary>
        /// The production and test URLs differ only in the host, so the registration URLs follow
        /// the same split.
        /// </summary>
        public string UriToken { get => "https://api.safranegocios.com.br/gateway/v1/oauth2/token"; }
        public string UriTokenTeste { get => "https://api-hml.safranegocios.com.br/gateway/v1/oauth2/token"; }
        public bool ExibirUriRegistro { get => true; }
        public string LabelUriRegistro { get => "URL de Emissão"; }
        public string UriRegistro { get => "https://api.safranegocios.com.br/gateway/cobrancas/v1/boletos"; }
        public string UriRegistroTeste { get => "https://api-hml.safranegocios.com.br/gateway/cobrancas/v1/boletos"; }
        public bool ExibirToken { get => true; }
        public string LabelToken { get => "Token"; }
        public bool HabilitaChaveAutenticacao1 { get => true; }
        public bool ChaveAutenticacao1EhSenha { get => false; }
        public string LabelChaveAutenticacao1 { get => "Cliente Id"; }
        public bool HabilitaChaveAutenticacao2 { get => true; }
        public bool ChaveAutenticacao2EhSenha { get => false; }
        public string LabelChaveAutenticacao2 { get => "Usuário"; }
        public bool HabilitaChaveAutenticacao3 { get => true; }
        /// <summary>
        /// Only the third key is marked as a password, so only the "Senha" field is masked, while
        /// client id and user stay readable.
        /// </summary>
        public bool ChaveAutenticacao3EhSenha { get => true; }
        public string LabelChaveAutenticacao3 { get => "Senha"; }
        public bool ExibirGravarValidadeToken { get => true; }
        public bool HabilitaCertificado { get => false; }
        public string LabelCertificado { get => "Certificado Digital"; }
        public bool HabilitaAtualizarCodigoDeBarras { get => false; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get => ModalidadeDeBoletoEnum.NaoDefinido; }
        public bool HabilitaParametros { get => false; }
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Each read builds a new empty list, so items added to the returned list are lost on the
        /// next read.
        /// </summary>
        public List<string> BandeirasCartao { get => new List<string>(); }
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
