/*
 * Describes the Pix charge-with-due-date API to the configuration screen with fixed values, and
 * seeds an enabled parameter list with two entries per instance. Compared with the
 * immediate-charge version, the third key is off and a certificate is asked for.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV23
{
    /// <summary>
    /// Settings of the API for the configuration screen: codes, addresses and labels; it sends no
    /// request itself.
    /// </summary>
    public class RegistroOnlinePixBeldeLorApiV23 : IRegistroOnlineCobrancaApi
    {
        public RegistroOnlinePixBeldeLorApiV23()
        {
            ParametrosApi = new List<IParametroApi>
            {
                new ParametroApi { Nome = RegistroOnlinePixBeldeLorComunicadorV23.ParametroChaveDeAplicacao },
                new ParametroApi { Nome = "Validade_Em_Minutos_QRcode", Valor = "1440" }
            };
        }

        public string CodigoApi => "001_PIX_V2.3";
        public string DescricaoApi => "BB PIX Cobrança com Vencimento V2.3 - JSON";
        public string BancoCodigo => "001";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://oauth.bb.com.br/oauth/token";
        public string UriTokenTeste => "https://oauth.hm.bb.com.br/oauth/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        /// <summary>
        /// The registration address ends in a slash and points at the v2 path, in both
        /// environments.
        /// </summary>
        public string UriRegistro => "https://api.bb.com.br/pix/v2/";
        public string UriRegistroTeste => "https://api.hm.bb.com.br/pix/v2/";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";

        /// <summary>
        /// Only two keys are used, both flagged as secrets; the third field is hidden.
        /// </summary>
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";

        public bool ExibirGravarValidadeToken => true;
        /// <summary>
        /// A client certificate is asked for, unlike the version 1 Pix settings.
        /// </summary>
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Returns a fresh empty list on each read, so additions are lost.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
