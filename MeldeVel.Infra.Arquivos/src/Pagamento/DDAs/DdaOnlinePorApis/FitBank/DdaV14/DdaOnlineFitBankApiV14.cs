using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.FitBank.DdaV14
{
    /// <summary>
    /// Static description of the FitBank DDA integration, on the same endpoint and Basic
    /// credentials as the FitBank payments. The key 3 holds the registered electronic payer and is
    /// filled by the first query; PartnerId and BusinessUnitId come as API parameters.
    /// </summary>
    public class DdaOnlineFitBankApiV14 : IDdaOnlineApi
    {
        public DdaOnlineFitBankApiV14()
        {
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi => "450_DDA_V1.4";
        public string DescricaoApi => "FitBank DDA Online V1.4";
        public string BancoCodigo => "450";
        public string Pais => "BR";

        /// <summary>
        /// No token step: every request carries the Basic credentials of keys 1 and 2.
        /// </summary>
        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "";
        public string UriTokenTeste => "";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de DDA";
        public string UriRegistro => "https://apiv2.fitbank.com.br/main/execute/";
        public string UriRegistroTeste => "https://sandboxapi.fitbank.com.br/main/execute/";

        public bool ExibirToken => false;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Cliente ID";
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Chave Secreta";
        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Pagador Eletrônico";
        public bool ExibirGravarValidadeToken => false;

        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";

        public List<IParametroApi> ParametrosApi { get; set; }
        public TipoDeComunicacaoEnum TipoDeComunicacaoEnum => TipoDeComunicacaoEnum.Json;

        /// <summary>
        /// Placeholders are replaced by ObterNomeDoArquivo of the query.
        /// </summary>
        public string TemplateNomeArquivo => "Dda-{BancoCodigo}-{Layout}-{VencimentoInicio}.json";
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
