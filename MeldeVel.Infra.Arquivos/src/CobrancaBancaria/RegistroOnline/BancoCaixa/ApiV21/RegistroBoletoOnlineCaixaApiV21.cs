/*
 * Describes the SOAP slip service integration to the settings screen. Only the service URL and
 * digital certificate inputs are enabled, no authentication key or parameter is asked for, and
 * barcode refresh is turned on.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoCaixa.ApiV21
{
    /// <summary>
    /// Settings screen and defaults of the bank's SOAP slip service v2.1: the service URL and a
    /// client certificate; the envelope is authenticated by its own hash, so no key is asked.
    /// </summary>
    public class RegistroBoletoOnlineCaixaApiV21 : IRegistroOnlineCobrancaApi
    {
        /// <summary>
        /// Starts with an empty parameter list to match HabilitaParametros being false, so callers
        /// can still enumerate it without a null check.
        /// </summary>
        public RegistroBoletoOnlineCaixaApiV21()
        {
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "104_V2.1";
        public string DescricaoApi => "Caixa Boleto Online V2.1 - XML";
        public string BancoCodigo => "104";
        public string Pais => "BR";
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "";
        public string UriTokenTeste => "";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Emissão";
        public string UriRegistro => "https://barramento.caixa.gov.br/sibar/ManutencaoCobrancaBancaria/Boleto/Externo";
        /// <summary>
        /// Test points to the same address as production, so switching environment does not change
        /// the endpoint.
        /// </summary>
        public string UriRegistroTeste => "https://barramento.caixa.gov.br/sibar/ManutencaoCobrancaBancaria/Boleto/Externo";
        public bool ExibirToken => false;
        public string LabelToken => "Token";
        /// <summary>
        /// All three authentication keys are disabled, and their labels just repeat the property
        /// names.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => false;
        public bool ChaveAutenticacao1EhSenha => false;
        public string LabelChaveAutenticacao1 => "ChaveAutenticacao1";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "ChaveAutenticacao2";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "ChaveAutenticacao3";
        public bool ExibirGravarValidadeToken => false;
        /// <summary>
        /// A client certificate is required, and it is the only credential input enabled here.
        /// </summary>
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros => false;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Returns a new empty list on each read, so additions to it are not kept.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
