/*
 * Fixed values describe this slip API to the configuration screen, and the test addresses differ
 * from production. Only ParametrosApi is stored, as a list built per instance.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10
{
    /// <summary>
    /// Settings of the API for the configuration screen: codes, addresses and labels; it sends no
    /// request itself.
    /// </summary>
    public class RegistroBoletoOnlineBeldeLorApiV1 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineBeldeLorApiV1()
        {
            // Stays empty and is never shown, since HabilitaParametros is false.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "001_V1.0";
        public string DescricaoApi => "BB Boleto Online V1.0 - JSON";
        public string BancoCodigo => "001";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// The token address and the registration address each have a separate test counterpart.
        /// </summary>
        public string UriToken => "https://oauth.bb.com.br/oauth/token";
        public string UriTokenTeste => "https://oauth.hm.bb.com.br/oauth/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Registro";
        public string UriRegistro => "https://api.bb.com.br/cobrancas/v1/boletos";
        public string UriRegistroTeste => "https://api.hm.bb.com.br/cobrancas/v1/boletos";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        /// <summary>
        /// Three keys are asked for. The first two are flagged as secrets, while the third, labeled
        /// as the application key, is shown as plain text.
        /// </summary>
        public string LabelChaveAutenticacao1 => "Client Id";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";

        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Developer Application Key";

        public bool ExibirGravarValidadeToken => true;
        /// <summary>
        /// The certificate is off, so the screen asks for none.
        /// </summary>
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;

        public bool HabilitaParametros => false;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Returns a fresh empty list on each read, so additions to it are lost.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        /// <summary>
        /// There is no credentialing: the type is Nenhum, the address is empty and the flag below
        /// is false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
