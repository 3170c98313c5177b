/*
 * Describes, as fixed values only, a V2.0 PIX boleto registration API for bank code 341. It gives
 * the API's identifiers, its production and test URIs for tokens and registration, the labels and
 * visibility of the authentication fields the settings screen shows, whether a certificate is
 * used, and the PIX modality. It has no behaviour beyond these values, and it declares that the
 * API needs no credentialing.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixV20
{
    public class RegistroOnlinePixItauApiV20 : IRegistroOnlineCobrancaApi
    {
        public RegistroOnlinePixItauApiV20()
        {
            // Created once and exposed only through a getter, so the same list instance lasts for
            // the object's lifetime and callers add parameters to it in place.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "341_PIX_V2.0";
        public string DescricaoApi => "Itau Boleto Online PIX V2.0 com Vencimento - JSON";
        public string BancoCodigo => "341";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://sts.itau.com.br/api/oauth/token";
        public string UriTokenTeste => "https://api.gateway.itau.com.br/sandbox/api/oauth/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://secure.gateway.api.itau/pix_recebimentos/v2";
        public string UriRegistroTeste => "https://api.gateway.itau.com.br/sandbox/pix_recebimentos/v2/";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        /// <summary>
        /// The client ID field is flagged as a password, so it is treated like a secret even though
        /// it is an identifier.
        /// </summary>
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";

        /// <summary>
        /// Key 2 is disabled, so only keys 1 and 3 are collected for this API.
        /// </summary>
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "Chave Itau";

        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => true;
        public string LabelChaveAutenticacao3 => "Chave Secreta";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";

        public bool HabilitaAtualizarCodigoDeBarras => false;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;

        public bool HabilitaParametros => true;

        public List<IParametroApi> ParametrosApi { get; }

        /// <summary>
        /// Returns a new empty list on every read, so anything added to it is lost.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
