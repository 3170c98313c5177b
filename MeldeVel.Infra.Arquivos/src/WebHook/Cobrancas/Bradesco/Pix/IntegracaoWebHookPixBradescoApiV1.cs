/*
 * Describes the Pix charge webhook integration to the configuration code. It gives its
 * identifiers, the labels and visibility of each settings field, and default production and test
 * addresses. The registration address is the only field shown. The token address, token, keys,
 * token validity, certificate and accreditation are all disabled. ParametrosApi is the only member
 * whose contents can change after construction.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Bradesco.Pix
{
    public class IntegracaoWebHookPixBradescoApiV1 : IIntegracaoWebHookApi
    {

        /// <summary>
        /// The read-only ParametrosApi list is created here once and starts empty, so parameters
        /// are added to it rather than replacing it.
        /// </summary>
        public IntegracaoWebHookPixBradescoApiV1()
        {
            this.ParametrosApi = new List<IParametroApi>();
        }

        /// <summary>
        /// Formed from the BancoCodigo value plus the product and version suffix.
        /// </summary>
        public string CodigoApi => "237_PIX_V1.0";
        public string DescricaoApi => "WebHook PIX Banco Bradesco";
        public string BancoCodigo => "237";
        public string Pais => "BR";
        /// <summary>
        /// The token address stays hidden, so its label and the two defaults below are not shown
        /// for editing.
        /// </summary>
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://webhook.relay-provider.example/api";
        public string UriTokenTeste => "https://webhook-stg.relay-provider.example/api";
        /// <summary>
        /// The only visible address field, whose defaults are UriRegistro for production and
        /// UriRegistroTeste for test.
        /// </summary>
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL WebHook Cobrança Bradesco";
        public string UriRegistro => "https://webhook.relay-provider.example/api";
        public string UriRegistroTeste => "https://webhook-stg.relay-provider.example/api";
        public bool ExibirToken => false;
        public string LabelToken => "Token";
        /// <summary>
        /// With every key disabled, the secret flags and blank labels for all three are never used
        /// on screen.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => false;
        public bool ChaveAutenticacao1EhSenha => false;
        public string LabelChaveAutenticacao1 => "";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";
        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "";
        /// <summary>
        /// Reports plain Pix, which sets this apart from the automatic Pix integration that reports
        /// PixAutomatico.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Pix;
        public List<IParametroApi> ParametrosApi { get; }
        public TipoWebHookEnum TipoWebHookEnum => TipoWebHookEnum.Cobranca;
        /// <summary>
        /// Accreditation is off, which is consistent with the blank URL and the disabled flag that
        /// follow.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
