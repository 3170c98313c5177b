/*
 * Describes the FitBank statement API to the reconciliation code. It holds fixed codes, and labels
 * and flags that decide which connection fields apply. It also holds the production and sandbox
 * endpoints, the file name template and three debit/credit categories. Apart from a constructor
 * that seeds two partner parameters, it has no logic. The statement processor in this folder
 * creates one and reads BancoCodigo, CodigoApi and TemplateNomeArquivo from it. The communicator
 * sends keys 1 and 2 as Basic credentials.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoFitBank.ExtratoV10
{
    public class ExtratoBancarioOnlineBancoFitBankApiV1 : IExtratoBancarioOnlineApi
    {
        public ExtratoBancarioOnlineBancoFitBankApiV1()
        {
            // Seeds the two request parameters with empty values to be filled in later. The
            // processor looks these up by name after removing spaces and upper-casing. The names
            // must therefore stay PartnerId and BusinessUnitId, in any casing, for their values to
            // reach the request body.
            ParametrosApi = new List<IParametroApi>
            {
                new ParametroApi {
                    Nome = "PartnerId",
                    Valor = string.Empty,
                },
                new ParametroApi {
                    Nome = "BusinessUnitId",
                    Valor = string.Empty,
                }
            };

            ContasApi = new List<ContasApi>();
        }

        /// <summary>
        /// Fills the {Layout} part of the saved file name.
        /// </summary>
        public string CodigoApi => "450_EXTR_V1.0";

        public string DescricaoApi => "Banco FitBank Extrato Online V1.0";

        /// <summary>
        /// Fills {BancoCodigo} in the file name and appears in the processor's error for an
        /// unsupported process.
        /// </summary>
        public string BancoCodigo => "450";

        public string Pais => "BR";

        public bool ExibirUriToken => false;

        public string LabelUriToken => string.Empty;

        public string UriToken => string.Empty;

        public string UriTokenTeste => string.Empty;

        public bool ExibirUriRegistro => true;

        public string LabelUriRegistro => "URL de Extrato Bancário";

        /// <summary>
        /// The request body also names GetAccountEntryPaged as its Method, so the whole call is a
        /// POST to this address with no extra path.
        /// </summary>
        public string UriRegistro => "https://apiv2.fitbank.com.br/main/execute/GetAccountEntryPaged";

        public string UriRegistroTeste => "https://sandboxapi.fitbank.com.br/main/execute/GetAccountEntryPaged";

        public bool ExibirToken => false;

        public string LabelToken => string.Empty;

        /// <summary>
        /// Keys 1 and 2 are the user and password. The communicator joins them as user:password and
        /// sends them Base64-encoded in a Basic Authorization header. Both are flagged as secrets.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;

        public bool ChaveAutenticacao1EhSenha => true;

        public string LabelChaveAutenticacao1 => "Usuário";

        public bool HabilitaChaveAutenticacao2 => true;

        public bool ChaveAutenticacao2EhSenha => true;

        public string LabelChaveAutenticacao2 => "Senha";

        public bool HabilitaChaveAutenticacao3 => false;

        public bool ChaveAutenticacao3EhSenha => false;

        public string LabelChaveAutenticacao3 => string.Empty;

        public bool ExibirGravarValidadeToken => false;

        public bool HabilitaCertificado => false;

        public string LabelCertificado => string.Empty;

        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;

        /// <summary>
        /// Each placeholder is replaced in turn by the processor once a query succeeds. Agencia and
        /// Conta come from the first configured account.
        /// </summary>
        public string TemplateNomeArquivo => "ExtratoBancario-{BancoCodigo}-{Layout}-{DataOperacao}-{Agencia}-{Conta}.json";

        /// <summary>
        /// Every entry takes the same enum number twice, as text in Codigo and as an int in
        /// Situacao, so the two fields always agree.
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

        public List<IParametroApi> ParametrosApi { get; set; }

        public List<ContasApi> ContasApi { get; set; }

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => string.Empty;

        public bool HabilitaCredenciamento => false;
    }
}
