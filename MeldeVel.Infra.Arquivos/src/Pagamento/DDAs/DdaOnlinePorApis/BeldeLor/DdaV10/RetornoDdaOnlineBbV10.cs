/*
 * Queries one bank's API for DDA titles and turns each returned title into a DdaTransacao.
 * ProcessarNoWebService obtains or reuses an OAuth token, copies connection data from DdaOnline
 * into the communicator, then pages through /boletos. ConsultarRastreamentoDeDda builds each
 * request, and PreencherDadosDaRespostaConsulta classifies the response and calls back into it
 * while the bank reports a next register. DdaOnline is the shared state: it holds the token and
 * its expiry, the paging cursor NrUltimoRegistro and the list the transactions accumulate in. Any
 * error response not flagged as a token error ends the run with an exception.
 */
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BeldeLor.DdaV10.Retornos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BeldeLor.DdaV10
{
    /// <summary>
    /// Only the tracking consultation is implemented: registration conversion passes DdaOnline
    /// through and accreditation throws.
    /// </summary>
    public class RetornoDdaOnlineBbV10 : BaseDdaOnline
    {
        #region Construtor
        public RetornoDdaOnlineBbV10()
        {
            // This concrete communicator is required because ConsultarRastreamentoDeDda casts
            // ComunicadorWebService to DdaOnlineBbComunicadorV1.
            ComunicadorWebService = new DdaOnlineBbComunicadorV1();
            ProcessoOnlineApi = new DdaOnlineBbApiV1();
        }
        #endregion

        #region Métodos principais
        protected internal override dynamic ProcessarNoWebService()
        {
            // Any other process type stops here with an exception naming it.
            if (ProcessoWebService != EnumTipoProcessoWebService.ConsultaRastreamentoDda)
                throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");

            // This has to run before PreencherDadosParaComunicacao. Fetching a token points the
            // communicator's WsBaseUri at the token URL, and the fill step restores the DDA URL
            // and the new Token.
            string erroToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(erroToken))
                throw new Exception($"Erro: [{erroToken}] ao obter o token para comunicação com o WebService!");

            // Cursor "0" makes the first request ask for register 1.
            DdaOnline.NrUltimoRegistro = 0.ToString();
            PreencherDadosParaComunicacao();

            ConsultarRastreamentoDeDda();
            // Reset again so a later run starts from the first page instead of the last cursor.
            DdaOnline.NrUltimoRegistro = 0.ToString();
            return DdaOnline.DdaTransacoes;
        }

        private void ConsultarRastreamentoDeDda()
        {
            // Sent as codigoEstadoObrigacao on every page.
            const int PREFIXO_NAO_LIDO = 1;
            var comunicador = (DdaOnlineBbComunicadorV1)ComunicadorWebService;
            // Cursor to numeroProximoRegistro: "0", blank or null gives 1, while "51" gives 51. A
            // non-zero value is sent untrimmed, so "051" stays "051".
            string complementoIdentificador = !string.IsNullOrEmpty(DdaOnline.NrUltimoRegistro?.Trim().TrimStart('0')) ? $"&numeroProximoRegistro={DdaOnline.NrUltimoRegistro}" : $"&numeroProximoRegistro={1}";
            // Same fallback rule as the communicator's header: DdaOnline.ChaveAutenticacao3 when
            // not blank, otherwise the environment's built-in id.
            string keyAplicacao = !string.IsNullOrEmpty(DdaOnline.ChaveAutenticacao3?.Trim()) ? DdaOnline.ChaveAutenticacao3 : comunicador.AplicacaoId;
            
            // The due-date window is sent as dd.MM.yyyy, and this path is appended to the DDA base
            // URL set by PreencherDadosParaComunicacao.
            var urlRequisicao = $"/boletos?gw-dev-app-key={keyAplicacao}&dataVencimentoInicial={DdaOnline.DataInicial:dd.MM.yyyy}&dataVencimentoFinal={DdaOnline.DataFinal:dd.MM.yyyy}&codigoEstadoObrigacao={PREFIXO_NAO_LIDO}{complementoIdentificador}";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, new object(), urlRequisicao);
            // Handling the response may call this method again for the next page, so each page
            // adds one level of recursion.
            PreencherDadosDaRespostaConsulta(retorno);
        }

        /// <summary>
        /// Works only through side effects. On success it appends transactions and advances
        /// NrUltimoRegistro; on a token error it renews and retries; on any other error it throws.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(dynamic retorno)
        {
            var resposta = ConverteRetornoEmRespostaConsultaOuAlteracao(retorno);
            string erroComDescricao = string.Empty;
            string proximoRegistro = string.Empty;

            switch (resposta)
            {
                case RetornoSucessoBbDdaV10 sucesso:
                    {
                        // Zero turns into "0" and then "" after trimming, which means no further
                        // page; 51 stays "51".
                        proximoRegistro = sucesso.NumeroProximoRegistro.ToString();
                        proximoRegistro = proximoRegistro.TrimStart('0');
                        // An empty page also stops paging, even if the bank returned a next
                        // number.
                        if ((decimal)sucesso.QuantidadeListaTitulo <= decimal.Zero)
                        {
                            proximoRegistro = string.Empty;
                        }

                        string nomeDoArquivo = ObterNomeDoArquivo();
                        // Payer type "J" is formatted as a 14-digit CNPJ and any other value as an
                        // 11-digit CPF, after dropping and re-padding leading zeros; "000123" with
                        // type "F" becomes "00000000123" before ComoCpf.
                        string inscricaoEmpresa = sucesso.CodigoTipoPessoaPagador != "J" ? sucesso.NumeroIdentificadorPagador.TrimStart('0').PadLeft(11, '0').ComoCpf() : sucesso.NumeroIdentificadorPagador.TrimStart('0').PadLeft(14, '0').ComoCnpj();
                        // The cursor moves only when another page is due. After the last page
                        // NrUltimoRegistro keeps the previous value until ProcessarNoWebService
                        // resets it.
                        if (!string.IsNullOrEmpty(proximoRegistro))
                            DdaOnline.NrUltimoRegistro = sucesso.NumeroProximoRegistro.ToString();

                        sucesso.ListaTitulo.ForEach(t =>
                        {
                            // Beneficiary and guarantor follow the same rule: "J" means CNPJ and
                            // anything else, including null, means CPF.
                            EnumTipoDeInscricaoGenerico cedenteTipoInscricaoEnum = t.CodigoTipoPessoaBeneficiario == "J" ? EnumTipoDeInscricaoGenerico.Cnpj : EnumTipoDeInscricaoGenerico.Cpf;
                            string cedenteNumeroInscricao = cedenteTipoInscricaoEnum == EnumTipoDeInscricaoGenerico.Cpf ? t.NumeroIdentificadorBeneficiario.TrimStart('0').PadLeft(11, '0').ComoCpf() : t.NumeroIdentificadorBeneficiario.TrimStart('0').PadLeft(14, '0').ComoCnpj();

                            EnumTipoDeInscricaoGenerico sacadorAvalistaTipoInscricaoEnum = t.CodigoTipoPessoaSacadorAvalista == "J" ? EnumTipoDeInscricaoGenerico.Cnpj : EnumTipoDeInscricaoGenerico.Cpf;
                            string sacadorAvalistaNumeroInscricao = sacadorAvalistaTipoInscricaoEnum == EnumTipoDeInscricaoGenerico.Cpf ? t.NumeroIdentificadorSacadorAvalista.TrimStart('0').PadLeft(11, '0').ComoCpf() : t.NumeroIdentificadorSacadorAvalista.TrimStart('0').PadLeft(14, '0').ComoCnpj();

                            // The first three barcode characters become the beneficiary account's
                            // bank code, and a null barcode gives null.
                            string codigoBarras = t.CodigoBarrasObrigacao?.Substring(0, 3); 

                            // DataDoArquivo is the query's start date, not a date of the title.
                            // Both title dates are parsed from dd.MM.yyyy text.
                            DdaTransacao ddaTransacao = new DdaTransacao()
                            {
                                NomeDoArquivo = nomeDoArquivo,
                                DataDoArquivo = DdaOnline.DataInicial,
                                EmpresaInscricao = inscricaoEmpresa,
                                CedenteTipoInscricao = cedenteTipoInscricaoEnum.To<int>(),
                                CedenteNumeroInscricao = cedenteNumeroInscricao,
                                CedenteNome = t.NomeBeneficiario,
                                SacadorAvalistaTipoInscricao = sacadorAvalistaTipoInscricaoEnum.To<int>(),
                                SacadorAvalistaNumeroInscricao = sacadorAvalistaNumeroInscricao,
                                SacadorAvalistaNome = t.NomeSacadorAvalista,
                                CodigoBarras = t.CodigoBarrasObrigacao,
                                DataVencimento = t.DataVencimentoObrigacao.ConverteStringParaData("dd.MM.yyyy"),
                                EmissaoTitulo = t.DataRegistroObrigacao.ConverteStringParaData("dd.MM.yyyy"),
                                ValorNominalTitulo = t.ValorObrigacao,
                                NumeroDocumento = t.CodigoDocumentoObrigacao,
                                EmpresaConta = (IdentificacaoDaContaCorrente)DdaOnline.ContaSacado,
                                CedenteConta = new IdentificacaoDaContaCorrente() { CodigoDoBanco = codigoBarras }
                            };
                            // Transactions accumulate across pages in the shared list.
                            DdaOnline.DdaTransacoes.Add(ddaTransacao);
                        });
                        break;
                    }
                case RetornoErroBbDdaV1 retornoErro:
                    {
                        // On a token error the token is renewed and the same page retried once per
                        // error; if renewal fails an exception is thrown.
                        if (retornoErro.ErroToken)
                        {
                            // Clearing token and validity makes ObterEPreencherTokenSeNecessario
                            // request a new token instead of returning the cached one.
                            DdaOnline.Token = string.Empty;
                            DdaOnline.ValidadeToken = DateTime.MinValue;
                            string erroToken = ObterEPreencherTokenSeNecessario();
                            if (string.IsNullOrEmpty(erroToken))
                            {
                                // Refilling restores the DDA base URL and puts the new Token on
                                // the communicator before retrying with the same cursor.
                                PreencherDadosParaComunicacao();
                                ConsultarRastreamentoDeDda();
                            }
                            else
                                throw new Exception($"Erro: [{erroToken}] ao obter o token para comunicação com o WebService!");
                            // The retry handles its own following pages. proximoRegistro is still
                            // empty here, so the check after the switch makes no extra request.
                            break;
                        }
                        // Sub-errors are appended one after another as "code - message, Versão: v,
                        // Ocorrência: o", with no separator between entries.
                        if (retornoErro.Erros.Any())
                        {
                            retornoErro.Erros.ForEach(erro =>
                            {
                                erroComDescricao += erro.Codigo + " - " + erro.Mensagem + ", Versão: " + erro.Versao + ", Ocorrência: " + erro.Ocorrencia;

                            });
                        }
                        else
                        {
                            // Without a list the top-level Codigo and Mensagem are used, and these
                            // fall back to StatusCode and Message when blank.
                            erroComDescricao += retornoErro.Codigo + " - " + retornoErro.Mensagem;
                        }

                        throw new Exception(erroComDescricao);
                    }
            }

            // NrUltimoRegistro was set above, so the recursive call requests the next page from
            // that register.
            if (!string.IsNullOrEmpty(proximoRegistro)) ConsultarRastreamentoDeDda();
        }

        private string ObterNomeDoArquivo()
        {
            // With bank "001" and code "001_DDA_V1.0", the name becomes "Dda-001-001_DDA_V1.0-",
            // then the start date as yyyyMMdd, then ".json".
            string nomeDoArquivo = DdaOnlineApi.TemplateNomeArquivo.Replace("{BancoCodigo}", DdaOnline.BancoCodigo);
            nomeDoArquivo = nomeDoArquivo.Replace("{Layout}", DdaOnlineApi.CodigoApi);
            nomeDoArquivo = nomeDoArquivo.Replace("{VencimentoInicio}", DdaOnline.DataInicial.ToString("yyyyMMdd"));
            return nomeDoArquivo;
        }

        private object ConverteRetornoEmRespostaConsultaOuAlteracao(dynamic retorno)
        {
            // Returns a RetornoSucessoBbDdaV10 for 200 and 201 and a RetornoErroBbDdaV1 for any
            // other status; the listed 400, 401 and 403 share the default branch.
            var restResponse = (IRestResponse)retorno;
            switch (restResponse.StatusCode.To<int>())
            {
                case 200:
                case 201:

                    // Strips the surrounding quotes, literal "\n" sequences and then every
                    // backslash, turning JSON delivered as an escaped string into plain JSON.
                    // Backslashes inside values are removed too.
                    var content = restResponse.Content
                        .TrimStart('"')
                        .TrimEnd('"')
                        .Replace("\\n", "")
                        .Replace("\\", "");

                    var respostaSucesso = JsonConvert.DeserializeObject<RetornoSucessoBbDdaV10>(content);
                    return respostaSucesso;

                case 400:
                case 401:
                case 403:
                default:
                    var respostaErro = ParaRetornoErroBbDdaV1(restResponse);
                    return respostaErro; 
            }
        }

        /// <summary>
        /// Copies connection settings and the cursor from DdaOnline to the communicator. It has to
        /// run after every token fetch, because that fetch overwrites WsBaseUri.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = DdaOnline.Token;
            ComunicadorWebService.WsBaseUri = DdaOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = DdaOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = DdaOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = DdaOnline.ChaveAutenticacao3;
            ComunicadorWebService.Identificador = DdaOnline.NrUltimoRegistro;
            ComunicadorWebService.Certificado = (X509Certificate2)DdaOnline.Certificado;
            ComunicadorWebService.TipoDeAmbiente = DdaOnline.TipoDeAmbiente;
            ComunicadorWebService.ParametrosApi = DdaOnline.ParametrosApi;
        }

        /// <summary>
        /// Clears the cached token to force a new one. Returns a success message containing the
        /// token header value, or the error text.
        /// </summary>
        protected override dynamic TestarComunicacaoComunicacao()
        {
            DdaOnline.Token = string.Empty;
            DdaOnline.ValidadeToken = DateTime.MinValue;
            string erroToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroToken) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + DdaOnline.Token + "]" : erroToken;
        }

        /// <summary>
        /// Returns null when a usable token is in DdaOnline, otherwise the error text from the
        /// token call.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // A non-empty token whose validity is still in the future is reused without a network
            // call.
            if (!string.IsNullOrEmpty(DdaOnline.Token) && DdaOnline.ValidadeToken > DateTime.Now)
                return null;

            // Points the shared communicator at the token URL, so the caller must restore the DDA
            // URL afterwards.
            ComunicadorWebService.WsBaseUri = DdaOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = DdaOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = DdaOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = DdaOnline.ChaveAutenticacao3;
            ComunicadorWebService.ParametrosApi = DdaOnline.ParametrosApi;
            ComunicadorWebService.Certificado = (X509Certificate2)DdaOnline.Certificado;

            dynamic retornoToken = ComunicadorWebService.ObterToken();
            // ObterToken returns either the token object or an error string, so the runtime type
            // decides which branch runs.
            var tipo = retornoToken.GetType();
            if (tipo != typeof(TokenDdaBbSisPag))
            {
                string erroToken = retornoToken.ToString();
                return erroToken;
            }

            TokenDdaBbSisPag token = (TokenDdaBbSisPag)retornoToken;
            // Stored as the full Authorization value, for example "Bearer abc". Expiry is now plus
            // expires_in seconds, so 3600 gives one hour.
            DdaOnline.Token = token.token_type + " " + token.access_token;
            DdaOnline.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            return null;
        }

        /// <summary>
        /// Transactions were already written into DdaOnline during processing, so DdaOnline is
        /// returned unchanged.
        /// </summary>
        protected override IDdaOnline ConverterRespostaRegistro(dynamic respostaDoWebService)
        {
            return DdaOnline;
        }

        protected internal override dynamic Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Handles every non-2xx response. Content containing "{" is cleaned and read as JSON.
        /// Anything else yields Codigo from the numeric status, for example "503" for an empty 503
        /// body, and Mensagem from the transport error message.
        /// </summary>
        internal static RetornoErroBbDdaV1 ParaRetornoErroBbDdaV1(IRestResponse restResponse)
        {
            var retornoErro = new RetornoErroBbDdaV1();
            if (!string.IsNullOrEmpty(restResponse.Content) && restResponse.Content.Contains("{"))
            {
                var content = restResponse.Content
                    .TrimStart('"')
                    .TrimEnd('"')
                    .Replace("\\n", "")
                    .Replace("\\", "");

                retornoErro = JsonConvert.DeserializeObject<RetornoErroBbDdaV1>(content);
            }
            else
            {
                retornoErro.Codigo = restResponse.StatusCode.To<int>().ToString();
                retornoErro.Mensagem = restResponse.ErrorMessage;
            }
            return retornoErro;
        }
        #endregion

    }
}
