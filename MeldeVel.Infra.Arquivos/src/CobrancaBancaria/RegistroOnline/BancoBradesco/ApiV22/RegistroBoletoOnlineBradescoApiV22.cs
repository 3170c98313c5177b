/*
 * Describes one Bradesco boleto registration layout as fixed settings: bank code, country, the
 * production and homologation registration URLs, and which credential, certificate and URL fields
 * are enabled or shown, and under which labels. Almost every member is an expression-bodied
 * constant, so reading a property never changes state. ParametrosApi is the one list the
 * constructor creates. Only the certificate and the first authentication key are enabled as
 * credentials, and the token URLs stay empty and hidden.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV22
{
    public class RegistroBoletoOnlineBradescoApiV22 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineBradescoApiV22()
        {
            // ParametrosApi has no setter, so this list is the only instance for the object's
            // lifetime; HabilitaParametros is false and nothing here adds to it.
            ParametrosApi = new List<IParametroApi>();
        }
        public string CodigoApi => "237_V2.2";
        public string DescricaoApi => "Bradesco Boleto Online V2.2 - JSON";
        public string BancoCodigo => "237";
        public string Pais => "BR";
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// Token URLs are empty because this layout has no token step: ExibirUriToken is false and
        /// the paired communicator's ObterToken throws instead of requesting one.
        /// </summary>
        public string UriToken => "";
        public string UriTokenTeste => "";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Emissão";
        public string UriRegistro => "https://cobranca.bradesconetempresa.b.br/ibpjregistrotitulows/registrotitulo";
        public string UriRegistroTeste => "https://cobranca.bradesconetempresa.b.br/ibpjregistrotitulows/registrotitulohomologacao";
        public bool ExibirToken => false;
        public string LabelToken => "Token";
        public bool HabilitaChaveAutenticacao1 => true;
        /// <summary>
        /// Only the first authentication key is enabled, and it is masked like a password.
        /// </summary>
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Nº Contrato";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "Cliente Secret";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "ChaveAutenticacao3";
        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros => false;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Expression-bodied, so each read builds a new empty list; anything added to a returned
        /// list is gone on the next read.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
