/*
 * Describes one bank registration API as fixed metadata: its code, description, bank number,
 * country, token and registration addresses, which credential, certificate, parameter and
 * accreditation fields are enabled, and how they are labelled. Apart from ParametrosApi, every
 * member returns a constant, so instances differ only in that list.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV10
{
    public class RegistroBoletoOnlineItauApiV1 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineItauApiV1()
        {
            // Created once per instance and left empty; with HabilitaParametros false, nothing in
            // this class fills it.
            ParametrosApi = new List<IParametroApi>();
        }
        public string CodigoApi => "341_V1.0";
        public string DescricaoApi => "Itau Boleto Online V1.0 - JSON";
        public string BancoCodigo => "341";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://oauth.itau.com.br/identity/connect/token";
        /// <summary>
        /// The test and production token addresses are identical, as are the two registration
        /// addresses below, so the environment choice does not change the endpoint.
        /// </summary>
        public string UriTokenTeste => "https://oauth.itau.com.br/identity/connect/token";
        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://gerador-boletos.itau.com.br/router-gateway-app/public/codigo_barras/registro";
        public string UriRegistroTeste => "https://gerador-boletos.itau.com.br/router-gateway-app/public/codigo_barras/registro";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        /// <summary>
        /// All three keys are masked. In the communicator, keys 1 and 3 form the token request
        /// credentials, and key 2 is sent as a header on every registration request.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Chave Itau";

        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => true;
        public string LabelChaveAutenticacao3 => "Chave Secreta";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";

        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros => false;
        public List<IParametroApi> ParametrosApi { get; }

        /// <summary>
        /// Returns a new empty list on every read, so items added to it are lost.
        /// </summary>
        public List<string> BandeirasCartao => (new List<string>());

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
