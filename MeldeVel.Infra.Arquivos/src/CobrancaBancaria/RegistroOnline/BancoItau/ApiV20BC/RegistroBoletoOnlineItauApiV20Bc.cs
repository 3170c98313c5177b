/*
 * Describes the Itaú boleto-with-Pix integration to the configuration layer: fixed bank code, the
 * token and registration endpoints, and which credential fields, labels and certificate option the
 * setup screen shows. Every member except the parameter list is a constant expression, so the same
 * values come back on each read. The labels match how the communicator uses the keys: key 1 is the
 * client ID and key 3 the secret.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC
{
    public class RegistroBoletoOnlineItauApiV20Bc : IRegistroOnlineCobrancaApi, IProcessoOnlineApi
    {

        /// <summary>
        /// Starts with an empty parameter list; the getter-only property keeps the same list
        /// instance, so callers add to it rather than replace it.
        /// </summary>
        public RegistroBoletoOnlineItauApiV20Bc()
        {
            this.ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "341_V2.0_BC";
        public string DescricaoApi => "Itau Boleto Online V2.0 Com BoleCode - JSON";
        public string BancoCodigo => "341";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://sts.itau.com.br/api/oauth/token";

        /// <summary>
        /// Test and production token endpoints are the same value, so choosing the environment does
        /// not change the token URL.
        /// </summary>
        public string UriTokenTeste => "https://sts.itau.com.br/api/oauth/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://secure.gateway.api.itau/pix_recebimentos_conciliacoes/v2";

        /// <summary>
        /// The registration endpoint is also the same for test and production.
        /// </summary>
        public string UriRegistroTeste => "https://secure.gateway.api.itau/pix_recebimentos_conciliacoes/v2";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";

        /// <summary>
        /// Key 2 is turned off with an empty label; the communicator never reads it for this bank.
        /// </summary>
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";

        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => true;
        public string LabelChaveAutenticacao3 => "Chave Secreta";

        public bool ExibirGravarValidadeToken => true;
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Builds a new empty list on each read, so anything added to it is lost.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
