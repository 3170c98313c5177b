/*
 * Supplies, as constant read-only properties, the fixed settings a setup screen needs to configure
 * the bank's SisPag payments API: its code and country, its production and test endpoints, which
 * credential, token and certificate fields to show, and how to label them. Every member except
 * ParametrosApi is expression-bodied, so nothing is stored and each read returns the same literal.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10
{
    /// <summary>
    /// Describes the payments API (SisPag) for setup: endpoints, which credential fields to show
    /// and their labels.
    /// </summary>
    public class PagamentoOnlineItauApiV1 : IPagamentoOnlineApi
    {
        public string CodigoApi => "341_SISPAG_V1.0";
        public string DescricaoApi => "Itaú SisPag Pagamentos V1.0";
        public string BancoCodigo => "341";
        public string Pais => "BR";
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://sts.itau.com.br/api/oauth/token";
        /// <summary>
        /// The test token URL is the same as the production one; only the payment URL below has a
        /// separate sandbox path.
        /// </summary>
        public string UriTokenTeste => "https://sts.itau.com.br/api/oauth/token";
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Pagamento";
        public string UriRegistro => "https://api.itau.com.br/sispag/v1/";
        public string UriRegistroTeste => "https://api.itau.com.br/sandbox/sispag/v1/";
        public bool ExibirToken => true;
        public string LabelToken => "Token";
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Chave Secreta";
        /// <summary>
        /// The third key is switched off, which is why its label is empty.
        /// </summary>
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "";
        public bool ExibirGravarValidadeToken => true;
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        /// <summary>
        /// This is the only settable member. It starts as a new empty list for each instance, so it
        /// is not null unless a caller assigns null.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; set; } = new List<IParametroApi>();
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
