/*
 * Describes one bank's boleto-with-PIX registration API to the rest of the program as fixed
 * settings. These include the production and test URLs for the OAuth token and for issuance, which
 * credential fields are shown and masked, and the extra parameters a user must fill in. The class
 * holds no behaviour; other code reads these values to build its screens and requests.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10
{
    public class RegistroOnlineBolePixBancoABCBrasilApiV10 : IRegistroOnlineCobrancaApi
    {
        public RegistroOnlineBolePixBancoABCBrasilApiV10()
        {
            // Each instance builds its own list of four named entries, all starting empty; the
            // property is get-only, so the list can be filled in place but not replaced.
            ParametrosApi = new List<IParametroApi>()
            {
                new ParametroApi { Nome = "CODIGO_EMPRESA", Valor = string.Empty},
                new ParametroApi { Nome = "USUARIO", Valor = string.Empty},
                new ParametroApi { Nome = "SENHA", Valor = string.Empty},
                new ParametroApi { Nome = "NUMCONTAHEADER", Valor = string.Empty}
            };
        }
        public string CodigoApi => "246_BOLEPIX_V1.0";
        public string DescricaoApi => "Banco ABC Boleto Online Com PIX (BolePix) V1.0 - JSON ";
        public string BancoCodigo => "246";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://api-management.abcbrasil.com.br/api/oauth/token/OpenBanking";
        public string UriTokenTeste => "https://api-management-hom.abcbrasil.com.br/api/oauth/token/OpenBanking";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Emissão";
        public string UriRegistro => "https://api-management.abcbrasil.com.br/ABCDigital.BoletoOnline/api/v1.0";
        public string UriRegistroTeste => "https://api-management-hom.abcbrasil.com.br/ABCDigital.BoletoOnline/api/v1.0";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        /// <summary>
        /// Client_ID and Client_Secret use the first two key slots, both masked as passwords; the
        /// third slot is disabled.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client_ID";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client_Secret";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Senha";
        public bool ExibirGravarValidadeToken => true;
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => true;
        /// <summary>
        /// Registers as the Pix kind of boleto, with barcode updating allowed.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;
        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
