/*
 * Describes the FitBank payment API, bank 450, country BR. It gives the code that links it to its
 * handler, the production and sandbox endpoints, and the labels and switches that set which
 * credential fields are shown or masked. It also sets the default extra parameters. Authentication
 * uses the two enabled keys and no certificate, with no credentialing step.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10
{

    public class PagamentoOnlineFitBankApiV1 : IPagamentoOnlineApi
    {
        public PagamentoOnlineFitBankApiV1()
        {
            // Each new instance starts with these defaults. The three IDs start at "0", bank-data
            // sending starts at "N", and the webhook ID gets no Valor, so it keeps the default of
            // ParametroApi.
            ParametrosApi = new List<IParametroApi>()
            {
                new ParametroApi()
                {
                    Nome = "BusinessUnitId",
                    Valor = "0"
                },
                new ParametroApi()
                {
                    Nome = "PartnerId",
                    Valor = "0"
                },
                new ParametroApi()
                {
                    Nome = "Enviar dados bancarios",
                    Valor = "N"
                },
                new ParametroApi()
                {
                    Nome = "MktPlaceId",
                    Valor = "0"
                },
                new ParametroApi()
                {
                    Nome = "ID DO WEBHOOK",
                }
            };
        }
        /// <summary>
        /// Key that FabricaDePagamentoOnline and PagamentoOnline.CodigoApi use to find the FitBank
        /// handler, so changing it breaks existing lookups.
        /// </summary>
        public string CodigoApi => "450_FitBankAPI_V1.0";
        public string DescricaoApi => "FitBank Pagamento Online";
        
        public string BancoCodigo => "450";

        public string Pais => "BR";

        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";
        
        public string UriToken => "";

        public string UriTokenTeste => "";

        public bool ExibirUriRegistro => false;

        public string LabelUriRegistro => "URL de Pagamento";

        /// <summary>
        /// Production endpoint; UriRegistroTeste below is the sandbox equivalent.
        /// </summary>
        public string UriRegistro => "https://apiv2.fitbank.com.br/main/execute/";

        public string UriRegistroTeste => "https://sandboxapi.fitbank.com.br/main/execute/";

        public bool ExibirToken => true;

        public string LabelToken => "Token";

        /// <summary>
        /// Keys 1 and 2 are both enabled and masked. PagamentoOnlineFitBankComunicadorV1 joins them
        /// as "key1:key2" to build its Basic authorization header.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;

        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Cliente ID";

        public bool HabilitaChaveAutenticacao2 => true;

        public bool ChaveAutenticacao2EhSenha => true;

        public string LabelChaveAutenticacao2 => "Chave Secreta";

        public bool HabilitaChaveAutenticacao3 => false;

        public bool ChaveAutenticacao3EhSenha => false;

        public string LabelChaveAutenticacao3 => "";

        public bool ExibirGravarValidadeToken => true;

        public bool HabilitaCertificado => false;

        public string LabelCertificado => "Certificado Digital";

        public List<IParametroApi> ParametrosApi { get; set; }

        /// <summary>
        /// No credentialing: the type is Nenhum, the URL is empty and the feature is off.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;

    }

}
