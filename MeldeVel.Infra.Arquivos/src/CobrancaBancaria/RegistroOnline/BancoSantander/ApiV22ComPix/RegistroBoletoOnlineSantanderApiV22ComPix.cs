/*
 * Every member except ParametrosApi is a fixed expression, so all instances report the same code,
 * labels, addresses and flags. ParametrosApi is the only stored value, a list built in the
 * constructor.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix
{
    /// <summary>
    /// Settings of the API for the configuration screen: codes, addresses and labels; it sends no
    /// request itself.
    /// </summary>
    public class RegistroBoletoOnlineSantanderApiV22ComPix : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineSantanderApiV22ComPix()
        {
            // Built once per instance, so the getter-only property always returns this same list.
            // It stays empty, and HabilitaParametros is false, so no parameters are shown.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "033_V2.2_PIX";
        public string DescricaoApi => "Santander Boleto Online V2.2 com PIX - XML";
        public string BancoCodigo => "033";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://ymbdlb.santander.com.br/dl-ticket-services/TicketEndpointService";
        /// <summary>
        /// The test and production token addresses are identical, so choosing the test environment
        /// doesn't change where the ticket is requested.
        /// </summary>
        public string UriTokenTeste => "https://ymbdlb.santander.com.br/dl-ticket-services/TicketEndpointService";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://ymbcash.santander.com.br/ymbsrv/CobrancaV3EndpointService";
        /// <summary>
        /// The registration address is likewise the same in both environments.
        /// </summary>
        public string UriRegistroTeste => "https://ymbcash.santander.com.br/ymbsrv/CobrancaV3EndpointService";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => false;
        /// <summary>
        /// The comunicador sends ChaveAutenticacao1 as the station (estacao) in every operation it
        /// posts.
        /// </summary>
        public string LabelChaveAutenticacao1 => "Estação";

        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";

        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";

        public bool ExibirGravarValidadeToken => true;
        /// <summary>
        /// Enabled; the comunicador attaches Certificado to each request as a client certificate
        /// when it is set.
        /// </summary>
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public bool HabilitaParametros => false;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Returns a new empty list on every read, so items added to it are lost.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
