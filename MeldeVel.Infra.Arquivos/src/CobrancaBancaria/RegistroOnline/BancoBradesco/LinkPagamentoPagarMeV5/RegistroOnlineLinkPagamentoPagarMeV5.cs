/*
 * Describes the payment-link API integration to the settings screen. The Exibir and Habilita flags
 * choose which inputs are shown, the Label properties name them, and the Uri properties supply
 * default addresses. The only per-instance state is the parameter list, whose values the user can
 * edit.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.LinkPagamentoPagarMeV5
{
    /// <summary>
    /// Settings screen and defaults of the payment-link API v5 of the bank's gateway: the secret
    /// key, the base URL, and the parameters the link body reads (item name and quantity,
    /// accepted payment methods, card operation type, card payment-method id).
    /// </summary>
    public class RegistroOnlineLinkPagamentoPagarMeV5 : IRegistroOnlineCobrancaApi
    {
        /// <summary>
        /// Each instance builds its own list of five named entries, so values edited on one
        /// instance do not reach another. Item name and card payment-method id start empty;
        /// quantity starts at 1.
        /// </summary>
        public RegistroOnlineLinkPagamentoPagarMeV5()
        {
            ParametrosApi = new List<IParametroApi>
            {
                new ParametroApi { Nome = "NOME DO ITEM", Valor = "" },
                new ParametroApi { Nome = "QUANTIDADE DO ITEM", Valor = "1" },
                new ParametroApi { Nome = "MEIOS DE PAGAMENTO", Valor = "credit_card,boleto,pix" },
                new ParametroApi { Nome = "TIPO DE OPERACAO CARTAO", Valor = "auth_and_capture" },
                new ParametroApi { Nome = "ID DO METODO DE PAGAMENTO CARTAO", Valor = "" }
            };
        }

        public string CodigoApi => "237_LINK_PagarMe_V5.0";
        public string DescricaoApi => "Bradesco PagarMe Link de Pagamento V5.0 - JSON";
        public string BancoCodigo => "237";
        public string Pais => "BR";
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "";
        public string UriTokenTeste => "";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL Base";
        /// <summary>
        /// Production and test URLs are the same, so choosing test mode does not change the address
        /// called.
        /// </summary>
        public string UriRegistro => "https://api.pagar.me/core/v5";
        public string UriRegistroTeste => "https://api.pagar.me/core/v5";
        public bool ExibirToken => false;
        public string LabelToken => "Token";
        /// <summary>
        /// Only the first key is used, and it is masked as a password; the token URL and token
        /// fields stay hidden.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Chave Secreta";
        public bool HabilitaChaveAutenticacao2 => false;
        public bool ChaveAutenticacao2EhSenha => false;
        public string LabelChaveAutenticacao2 => "";
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";
        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public bool HabilitaAtualizarCodigoDeBarras => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaParametros => true;
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Builds a new empty list on every read, so anything added to the returned list is lost.
        /// </summary>
        public List<string> BandeirasCartao => new List<string>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
