/*
 * Describes the slip-with-Pix API integration to the settings screen. It uses a token URL, the
 * slip registration URL, keys 1 and 3 as client id and secret, a digital certificate, and a shown
 * token with its validity; no parameters are used.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiBoletoPixV10
{
    /// <summary>
    /// Settings screen and defaults of the bank's slip-with-Pix (BoleCode) API v1.0: OAuth token
    /// from client id and secret, client certificate, and the slip resource URL.
    /// </summary>
    public class RegistroBoletoOnlineItauApiBoletoPixV10 : IRegistroOnlineCobrancaApi
    {
        /// <summary>
        /// The parameter list starts empty and HabilitaParametros is false, so no parameter input
        /// is offered; the list still exists so callers need no null check.
        /// </summary>
        public RegistroBoletoOnlineItauApiBoletoPixV10()
        {
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "341_BOLEPIX_V1.0";
        public string DescricaoApi => "Itau Boleto Pix (BoleCode) Online V1.0 - JSON";
        public string BancoCodigo => "341";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// The token and registration URLs are the same for production and test, so test mode calls
        /// the production addresses.
        /// </summary>
        public string UriToken => "https://sts.itau.com.br/api/oauth/token";
        public string UriTokenTeste => "https://sts.itau.com.br/api/oauth/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://api.gateway.itau.com.br/cash_management/v2/boletos";
        public string UriRegistroTeste => "https://api.gateway.itau.com.br/cash_management/v2/boletos";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        /// <summary>
        /// Key 2 is skipped: the client id is key 1 and the secret is key 3, both masked.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";
        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => true;
        public string LabelChaveAutenticacao3 => "Chave Secreta";
        /// <summary>
        /// Enables storing the token's validity alongside the token shown above.
        /// </summary>
        public bool ExibirGravarValidadeToken => true;
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros => false;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Returns a new empty list on each read, so nothing added to it is kept.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
