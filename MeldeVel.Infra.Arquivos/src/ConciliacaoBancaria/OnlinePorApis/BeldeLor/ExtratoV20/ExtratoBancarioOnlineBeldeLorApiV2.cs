/*
 * Tells the reconciliation code how the BeldeLor statement API is set up. It gives token and
 * statement addresses for production and test, and JSON transfer. The file name template and
 * debit/credit categories match those of the FitBank descriptor. Every member is a fixed value
 * except the parameter and account lists. The Exibir, Habilita and Label members say which
 * connection fields apply and how each is labelled. Unlike the FitBank descriptor, it shows the
 * token field and the token address and seeds no parameters.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV20
{
    /// <summary>
    /// Describes the BeldeLor statement API, which uses an OAuth token, three keys and a
    /// client certificate.
    /// </summary>
    public class ExtratoBancarioOnlineBeldeLorApiV2 : IExtratoBancarioOnlineApi
    {
        /// <summary>
        /// Code 001 appears both as BancoCodigo and as the prefix of CodigoApi, following the same
        /// pattern as the FitBank descriptor's code.
        /// </summary>
        public string CodigoApi => "001_EXTR_V2.0";

        public string DescricaoApi => "BeldeLor Extrato Online V2.0";

        public string BancoCodigo => "001";

        public string Pais => "BR";

        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";

        /// <summary>
        /// Production and test token endpoints, paired the same way as UriRegistro and
        /// UriRegistroTeste.
        /// </summary>
        public string UriToken => "https://oauth.bb.com.br/oauth/token";

        public string UriTokenTeste => "https://oauth.hm.bb.com.br/oauth/token";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL de Extrato Bancário";

        /// <summary>
        /// The statement base addresses end at the version segment and carry no resource path.
        /// </summary>
        public string UriRegistro => "https://extratos.mtls.api.bb.com.br/v2";

        public string UriRegistroTeste => "https://extratos.mtls.api.hm.bb.com.br/v2";

        public bool ExibirToken => true;

        public string LabelToken => "Token";

        /// <summary>
        /// All three keys are enabled and masked as secrets: client id, client secret and
        /// application key.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;

        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Client Id";

        public bool HabilitaChaveAutenticacao2 => true;

        public bool ChaveAutenticacao2EhSenha => true;

        public string LabelChaveAutenticacao2 => "Client Secret";

        public bool HabilitaChaveAutenticacao3 => true;

        public bool ChaveAutenticacao3EhSenha => true;

        public string LabelChaveAutenticacao3 => "AppKey";

        public bool ExibirGravarValidadeToken => false;

        public bool HabilitaCertificado => true;

        public string LabelCertificado => "Certificado Digital";
        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;

        /// <summary>
        /// Same placeholders as the FitBank template, so the same replacement steps apply.
        /// </summary>
        public string TemplateNomeArquivo => "ExtratoBancario-{BancoCodigo}-{Layout}-{DataOperacao}-{Agencia}-{Conta}.json";

        /// <summary>
        /// Identical to the FitBank list; Codigo and Situacao hold the same enum number, as text
        /// and as an int.
        /// </summary>
        public List<CategoriaConciliacao> ObterCategorias()
        {
            return new List<CategoriaConciliacao>
            {
                new CategoriaConciliacao
                {
                    Codigo = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>().ToString(),
                    Descricao = "Não Informado",
                    Situacao = (int)ExtratoTipoDebitoCreditoEnum.NaoInformado
                },
                new CategoriaConciliacao
                {
                    Codigo = ExtratoTipoDebitoCreditoEnum.Credito.To<int>().ToString(),
                    Descricao = "Crédito",
                    Situacao = (int)ExtratoTipoDebitoCreditoEnum.Credito
                },
                new CategoriaConciliacao
                {
                    Codigo =ExtratoTipoDebitoCreditoEnum.Debito.To<int>().ToString(),
                    Descricao = "Debito",
                    Situacao = (int)ExtratoTipoDebitoCreditoEnum.Debito
                },
            };
        }

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => string.Empty;

        public bool HabilitaCredenciamento => false;

        /// <summary>
        /// Both lists start empty rather than null, unlike the FitBank descriptor, which seeds two
        /// parameters.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; set; } = new List<IParametroApi>();

        public List<ContasApi> ContasApi { get; set; } = new List<ContasApi>();
    }
}
