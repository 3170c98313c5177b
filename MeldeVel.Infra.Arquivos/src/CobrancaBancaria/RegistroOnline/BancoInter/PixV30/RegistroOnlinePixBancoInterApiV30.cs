/*
 * Describes bank 077's Pix-enabled slip API through fixed read-only values: its identifying code,
 * the token and emission URLs for production and sandbox, and which credential fields are shown,
 * labeled and masked. It sends no requests itself and only answers the IRegistroOnlineCobrancaApi
 * contract.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoInter.PixV30
{
    public class RegistroOnlinePixBancoInterApiV30 : IRegistroOnlineCobrancaApi
    {
        /// <summary>
        /// Combines the bank code from BancoCodigo with the API version.
        /// </summary>
        public string CodigoApi => "077_PIX_V3.0";
        public string DescricaoApi => "Banco Inter Boleto Online Com PIX V3.0 - JSON ";
        public string BancoCodigo => "077";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// The production and sandbox endpoints sit on different hosts, so a token URL and an
        /// emission URL must come from the same environment.
        /// </summary>
        public string UriToken => "https://cdpj.partners.bancointer.com.br/oauth/v2/token";
        public string UriTokenTeste => "https://cdpj-sandbox.partners.uatinter.co/oauth/v2/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Emissão";
        public string UriRegistro => "https://cdpj.partners.bancointer.com.br/cobranca/v3/cobrancas";
        public string UriRegistroTeste => "https://cdpj-sandbox.partners.uatinter.co/cobranca/v3/cobrancas";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        /// <summary>
        /// Client id and secret are enabled and masked; the communicator sends them as client_id
        /// and client_secret when requesting the token.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente Id";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Cliente Secret";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "API Key";
        public bool ExibirGravarValidadeToken => true;
        /// <summary>
        /// Required because the communicator attaches this certificate to both the token call and
        /// every emission call.
        /// </summary>
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;

        public bool HabilitaParametros => false; // Se true, recebe da fonte de dados os valores para os campos ParametroApi

        public List<IParametroApi> ParametrosApi { get; }

        public List<string> BandeirasCartao => new List<string>();

        /// <summary>
        /// No accreditation flow: the type is Nenhum, the URL is empty and the flag is off.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
    }
}
