/*
 * Describes one online bank statement API as a fixed set of read-only settings: its codes, the
 * production and sandbox addresses of the token and statement endpoints, and which credential
 * fields a screen shows, labels and masks. It also declares that a client certificate is required,
 * that traffic is JSON, and how saved files are named. Only ParametrosApi and ContasApi can be
 * changed, and the constructor starts both as empty lists. ObterCategorias builds the table of
 * reconciliation categories, each marked as debit or credit. Credentialing is switched off by the
 * last three properties.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco.ExtratoV10
{
    public class ExtratoBancarioOnlineBancoBradescoApiV1  : IExtratoBancarioOnlineApi
    {
        /// <summary>
        /// Starting both lists empty lets callers add parameters and accounts straight away without
        /// a null check, unless a setter later assigns null.
        /// </summary>
        public ExtratoBancarioOnlineBancoBradescoApiV1()
        {
            this.ParametrosApi = new List<IParametroApi>();
            this.ContasApi = new List<ContasApi>();
        }
        /// <summary>
        /// The code string combines the value returned by BancoCodigo with a layout tag, so it
        /// stays distinct from other statement APIs of the same bank.
        /// </summary>
        public string CodigoApi => "237_EXTR_V1.0";
        public string DescricaoApi => "Banco Bradesco Extrato Online V1.0";
        public string BancoCodigo => "237";
        public string Pais => "BR";
        /// <summary>
        /// Each endpoint comes as a production URI and a URI ending in Teste for the sandbox host;
        /// the Exibir flag says whether the field is shown.
        /// </summary>
        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://openapi.bradesco.com.br/auth/server-mtls/v2/token";
        public string UriTokenTeste => "https://openapisandbox.prebanco.com.br/auth/server-mtls/v2/token";

        /// <summary>
        /// The statement endpoint takes the same production and sandbox pair; the communicator
        /// appends any query text after a "?" to its base URI.
        /// </summary>
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Extrato Bancário";
        public string UriRegistro => "https://openapi.bradesco.com.br/v1/fornecimento-extratos-contas/extratos";
        public string UriRegistroTeste => "https://openapisandbox.prebanco.com.br/v1/fornecimento-extratos-contas/extratos";

        /// <summary>
        /// Token is shown but not persisted with an expiry, because ExibirGravarValidadeToken below
        /// is false.
        /// </summary>
        public bool ExibirToken => true;
        public string LabelToken => "Token";

        /// <summary>
        /// Keys 1 and 2 are enabled and masked. The communicator sends ChaveAutenticacao1 as
        /// client_id and ChaveAutenticacao2 as client_secret, which matches these labels.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";

        /// <summary>
        /// Key 3 keeps a label but is disabled and not masked, so no third credential is asked for.
        /// </summary>
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "AppKey";

        public bool ExibirGravarValidadeToken => false;
        /// <summary>
        /// The certificate has to be enabled because the communicator adds Certificado as a client
        /// certificate on both the token call and the statement call.
        /// </summary>
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";
        /// <summary>
        /// JSON here agrees with the .json extension in TemplateNomeArquivo and with the
        /// communicator's fixed Json request format.
        /// </summary>
        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;
        /// <summary>
        /// Each name in braces is a placeholder for a field of the statement being saved. Agencia
        /// and Conta keep files of different accounts apart for the same operation date.
        /// </summary>
        public string TemplateNomeArquivo => "ExtratoBancario-{BancoCodigo}-{Layout}-{DataOperacao}-{Agencia}-{Conta}.json";
        /// <summary>
        /// Both lists have public setters, so the instance carries per-use configuration even
        /// though every other member is constant.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; set; }

        public List<ContasApi> ContasApi { get; set; }

        /// <summary>
        /// Returns the categories used to classify statement entries for reconciliation. Situacao
        /// holds the integer of the debit or credit enum value, not the enum itself.
        /// </summary>
        public List<CategoriaConciliacao> ObterCategorias()
        {
            // Codes from 101 to 122 are debits and codes from 201 to 219 are credits. Several
            // descriptions appear twice, such as Estornos at 103 and 204, so an entry is
            // identified by Codigo together with Situacao and never by Descricao. The last three
            // generic entries take as their Codigo the enum's own integer written as text.
            var lista = new List<CategoriaConciliacao>()
            {
                new CategoriaConciliacao { Codigo = "101", Descricao = "Cheques", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "102", Descricao = "Encargos", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "103", Descricao = "Estornos", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "104", Descricao = "Lançamento Avisado", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "105", Descricao = "Tarifas", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "106", Descricao = "Aplicação", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "107", Descricao = "Empréstimo/Financiamento", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "108", Descricao = "Câmbio", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "109", Descricao = "CPMF", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "110", Descricao = "IOF", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "111", Descricao = "Imposto de Renda", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "112", Descricao = "Pagamento a Fornecedores", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "113", Descricao = "Pagamento a Funcionários", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "114", Descricao = "Saque Eletrônico", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "115", Descricao = "Ações", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "116", Descricao = "Seguro", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "117", Descricao = "Transferência Entre Contas", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "118", Descricao = "Devolução de Compensação", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "119", Descricao = "Devolução de Cheque Depositado", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "120", Descricao = "Transferência Interbancária (TED/DOC)", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "121", Descricao = "Antecipação a Fornecedores", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "122", Descricao = "OC/AEROPS", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao { Codigo = "201", Descricao = "Depósitos", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "202", Descricao = "Liquidação de Cobrança", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "203", Descricao = "Devolução de Cheque", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "204", Descricao = "Estornos", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "205", Descricao = "Créditos Diversos", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "206", Descricao = "Resgate de Aplicação", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "207", Descricao = "Empréstimo/Financiamento", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "208", Descricao = "Câmbio", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "209", Descricao = "Transferência Interbancária (TED/DOC)", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "210", Descricao = "Ações", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "211", Descricao = "Dividendo", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "212", Descricao = "Seguro", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "213", Descricao = "Transferência Entre Contas", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "214", Descricao = "Depósitos Especiais", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "215", Descricao = "Devolução de Compensação", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "216", Descricao = "OCT (Ordem por Teleprocessamento)", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "217", Descricao = "Pagamentos a Fornecedores", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "218", Descricao = "Pagamentos Diversos", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = "219", Descricao = "Pagamento de Salários", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>().ToString(), Descricao = "Não Informado", Situacao = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>()},
                new CategoriaConciliacao { Codigo = ExtratoTipoDebitoCreditoEnum.Credito.To<int>().ToString(), Descricao = "Crédito", Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao { Codigo = ExtratoTipoDebitoCreditoEnum.Debito.To<int>().ToString(), Descricao = "Debito", Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()}
            };

            // A new list is built on every call, so a caller that edits or reorders it does not
            // affect later calls.
            return lista;
        }
        /// <summary>
        /// Credentialing is fully off: the type is Nenhum, there is no URL and the enabling flag is
        /// false.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }
}
