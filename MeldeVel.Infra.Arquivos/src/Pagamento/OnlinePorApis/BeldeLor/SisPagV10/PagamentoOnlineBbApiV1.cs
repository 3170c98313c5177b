/*
 * Describes the BB batch payment API for configuration screens: a fixed code, bank 001, production
 * and test URLs for the token and payment calls, and which credential fields and labels to show.
 * Every member is a constant expression except ParametrosApi, which the constructor starts as an
 * empty list.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10
{
    public class PagamentoOnlineBbApiV1 : IPagamentoOnlineApi
    {
        public PagamentoOnlineBbApiV1()
        {
            // Starts as an empty list so callers can add parameters without a null check.
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "001_PGLT_V1.0";
        public string DescricaoApi => "BB Pagamento Online V1.0";
        public string BancoCodigo => "001";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://oauth.bb.com.br/oauth/token";
        public string UriTokenTeste => "https://oauth.hm.bb.com.br/oauth/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Pagamento";
        public string UriRegistro => "https://api-ip.bb.com.br/pagamentos-lote/v1";
        public string UriRegistroTeste => "https://homologa-api-ip.bb.com.br:7144/pagamentos-lote/v1";

        public bool ExibirToken => true;
        public string LabelToken => "Token";
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Chave Secreta";
        /// <summary>
        /// The third key is disabled, so only the client id and secret are asked for, even though a
        /// label is still defined.
        /// </summary>
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Aplicação Id";
        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";

        public List<IParametroApi> ParametrosApi { get; set; }
        /// <summary>
        /// No credenciamento step is used: the type Nenhum, the empty URL and the disabled flag all
        /// agree.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
