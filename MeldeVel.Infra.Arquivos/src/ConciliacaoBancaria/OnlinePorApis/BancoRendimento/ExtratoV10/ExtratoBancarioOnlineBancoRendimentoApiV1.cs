/*
 * Holds the fixed settings that describe the Rendimento statement layout, which a form or
 * processor reads to choose which fields to show and which endpoints to call. Only the two lists
 * can be set, and every other member returns a constant.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoRendimento.ExtratoV10
{
    /// <summary>
    /// Describes the Rendimento SOAP layout. The three authentication keys act as key, agency and
    /// account, no token or certificate is used, and the file name has no account part.
    /// </summary>
    public class ExtratoBancarioOnlineBancoRendimentoApiV1 : IExtratoBancarioOnlineApi
    {
        public ExtratoBancarioOnlineBancoRendimentoApiV1() : base()
        {
             // Both lists start empty rather than null, so enumerating or appending to them works
             // before any configuration fills them.
             this.ParametrosApi = new List<IParametroApi>();
             this.ContasApi = new List<ContasApi>();
        }

        public string CodigoApi => "633_EXTR_V1.0";
        public string DescricaoApi => "Banco Rendimento Extrato Online V1.0";
        public string BancoCodigo => "633";
        public string Pais => "BR";

        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        /// <summary>
        /// The token URI is hidden and unused, since the communicator does not implement token
        /// retrieval.
        /// </summary>
        public string UriToken => " ";
        public string UriTokenTeste => "";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Extrato Bancario";
        /// <summary>
        /// The production and sandbox values are WSDL addresses of the same service.
        /// </summary>
        public string UriRegistro => "https://www.rendimentonline.com.br/Servicos/Extrato.svc?wsdl";
        public string UriRegistroTeste => "https://sandbox.rendimento.com.br/rol/Servicos/Extrato.svc?wsdl";

        public bool ExibirToken => false;
        public string LabelToken => "Token";

        /// <summary>
        /// All three keys are enabled and masked as secrets, including the agency and account.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Chave de Autenticação";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Agencia";

        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => true;
        public string LabelChaveAutenticacao3 => "Conta Bancária";

        public bool ExibirGravarValidadeToken => false;

        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";

        /// <summary>
        /// XML matches the SOAP service at the WSDL addresses above.
        /// </summary>
        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Xml;
        /// <summary>
        /// The template has no {Agencia} or {Conta} placeholder, so replacing those leaves it
        /// unchanged. With layout 633_EXTR_V1.0 and date 20240105 it becomes
        /// "ExtratoBancario-633-633_EXTR_V1.0-20240105.xml".
        /// </summary>
        public string TemplateNomeArquivo => "ExtratoBancario-{BancoCodigo}-{Layout}-{DataOperacao}.xml";

        /// <summary>
        /// Category codes 0, 1 and 2 map to not informed, credit and debit.
        /// </summary>
        public List<CategoriaConciliacao> ObterCategorias()
        {
            // A new list is built on each call, so a caller that changes it does not affect later
            // calls. Codigo is text, while Situacao holds the enum's integer value.
            return new List<CategoriaConciliacao>()
            {
                new CategoriaConciliacao() { Codigo = "0", Descricao = "Não Informado", Situacao=ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>()},
                new CategoriaConciliacao() { Codigo = "1", Descricao = "Crédito", Situacao=ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao() { Codigo = "2", Descricao = "Debito", Situacao=ExtratoTipoDebitoCreditoEnum.Debito.To<int>()}
            };
        }

        public List<IParametroApi> ParametrosApi { get; set; }
        public List<ContasApi> ContasApi { get; set; }
        /// <summary>
        /// Nenhum goes with the empty credentialing URL and the disabled credentialing flag below.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum; 
        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false; 
    }
}
