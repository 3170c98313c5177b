/*
 * Describes the Santander online bank statement API as fixed metadata. It holds the production and
 * sandbox URLs for the token and statement endpoints, which credential fields a settings screen
 * shows and how they are labelled, JSON as the wire format, and the three reconciliation
 * categories. Only the two parameter and account lists can change. The constructor starts both
 * lists empty.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoSantander.ExtratoV10
{
    public class ExtratoBancarioOnlineBancoSantanderApiV1 : IExtratoBancarioOnlineApi
    {
        public ExtratoBancarioOnlineBancoSantanderApiV1()
        {
            // The lists start empty rather than null, so callers can add to them right away.
            ParametrosApi = new List<IParametroApi>();

            ContasApi = new List<ContasApi>();
        }

        public string CodigoApi => "033_EXTR_V1.0";

        public string DescricaoApi => "Banco Santander Extrato Online V1.0";

        public string BancoCodigo => "033";

        public string Pais => "BR";

        public bool ExibirUriToken => true;

        public string LabelUriToken => "URL do Token";

        public string UriToken => "https://trust-open.api.santander.com.br/auth/oauth/v2/token";

        /// <summary>
        /// The test variants differ from the production ones only in host, so both URL pairs must
        /// be kept aligned.
        /// </summary>
        public string UriTokenTeste => "https://trust-sandbox.api.santander.com.br/auth/oauth/v2/token";

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL de Extrato Bancario";

        public string UriRegistro => "https://trust-open.api.santander.com.br/bank_account_information/v1";

        public string UriRegistroTeste => "https://trust-sandbox.api.santander.com.br/bank_account_information/v1";

        public bool ExibirToken => true;

        public string LabelToken => "Token";

        public bool ExibirGravarValidadeToken => false;

        /// <summary>
        /// Key 1 is the client id. The communicator sends it both as the OAuth client_id and as the
        /// X-Application-Key header.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;

        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Client Id";

        /// <summary>
        /// Key 2 is the client secret, posted as client_secret when a token is requested.
        /// </summary>
        public bool HabilitaChaveAutenticacao2 => true;

        public bool ChaveAutenticacao2EhSenha => true;

        public string LabelChaveAutenticacao2 => "Client Secret";

        /// <summary>
        /// Key 3 is disabled even though it has a label, so the communicator never reads it.
        /// </summary>
        public bool HabilitaChaveAutenticacao3 => false;

        public bool ChaveAutenticacao3EhSenha => false;

        public string LabelChaveAutenticacao3 => "AppKey";

        public bool HabilitaCertificado => true;

        public string LabelCertificado => "Certificado Digital";

        public Tipos.TiposDeComunicacao.TipoDeComunicacaoEnum TipoDeComunicacao => Tipos.TiposDeComunicacao.TipoDeComunicacaoEnum.Json;

        public List<IParametroApi> ParametrosApi { get; set; }

        public List<ContasApi> ContasApi { get; set; }

        /// <summary>
        /// This is a plain string, not an interpolated one, so the braces stay literal for whatever
        /// code fills in the placeholders.
        /// </summary>
        public string TemplateNomeArquivo => "ExtratoBancario-{BancoCodigo}-{Layout}-{DataOperacao}-{Agencia}-{Conta}.json";

        public List<CategoriaConciliacao> ObterCategorias()
        {
            // A new list is built on each call. Each category takes the enum's integer value for
            // Situacao and that same value's string form for Codigo, so the two always match.
            return new List<CategoriaConciliacao>()
            {
                new CategoriaConciliacao(){Codigo = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>().ToString(), Descricao = "Não Informado", Situacao = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>()},
                new CategoriaConciliacao(){Codigo = ExtratoTipoDebitoCreditoEnum.Credito.To<int>().ToString(), Descricao = "Crédito", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao(){Codigo = ExtratoTipoDebitoCreditoEnum.Debito.To<int>().ToString(), Descricao = "Debito", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()}
            };
        }

        /// <summary>
        /// Credentialing is switched off across all three members: the type is Nenhum, the URL is
        /// empty and the flag is false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
    }
}
