/*
 * Builds the account key for Itaú statement queries, describes that statement API's settings and
 * categories, and sends its HTTP calls over a client certificate. Callers must set WsBaseUri, the
 * keys and Certificado on the communicator before each call. WsBaseUri points at the token
 * endpoint for ObterToken and at the statement endpoint for ExecutarRequisicao. ObterToken returns
 * either a deserialized token or an error string, so callers check the returned type.
 * ExecutarRequisicao returns the raw response, or the simulated one when Simulacao is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using Newtonsoft.Json;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoItau.ExtratoV10;
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoItau.ExtratoV10
{
    /// <summary>
    /// Agency, account and check digit are joined into one digit string: agência "0123-4" and conta
    /// "12345-6" give "0123" + "0012345" + "6" = "012300123456".
    /// </summary>
    public sealed class ContaFormatadaBancoItauExtratoV1
    {
        private const int TamanhoDaAgencia = 4;
        private const int TamanhoDaConta = 7;

        private ContaFormatadaBancoItauExtratoV1(string valor)
        {
            Valor = valor;
        }

        public string Valor { get; }

        public static ContaFormatadaBancoItauExtratoV1 Criar(string agencia, string conta)
        {
            if (string.IsNullOrWhiteSpace(agencia) || string.IsNullOrWhiteSpace(conta))
                throw new Exception("Agência e conta são obrigatórias para a consulta de extrato na API do Itaú.");

            // Only the text before the first hyphen counts, so the agency check digit is dropped.
            // Padding brings short agencies up to four digits but does not cut longer ones.
            var agenciaComDigitos = ObterDigitos(agencia.Split('-')[0]).PadLeft(TamanhoDaAgencia, '0');
            var contaComDigitos = ObterDigitos(conta);
            // At least two digits are needed: the last one becomes the DAC and the rest the
            // account number. A lone "5" is rejected.
            if (contaComDigitos.Length < 2)
                throw new Exception($"Conta [{conta}] inválida para a consulta de extrato na API do Itaú: informe a conta com o DAC.");

            var dac = contaComDigitos.Substring(contaComDigitos.Length - 1);
            // Leading zeros are removed and then padded back to seven digits. Inputs with or
            // without zeros therefore end the same, and an account longer than seven digits passes
            // through uncut.
            var contaSemDigitoVerificador = contaComDigitos.Substring(0, contaComDigitos.Length - 1).TrimStart('0');
            var contaFormatada = contaSemDigitoVerificador.PadLeft(TamanhoDaConta, '0');

            return new ContaFormatadaBancoItauExtratoV1(agenciaComDigitos + contaFormatada + dac);
        }

        private static string ObterDigitos(string valor)
        {
            // Drops every non-digit character, such as dots, hyphens and spaces.
            return new string(valor.Where(char.IsDigit).ToArray());
        }

        public override string ToString() => Valor;
    }

    /// <summary>
    /// Fixed settings for the Itaú statement API: labels, production and test URIs, which
    /// credential fields are enabled, and the file-name template. The parameter and account lists
    /// start empty and are assigned from outside.
    /// </summary>
    public class ExtratoBancarioOnlineBancoItauApiV1 : IExtratoBancarioOnlineApi
    {
        public ExtratoBancarioOnlineBancoItauApiV1()
        {
            ParametrosApi = new List<IParametroApi>();
            ContasApi = new List<ContasApi>();
        }

        public string CodigoApi => $"341_EXTR_V1.0";
        public string DescricaoApi => "Banco Itaú Extrato Online V1.0";
        public string BancoCodigo => "341";
        public string Pais => "BR";

        public bool ExibirUriToken => true;
        public string LabelUriToken => "URL do Token";
        public string UriToken => "https://sts.itau.com.br/api/oauth/token";
        public string UriTokenTeste => "https://sts.rdhi.com.br/api/oauth/token";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL de Extrato Bancário";
        public string UriRegistro => "https://account-statement.api.itau.com/account-statement/v1/statements/";
        public string UriRegistroTeste => "https://account-statement.api.hom.itau.com/account-statement/v1/statements/";

        public bool ExibirToken => true;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Client Id";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Client Secret";

        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "AppKey";

        public bool ExibirGravarValidadeToken => false;
        public bool HabilitaCertificado => true;
        public string LabelCertificado => "Certificado Digital";

        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;

        public string TemplateNomeArquivo => "ExtratoBancario-{BancoCodigo}-{Layout}-{DataOperacao}-{Agencia}-{Conta}.json";

        /// <summary>
        /// A new list is built on each call. Bank history codes are paired with their debit or
        /// credit direction. The last three entries use the numeric value of each direction enum as
        /// their code, so they cover lines that carry no history code.
        /// </summary>
        public List<CategoriaConciliacao> ObterCategorias()
        {
            return new List<CategoriaConciliacao>
            {
                new CategoriaConciliacao {Codigo = "0712",Descricao = "Devolução de Cheque Nacional",Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao {Codigo = "0841",Descricao = "Tarifa C/C Sispag",Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao {Codigo = "0980",Descricao = "Sispag - Crédito de Boletos, Transferências, DOCs, TEDs e PIX",Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao {Codigo = "3778",Descricao = "Tarifas/Custas de Cobrança",Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao {Codigo = "7549",Descricao = "Sispag Fornecedores",Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
                new CategoriaConciliacao {Codigo = "8517",Descricao = "Resgate Aplicação Automática Mais",Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao {Codigo = "9489",Descricao = "PIX QR Code Recebido",Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao {Codigo = "9508",Descricao = "PIX Transferência Recebida",Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao {Codigo = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>().ToString(),Descricao = "Não Informado",Situacao = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>()},
                new CategoriaConciliacao {Codigo = ExtratoTipoDebitoCreditoEnum.Credito.To<int>().ToString(),Descricao = "Crédito",Situacao = ExtratoTipoDebitoCreditoEnum.Credito.To<int>()},
                new CategoriaConciliacao {Codigo = ExtratoTipoDebitoCreditoEnum.Debito.To<int>().ToString(),Descricao = "Debito",Situacao = ExtratoTipoDebitoCreditoEnum.Debito.To<int>()},
            };
        }

        public List<IParametroApi> ParametrosApi { get; set; }
        public List<ContasApi> ContasApi { get; set; }
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
    }

    public class ExtratoBancarioOnlineBancoItauComunicadorV1 : IExtratoBancarioOnlineComunicador
    {
        public SimulacaoDeApi Simulacao { get; set; }
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<IParametroApi> ParametrosApi { get; set; }
        public List<ContasApi> ContasApi { get; set; }

        /// <summary>
        /// Sends the client id and secret from keys 1 and 2 as a client-credentials form to
        /// WsBaseUri. WsBaseUri must therefore hold the token URI at this point. A simulated API is
        /// not allowed to issue tokens and throws.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            if (Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();
            var restRequest = new RestRequest(Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddParameter("grant_type", "client_credentials");
            restRequest.AddParameter("client_id", ChaveAutenticacao1);
            restRequest.AddParameter("client_secret", ChaveAutenticacao2);
            var client = CriarClienteComCertificado(WsBaseUri);
            var resp = client.Execute(restRequest);
            // Any status other than 200 becomes a returned message with the numeric code and the
            // body or error text, not an exception.
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
                return $"Erro na tentativa de obtenção do Token [{resp.StatusCode.To<int>()} - {resp.Content ?? resp.ErrorMessage}]";
            var token = JsonConvert.DeserializeObject<TokenBancoItauExtratoV1>(resp.Content);
            return token;
        }


        /// <summary>
        /// Token is placed after "Bearer " as given, so it must hold only the access token. Key 1
        /// also goes out as the API key header. Headers are added before the simulation check, so a
        /// simulated API receives the same request.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            var wsRequest = new RestRequest(method) { RequestFormat = WsFormat };
            wsRequest.AddHeader("Authorization", $"Bearer {Token}");
            wsRequest.AddHeader("x-itau-apikey", ChaveAutenticacao1);
            // A fresh correlation id is generated for every request.
            wsRequest.AddHeader("x-itau-correlationID", Guid.NewGuid().ToString());
            if (Simulacao != null) return Simulacao.Responder(wsRequest);
            return CriarClienteComCertificado(WsBaseUri + complementoUrl).Execute(wsRequest);
        }

        /// <summary>
        /// Sets the process-wide security protocol to TLS 1.2, which also affects other connections
        /// in the process. A new client is built on every call with Certificado as its only client
        /// certificate.
        /// </summary>
        private RestClient CriarClienteComCertificado(string uri)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            var clienteComCert = new RestClient(uri) { ClientCertificates = new X509Certificate2Collection() };
            clienteComCert.ClientCertificates.Add(Certificado);
            return clienteComCert;
        }
    }
}
