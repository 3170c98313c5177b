/*
 * Registers, queries, cancels and changes bank slips (boletos) through a REST API, one
 * DocumentoCobranca at a time, on top of BaseRegistroOnlineCobranca. ProcessarNoWebService first
 * makes sure an OAuth access token is usable. For each document it then points the shared
 * communicator back at the registration URI, resolves an account id from /accounts, sends the
 * request and maps the HTTP response into the document's status, codes, Pix data, errors or
 * payment occurrence. A 401 response invalidates the token, fetches a new one and repeats the same
 * call recursively, bounded by a counter shared by these methods. Credenciamento runs the
 * authorization-code exchange that stores the refresh token in ChaveAutenticacao3.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14
{
    /// <summary>
    /// Calls on one instance share the numeroTentativa field and rewrite the communicator's URI and
    /// credentials, so the methods below depend on the order in which those fields are set.
    /// </summary>
    public class RemessaRegistroBoletoOnlineBTGV14 : BaseRegistroOnlineCobranca
    {
        #region Vars

        /// <summary>
        /// Name of an optional property on the deserialized success type; when the type has it,
        /// ConverteRetornoEmResposta stores the cleaned 2xx body there through reflection.
        /// </summary>
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
        /// <summary>
        /// Instruction code used for interest or penalty when no message exists, so alteração
        /// bodies still get a value/type pair.
        /// </summary>
        private const string ZeroString = "0";
        /// <summary>
        /// After a 401 the counter is incremented and the call is repeated only while it is 3 or
        /// less: the counter goes 1, 2, 3 with a retry each time, and 4 stops, so at most three
        /// retries follow the first attempt.
        /// </summary>
        private const int MaximoTentativa = 3;
        /// <summary>
        /// Shared by ObterAccountId and the response handlers within one document; reset before
        /// each document in the registration, cancellation and alteração loops.
        /// </summary>
        private int numeroTentativa = 0;

        /// <summary>
        /// Wires the communicator that performs the HTTP and token calls and the API object used by
        /// the base class; every network call in this class goes through ComunicadorWebService.
        /// </summary>
        public RemessaRegistroBoletoOnlineBTGV14()
        {
            ComunicadorWebService = new RegistroBoletoOnlineBTGComunicadorV14();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBTGV14();
        }

        #endregion

        #region Métodos      

        protected override object TestarComunicacaoComunicacao()
        {
            // Setting the validity to MinValue makes ObterEPreencherTokenSeNecessario treat the
            // stored token as expired, so the test always performs a real token request.
            this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            var mensagemRetorno = ObterEPreencherTokenSeNecessario();

            // A null or empty result means the token call succeeded; otherwise the token error
            // text is returned unchanged.
            return string.IsNullOrEmpty(mensagemRetorno) ? "Teste de comunicação realizado com sucesso!" : mensagemRetorno;
        }

        /// <summary>
        /// Dispatches on ProcessoWebService and returns the same DocumentoCobranca list it was
        /// given, with each document updated in place.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // A token is obtained once per batch; if that fails, every document receives
                    // the same error and no bank call is made.
                    string erroToken = ObterEPreencherTokenSeNecessario();

                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        this.RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var documentosCobranca = this.RegistroOnlineCobranca.DocumentosDeCobranca;

                    foreach (DocumentoCobranca documentoCobranca in documentosCobranca)
                    {
                        // Reset per document so that token retries for one slip do not consume the
                        // budget of the next.
                        numeroTentativa = 0;
                        var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                        // Recorded before sending, so the body is kept on the document even when
                        // the request fails.
                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                        // Must run after ObterEPreencherTokenSeNecessario, which leaves WsBaseUri
                        // on the token URI; this switches it back to WsUriRegistro and copies the
                        // current token.
                        PreencherDadosParaComunicacao();
                        RegistrarBoleto(objCorpo, documentoCobranca);
                    }
                    return documentosCobranca;
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    string erroTokenConsulta = ObterEPreencherTokenSeNecessario();

                    if (!string.IsNullOrEmpty(erroTokenConsulta))
                    {
                        this.RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsulta));
                        return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var documentosCobrancaConsulta = this.RegistroOnlineCobranca.DocumentosDeCobranca;

                    foreach (DocumentoCobranca documentoCobranca in documentosCobrancaConsulta)
                    {
                        PreencherDadosParaComunicacao();
                        // Consultation has no request body; the slip is looked up by its
                        // NumeroControle.
                        ConsultarBoleto(documentoCobranca);
                    }
                    return documentosCobrancaConsulta;
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    string erroTokenBaixa = ObterEPreencherTokenSeNecessario();

                    if (!string.IsNullOrEmpty(erroTokenBaixa))
                    {
                        this.RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenBaixa));
                        return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    var documentosCobrancaBaixa = this.RegistroOnlineCobranca.DocumentosDeCobranca;

                    foreach (DocumentoCobranca documentoCobranca in documentosCobrancaBaixa)
                    {
                        numeroTentativa = 0;

                        PreencherDadosParaComunicacao();
                        // Cancellation sends a DELETE with no body, addressed by the
                        // ChaveBoletoApi saved at registration or consultation.
                        CancelarBoleto(documentoCobranca);
                    }
                    return documentosCobrancaBaixa;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    string erroTokenAlteracao = ObterEPreencherTokenSeNecessario();

                    if (!string.IsNullOrEmpty(erroTokenAlteracao))
                    {
                        this.RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));
                        return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    else
                    {
                        var documentos = this.RegistroOnlineCobranca.DocumentosDeCobranca;

                        foreach (DocumentoCobranca documentoCobranca in documentos)
                        {
                            // Builds the smaller alteração body (amount, due date, interests,
                            // discounts) rather than the full registration body.
                            var objCorpo = ObterJsonCorpoApiAlteracao(documentoCobranca);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                            PreencherDadosParaComunicacao();
                            numeroTentativa = 0;

                            AlterarBoleto(objCorpo, documentoCobranca);
                        }
                        return documentos;
                    }
                default:
                    // Any other process type is rejected with its description.
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Copies the token, registration URI, the three authentication keys, certificate and
        /// environment from RegistroOnlineCobranca into the communicator; it is re-run after every
        /// token refresh so the next request carries the new token.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = this.RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = this.RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = this.RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = this.RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)this.RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = this.RegistroOnlineCobranca.TipoDeAmbiente;
        }

        /// <summary>
        /// Resolves the value sent as the accountId query parameter: a GET on /accounts, normalized
        /// to a JSON array and deserialized as List&lt;ContaBtgId&gt;. A non-empty list goes to
        /// ObteAccountIdApartirContasbtg; a 401 refreshes the token and recurses while the retry
        /// budget allows; every other outcome, an empty list included, falls back to
        /// ObteAccountIdPadrao.
        /// </summary>
        private string ObterAccountId(DocumentoCobranca documentoCobranca)
        {
            var url = $"/accounts";
            var retornoConsultaContas = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, new object(), url);

            // Must run before ConverteRetornoEmResposta because it rewrites the response Content
            // in place.
            CoverteRespostaDeAccountsEmArrayCasoNecessario(retornoConsultaContas);

            object objRetorno = ConverteRetornoEmResposta<List<ContaBtgId>>(retornoConsultaContas);

            switch (objRetorno)
            {
                case List<ContaBtgId> contasBtg when contasBtg != null && contasBtg.Any():

                    return ObteAccountIdApartirContasbtg(documentoCobranca, contasBtg);

                case RetornoErroBTGV14 retornoErroBTGV14:
                    if (retornoErroBTGV14.ErroToken)
                    {
                        // Uses the same numeroTentativa as the operation that called it, so
                        // retries spent here leave fewer for the request that follows.
                        numeroTentativa++;
                        this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;

                        var mensagemRetorno2 = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(mensagemRetorno2) && !(MaximoTentativa < numeroTentativa))
                        {
                            PreencherDadosParaComunicacao();
                            return ObterAccountId(documentoCobranca);
                        }
                    }
                    // When the refresh fails or the budget is spent, the composite id is used
                    // instead of reporting an error.
                    return ObteAccountIdPadrao(documentoCobranca);
                default:
                    return ObteAccountIdPadrao(documentoCobranca);
            }
        }

        /// <summary>
        /// When a 200 response holds a single object instead of an array, wraps it in brackets so
        /// it deserializes as a list: {"accountId":"a"} becomes [{"accountId":"a"}]. Other status
        /// codes are left alone, and the body is only wrapped when it neither starts with '[' nor
        /// ends with ']'.
        /// </summary>
        private static void CoverteRespostaDeAccountsEmArrayCasoNecessario(object retorno)
        {
            if (retorno is RestSharp.IRestResponse restResponse)
            {
                if (restResponse.StatusCode != System.Net.HttpStatusCode.OK) return;

                // A null Content gives a null length, and comparing null with 0 is false, so
                // nothing is wrapped.
                decimal? lenghValue = restResponse.Content?.Length;

                if (lenghValue > 0 && !restResponse.Content.StartsWith("[") && !restResponse.Content.EndsWith("]"))
                {
                    string backup = restResponse.Content;
                    restResponse.Content = $"[{backup}]";
                }
            }
        }

        /// <summary>
        /// Outside the Test environment, picks the first account whose bankCode, branchCode and
        /// number (leading zeros removed) equal the document's bank, agency and
        /// account-plus-check-digit, and whose status and type read ACTIVE and TRANSACTIONAL after
        /// EmMaiusculo. If none matches, the composite id from ObteAccountIdPadrao is used. In the
        /// Test environment the first listed account is taken without any matching.
        /// </summary>
        private string ObteAccountIdApartirContasbtg(DocumentoCobranca documentoCobranca, List<ContaBtgId> contasBtg)
        {
            var agenciaSemDv = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0].TrimStart('0').Trim()?.RemovaSimbolos();
            // Example: NumeroDaConta 0012345 with DigitoVerificadorDaConta 6 gives 12345 + 6 =
            // 123456; anything after '-' in NumeroDaConta is dropped and the separate check digit
            // appended.
            var numeroDaContaComDv = documentoCobranca.ContaCorrenteCedente.NumeroDaConta.Split('-')[0].TrimStart('0').RemovaSimbolos() + documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;
            var numeroBanco = documentoCobranca.ContaCorrenteCedente.CodigoDoBanco.Split('-')[0].Trim().RemovaSimbolos();

            var accountId = ComunicadorWebService.TipoDeAmbiente != EnumTipoAmbienteProcessoApi.Teste ? contasBtg.FirstOrDefault(c =>
                        c.bankCode == numeroBanco && c.branchCode == agenciaSemDv && c.number?.TrimStart('0') == numeroDaContaComDv &&
                        c.status?.EmMaiusculo() == "ACTIVE" && c.type?.EmMaiusculo() == "TRANSACTIONAL")?.accountId ?? ObteAccountIdPadrao(documentoCobranca) : contasBtg.FirstOrDefault().accountId;
            return accountId;
        }

        /// <summary>
        /// Builds an account id as CnpjCpf-bank-agency-account, each part taken before '-', agency
        /// and account without leading zeros, and RemovaSimbolos applied. With bank 208-1, agency
        /// 0001-9, account 0012345 and check digit 6, it yields the CnpjCpf digits followed by
        /// -208-1-123456.
        /// </summary>
        private static string ObteAccountIdPadrao(DocumentoCobranca documentoCobranca)
        {
            var contaCorrenteCedente = documentoCobranca.ContaCorrenteCedente;
            var cpfCnpj = documentoCobranca.Cedente.CnpjCpf.Trim().RemovaSimbolos();
            var bankCode = contaCorrenteCedente.CodigoDoBanco.Split('-')[0].Trim().RemovaSimbolos();
            var branchCode = contaCorrenteCedente.NumeroDaAgencia.Split('-')[0].TrimStart('0')?.Trim()?.RemovaSimbolos();
            var numeroDaContaComDv = contaCorrenteCedente.NumeroDaConta.Split('-')[0].TrimStart('0').RemovaSimbolos() + contaCorrenteCedente.DigitoVerificadorDaConta;

            return cpfCnpj + "-" + bankCode + "-" + branchCode + "-" + numeroDaContaComDv;
        }

        /// <summary>
        /// POSTs the registration body to /bank-slips for the resolved account, keeps the cleaned
        /// response text on the document and hands the raw response to PreencherDadosDaResposta,
        /// which may call back here on a 401.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var chaveAutenticacaoAccountId = ObterAccountId(documentoCobranca);

            var url = $"/bank-slips?accountId={chaveAutenticacaoAccountId}";
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.POST, objCorpo, url);

            // Strips surrounding quotes, escaped and literal newlines and backslashes, so a
            // response that is a quoted, escaped JSON string is stored as plain JSON text.
            var jsonRetorno = ((RestSharp.IRestResponse)retorno).Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\n", "").Replace("\\", "");

            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaResposta(documentoCobranca, retorno, objCorpo);
        }

        /// <summary>
        /// GETs /bank-slips filtered by accountId and referenceNumber;
        /// PreencherDadosDaRespostaConsulta has no token retry, so a 401 on this request is only
        /// recorded as an error.
        /// </summary>
        private void ConsultarBoleto(DocumentoCobranca documentoCobranca)
        {
            var chaveAutenticacaoAccountId = ObterAccountId(documentoCobranca);

            var url = $"/bank-slips?accountId={chaveAutenticacaoAccountId}&referenceNumber={documentoCobranca.NumeroControle}";
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, new object(), url);

            var jsonRetorno = ((RestSharp.IRestResponse)retorno).Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\n", "").Replace("\\", "");

            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }

        /// <summary>
        /// Needs the ChaveBoletoApi from an earlier registration or consultation to address the
        /// slip in the path.
        /// </summary>
        private void AlterarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var bankSlipId = documentoCobranca.ChaveBoletoApi;
            var chaveAutenticacaoAccountId = ObterAccountId(documentoCobranca);

            var url = $"/bank-slips/{bankSlipId}?accountId={chaveAutenticacaoAccountId}";
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.PUT, objCorpo, url);

            var jsonRetorno = ((RestSharp.IRestResponse)retorno).Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\n", "").Replace("\\", "");

            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaRespostaCredenciarAlteracao(retorno, documentoCobranca, objCorpo);
        }

        /// <summary>
        /// DELETE on the same path as alteração; Content is read with ?. here, so a response with
        /// null Content stores null in JsonRetornoApi.
        /// </summary>
        private void CancelarBoleto(DocumentoCobranca documentoCobranca)
        {
            var bankSlipId = documentoCobranca.ChaveBoletoApi;
            var chaveAutenticacaoAccountId = ObterAccountId(documentoCobranca);

            var url = $"/bank-slips/{bankSlipId}?accountId={chaveAutenticacaoAccountId}";
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.DELETE, new object(), url);

            var jsonRetorno = ((RestSharp.IRestResponse)retorno).Content?.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\n", "").Replace("\\", "");

            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaRespostaCredenciarAlteracao(retorno, documentoCobranca);
        }

        /// <summary>
        /// Shared result handler for cancellation and alteração. Success marks the slip Cancelado
        /// or Confirmado depending on ProcessoWebService and adds a timestamped note to
        /// ErrosRegistro. A 401 refreshes the token and re-runs CancelarBoleto or AlterarBoleto;
        /// other errors are recorded as "code - message". objCorpo is null for cancellation, so
        /// JsonEnviadoNaApi becomes null there.
        /// </summary>
        private void PreencherDadosDaRespostaCredenciarAlteracao(object retorno, DocumentoCobranca documentoCobranca, object objCorpo = null)
        {
            // A 202/204 response with an empty body arrives as a fresh
            // RetornoSucessoRegistroBTGV14, so an empty acknowledgement counts as success; the ??
            // covers a body that deserializes to null.
            var objSucesso = ConverteRetornoEmResposta<RetornoSucessoRegistroBTGV14>(retorno) ?? new RetornoSucessoRegistroBTGV14();

            switch (objSucesso)
            {
                case RetornoSucessoRegistroBTGV14 sucesso:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add(string.Format("Cobrança baixada/cancelada no Banco em [{0:HH:mm:ss}] pelo processo {1} Online por API", DateTime.Now, ProcessoWebService.GetDescription()));
                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                            break;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            // A successful alteração leaves the slip Confirmado.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add(string.Format("Cobrança alterada no Banco em [{0:HH:mm:ss}] pelo processo {1} Online por API", DateTime.Now, ProcessoWebService.GetDescription()));
                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                            break;
                        default:
                            throw new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para alteraçao de cobrança nesse banco/Layout");
                    }
                    break;
                case RetornoErroBTGV14 erro:
                    if (erro.ErroToken)
                    {
                        numeroTentativa++;
                        this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;

                        var mensagemRetorno = ObterEPreencherTokenSeNecessario();
                        // While a new token was obtained and the counter is 3 or less, the
                        // operation is repeated; the recursive call overwrites JsonRetornoApi and
                        // applies this handler again to the new response.
                        if (string.IsNullOrEmpty(mensagemRetorno) && !(MaximoTentativa < numeroTentativa))
                        {
                            PreencherDadosParaComunicacao();
                            if (ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca)
                                CancelarBoleto(documentoCobranca);
                            else
                                AlterarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.ErrosRegistro.Add(mensagemRetorno);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        }
                    }
                    else
                    {
                        // Prefers the first entry of errors, then message, then error; ?? binds
                        // tighter than ?:, so the message/error fallback only applies when errors
                        // is null or empty.
                        string mensagem = (erro.errors?.Any()??false) ? erro.errors?.FirstOrDefault()?.message : erro.message ?? erro.error;
                        documentoCobranca.ErrosRegistro.Add($"{erro.code} - {mensagem}");
                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                    }
                    break;
                default:
                    documentoCobranca.ErrosRegistro.Add(objSucesso.ToString());
                    documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                    break;
            }
        }

        /// <summary>
        /// Applies a registration response. On success it copies barCode and digitableLine when
        /// present and different. It then either rejects the slip (empty status, with correlationId
        /// as the error) or maps the status, stores bankSlipId and copies the Pix txId, emv and
        /// key. A 401 repeats RegistrarBoleto after a token refresh; other errors are recorded with
        /// status NaoAlterar.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno, object objCorpo)
        {
            var objSucesso = ConverteRetornoEmResposta<RetornoSucessoRegistroBTGV14>(retorno);
            switch (objSucesso)
            {
                case RetornoSucessoRegistroBTGV14 sucesso:
                    if (!string.IsNullOrEmpty(sucesso.barCode) && sucesso.barCode != documentoCobranca.CodigoDeBarras) documentoCobranca.CodigoDeBarras = sucesso.barCode;
                    if (!string.IsNullOrEmpty(sucesso.digitableLine) && sucesso.digitableLine != documentoCobranca.LinhaDigitavel) documentoCobranca.LinhaDigitavel = sucesso.digitableLine;
                    // An empty status on a 2xx body is treated as a rejection, not a registration.
                    if (string.IsNullOrEmpty(sucesso.status))
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.ErrosRegistro.Add(sucesso.correlationId);
                    }
                    else
                    {
                        //--●CREATED - O boleto foi registrado e faltando pouco tempo para ser concluído;
                        //--●UPDATING - O boleto esta sendo alterado (Existe um processo no back que se esta processando);
                        //--●UPDATED - O boleto foi alterado com sucesso;
                        //--●PAID - O boleto foi baixado;
                        documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(sucesso.status);
                        // ChaveBoletoApi is the id later placed in the path by AlterarBoleto and
                        // CancelarBoleto.
                        documentoCobranca.ChaveBoletoApi = sucesso.bankSlipId;
                        if (sucesso.pixInfo != null)
                        {
                            documentoCobranca.TxIdPix = sucesso.pixInfo.txId;
                            documentoCobranca.QrCodePix = sucesso.pixInfo.emv;
                            documentoCobranca.ChavePix = sucesso.pixInfo.key;
                        }
                    }
                    break;
                case RetornoErroBTGV14 erro:
                    if (erro.ErroToken)
                    {
                        numeroTentativa++;
                        this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;

                        var mensagemRetorno = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(mensagemRetorno) && !(MaximoTentativa < numeroTentativa))
                        {
                            PreencherDadosParaComunicacao();
                            RegistrarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.ErrosRegistro.Add(mensagemRetorno);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            return;
                        }
                    }
                    else
                    {
                        // Same message choice as in the alteração handler; without parentheses it
                        // is unchanged because ?? is evaluated before ?:.
                        string mensagem = erro.errors?.Any() ?? false ? erro.errors?.FirstOrDefault()?.message : erro.message ?? erro.error;
                        documentoCobranca.ErrosRegistro.Add($"{erro.code} - {mensagem}");
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                    break;
                default:
                    // Reached when the converted response is null, as when a 200 body deserializes
                    // to null; the document is left unchanged.
                    return;
            }
        }

        /// <summary>
        /// Converts an IRestResponse by HTTP status: 200/201 deserialize the cleaned body into T,
        /// 202/204 give a new T when the body is empty, 401 yields a RetornoErroBTGV14 with
        /// ErroToken set, and any other code yields one without it. The return type is object so
        /// callers can switch on the concrete type.
        /// </summary>
        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            var respostaWS = (IRestResponse)retorno;

            switch ((int)respostaWS.StatusCode)
            {
                case 200:
                case 201:
                    // Unlike the text stored in JsonRetornoApi, literal newlines are kept here;
                    // Json.NET reads them as whitespace between tokens.
                    string json200 = respostaWS.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                    object obj200 = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json200);
                    // Types without a JsonRetorno property, such as List<ContaBtgId>, get null
                    // here and the SetValue is skipped.
                    System.Reflection.PropertyInfo jsonRetornoConsulta = obj200?.GetType()?.GetProperty(PropriedadeJsonRetornoConsulta);
                    jsonRetornoConsulta?.SetValue(obj200, json200);
                    return obj200;
                case 202:
                case 204:
                    string json202 = respostaWS.Content?.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                    // RemovaQuebraDeLinha is applied only for this emptiness test;
                    // Activator.CreateInstance needs T to have a public parameterless constructor.
                    if (string.IsNullOrEmpty(json202?.RemovaQuebraDeLinha())) return Activator.CreateInstance(typeof(T));
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json202);
                // Only 401 is flagged as a token error, so it triggers a token refresh and a
                // retry before its message is reported.
                case 401: //Token expirado ou sem autorização
                    RetornoErroBTGV14 retornoToken = ObterRetornoErro(respostaWS);
                    retornoToken.ErroToken = true;
                    return retornoToken;
                case 400:
                default:
                    RetornoErroBTGV14 retornoErro = ObterRetornoErro(respostaWS);
                    return retornoErro;
            }
        }

        /// <summary>
        /// Builds an error object. A body containing '{' is deserialized as RetornoErroBTGV14.
        /// Otherwise the body text, or when empty the transport ErrorMessage or else
        /// StatusDescription, becomes message and the numeric status becomes code: a plain-text 500
        /// body "Internal error" gives code 500 with that text.
        /// </summary>
        private RetornoErroBTGV14 ObterRetornoErro(IRestResponse resposta)
        {
            var erro = new RetornoErroBTGV14();
            string json = resposta.Content?.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
            if (!string.IsNullOrEmpty(json) && json.Contains("{"))
            {
                // Deserialized errors keep whatever code the body holds; the HTTP status is not
                // copied in this branch.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<RetornoErroBTGV14>(json);
            }
            else
            {
                erro.message = string.IsNullOrEmpty(json) ? resposta.ErrorMessage ?? resposta.StatusDescription : json;
                erro.code = ((int)resposta.StatusCode).ToString();
                return erro;
            }
        }

        /// <summary>
        /// Applies a consultation response. The slip is the element of data whose referenceNumber
        /// equals NumeroControle, or the top-level fields when data is absent; no match leaves the
        /// document untouched. The mapped status then selects one of three branches:
        /// Cancelado/NaoAlterar, Baixado (filling OcorrenciaCobranca as a payment), or Confirmado
        /// (refreshing the due date).
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var objSucesso = ConverteRetornoEmResposta<RetornoSucessoConsultaBTGV14>(retorno);

            switch (objSucesso)
            {
                case RetornoSucessoConsultaBTGV14 sucesso:
                    // When data is present but no element matches, data is null and the method
                    // returns.
                    RetornoSucessoConsultaBTGV14.Data data = sucesso.data == null ? ObterDadosDiretamenteDoObjetoSeNescessario(sucesso) : sucesso.data?.FirstOrDefault(c => c.referenceNumber == documentoCobranca.NumeroControle);

                    if (data is null) return;

                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(data.status);
                    documentoCobranca.ChaveBoletoApi = data.bankSlipId;

                    // Any status that maps to NaoAlterar, unlisted ones included, ends here as
                    // Cancelado, with the raw bank status kept in ErrosRegistro.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado || documentoCobranca.StatusRegistro == StatusDeBoletoEnum.NaoAlterar)
                    {
                        documentoCobranca.ErrosRegistro.Add($"Boleto: {data.status}");
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                    }

                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        // Dates keep only the text before 'T', are parsed as yyyy-MM-dd and
                        // rewritten as dd/MM/yyyy; a missing dueDate falls back to today.
                        var dataVencimentoParser = !string.IsNullOrEmpty(data.dueDate) ? data.dueDate.Split('T')[0].ConverteStringParaData("yyyy-MM-dd").ToString("dd/MM/yyyy") : DateTime.Today.ToString("dd/MM/yyyy");
                        // paidAt is parsed from the part before "T", like the other dates.
                        var dataOcorrenciaPgto = data.paidAt.Split('T')[0].ConverteStringParaData("yyyy-MM-dd").ToString("dd/MM/yyyy");
                        // The credit date falls back to the payment date when settledAt is empty.
                        var dataCreditoPgto = !string.IsNullOrEmpty(data.settledAt) ? data.settledAt.Split('T')[0].ConverteStringParaData("yyyy-MM-dd").ToString("dd/MM/yyyy") : dataOcorrenciaPgto;

                        documentoCobranca.OcorrenciaCobranca.Banco = this.RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        documentoCobranca.OcorrenciaCobranca.DataCredito = dataCreditoPgto;
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataOcorrenciaPgto;
                        documentoCobranca.OcorrenciaCobranca.DataVencimentoTitulo = dataVencimentoParser;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorPago = data.amount;
                        // Missing interest data counts as zero; discounts are summed over all
                        // entries.
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = data.interest?.arrears.value ?? 0;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = data.interest?.discounts.Sum(x => x.value) ?? 0;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = data.amount;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"Liquidação Cobrança {documentoCobranca.NossoNumero}";
                    }
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Confirmado)
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                        if (!string.IsNullOrEmpty(data.dueDate)) documentoCobranca.DataVencimento = data.dueDate.Split('T')[0].ConverteStringParaData("yyyy-MM-dd");
                    }
                    break;
                case RetornoErroBTGV14 erro:
                    string mensagem = (erro.errors?.Any() ?? false) ? erro.errors?.FirstOrDefault()?.message : erro.message ?? erro.error;
                    documentoCobranca.ErrosRegistro.Add($"{erro.code} - {mensagem}");
                    // A failed query, a 401 included, is recorded and the status set to
                    // NaoAlterar; there is no token retry here.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Some responses carry the slip at top level instead of inside data; this copies those
        /// fields into a Data object, or returns null when bankSlipId is empty, which makes the
        /// caller skip the document.
        /// </summary>
        private RetornoSucessoConsultaBTGV14.Data ObterDadosDiretamenteDoObjetoSeNescessario(RetornoSucessoConsultaBTGV14 sucesso)
        {
            if (string.IsNullOrEmpty(sucesso.bankSlipId)) return null;

            return new RetornoSucessoConsultaBTGV14.Data { bankSlipId = sucesso.bankSlipId, correlationId = sucesso.correlationId, status = sucesso.status, digitableLine = sucesso.digitableLine, barCode = sucesso.barCode, ourNumber = sucesso.ourNumber };
        }

        /// <summary>
        /// Maps the API's status text to the internal status. Matching is exact and case-sensitive,
        /// and null or any unlisted text gives NaoAlterar; for example PROCESSING_PAYMENT counts as
        /// Baixado.
        /// </summary>
        public StatusDeBoletoEnum ObterStatusRetornoBoleto(string status)
        {
            switch (status)
            {
                case "UPDATED":
                case "UPDATING":
                case "CREATED":
                case "PROCESSING":
                    return StatusDeBoletoEnum.Confirmado;
                case "CANCELED":
                    return StatusDeBoletoEnum.Cancelado;
                case "PAID":
                case "PROCESSING_PAYMENT":
                    return StatusDeBoletoEnum.Baixado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Builds the PUT body for alteração: amount, dueDate when the process is
        /// AlteracaoCobrancaVencimento, then interests and discounts with ehAlteracao set, which
        /// makes both always present.
        /// </summary>
        public object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var json = new SimpleJson.JsonObject
            {
                { "amount", FormatarValor(documentoCobranca.ValorDocumento) }
            };

            if (ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento)
                json.Add("dueDate", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd"));

            PreencherMultaEJuros(documentoCobranca, json, ehAlteracao: true);
            PreencherDescontos(documentoCobranca, json, ehAlteracao: true);

            return json;
        }

        /// <summary>
        /// Builds a workspace body of type BILLING whose description is "W_Cobrança " plus the
        /// sender's CnpjCpf without symbols, and whose single covenant code comes from
        /// PreencherConvenio.
        /// </summary>
        public object ObterJsonCorpoWorkspace(DocumentoCobranca documentoCobranca)
        {
            var descricao = "W_Cobrança " + documentoCobranca.Cedente?.CnpjCpf?.RemovaSimbolos();
            var type = "BILLING";

            var json = new SimpleJson.JsonObject
            {
                { "type", type },
                { "description", descricao }
            };
            var convenios = new List<SimpleJson.JsonObject> { new SimpleJson.JsonObject { { "code", PreencherConvenio(documentoCobranca) } } };
            json.Add("covenants", convenios);

            return json;
        }

        /// <summary>
        /// Left-pads CodigoConvenio with zeros to 20 characters and keeps positions 13 to 19: 12345
        /// becomes 00000000000000012345 and then 0012345.
        /// </summary>
        private string PreencherConvenio(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.CodigoConvenio.PadLeft(20,'0').Substring(13, 7);
        }

        /// <summary>
        /// Builds the registration POST body: payer, due date as yyyy-MM-dd, amount with two
        /// decimals, ourNumber as the part of NossoNumero before '-' cut to 11 characters,
        /// referenceNumber from NumeroControle and a single installment, then interests, Pix data
        /// and an optional message.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var json = new SimpleJson.JsonObject();

            PreencherPagador(documentoCobranca, json);
            json.Add("dueDate", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd"));
            json.Add("amount", FormatarValor(documentoCobranca.ValorDocumento));
            json.Add("ourNumber", documentoCobranca.NossoNumero.Split('-')[0].MaxLength(11));
            json.Add("referenceNumber", documentoCobranca.NumeroControle);
            json.Add("installments", 1);

            // With ehAlteracao false this adds no discounts to a registration body.
            PreencherDescontos(documentoCobranca, json);
            PreencherMultaEJuros(documentoCobranca, json);
            PreencherDadosPix(documentoCobranca, json);

            // Demonstrativo is sent as a one-item list, cut to 100 characters.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo)) json.Add("messages", new List<string> { documentoCobranca.Demonstrativo.MaxLength(100) });

            return json;
        }

        /// <summary>
        /// Adds the payer object: city and name lose symbols and accents and are cut to 20 and 40
        /// characters, the street is cut to 40, the CEP to 8 characters, and the taxId loses
        /// symbols and spaces.
        /// </summary>
        private void PreencherPagador(DocumentoCobranca documentoCobranca, SimpleJson.JsonObject objCorpo)
        {
            var cepCompleto = documentoCobranca.Sacado?.Cep?.RemovaSimbolos();
            string cepSufixo = documentoCobranca.Sacado?.Cep.PadLeft(8,'0').Substring(5, 3);

            var address = new SimpleJson.JsonObject
            {
                { "city", documentoCobranca.Sacado?.Cidade?.RemovaSimbolos()?.RemoverAcentos().MaxLength(20) },
                { "state", documentoCobranca.Sacado?.Uf },
                { "zipCode", cepCompleto.MaxLength(8) },
                { "street", documentoCobranca.Sacado?.Endereco.MaxLength(40) },
                { "number", documentoCobranca.Sacado?.NumeroDoEndereco },
                
            };
            var payer = new SimpleJson.JsonObject
            {
                { "email", documentoCobranca.Sacado.EnderecoDeEmail},
                { "taxId", documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.RemovaEspacos()},
                { "name", documentoCobranca.Sacado?.Nome?.RemovaSimbolos()?.RemoverAcentos().MaxLength(40) },
                { "address", address }
            };
            objCorpo.Add("payer", payer);
        }

        /// <summary>
        /// Returns without change unless ehAlteracao is true. For alteração it takes the Desconto
        /// messages destined to BoletoERemessa or Remessa, ordered by Codigo, and sends each as a
        /// FIXED_VALUE discount with its value and date. With none, it sends a single
        /// NOT_APPLICABLE entry.
        /// </summary>
        private void PreencherDescontos(DocumentoCobranca documentoCobranca, SimpleJson.JsonObject objCorpo, bool ehAlteracao = false)
        {
            List<DestinoMensagenEnum> destinosPermitidos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var discounts = new List<SimpleJson.JsonObject>() ;

            if (!ehAlteracao)return;

            var descontos = documentoCobranca.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinosPermitidos.Contains(x.DestinoEnum)).OrderBy(x => x.Codigo).ToList();
            if (!descontos.Any())
            {
                var discountNots = new SimpleJson.JsonObject() { ["type"] = "NOT_APPLICABLE" }; ;
                discounts.Add(discountNots);
                objCorpo.Add("discounts", discounts);

                return;
            }

            var primeiroDesconto = descontos.FirstOrDefault();
            if (primeiroDesconto != null)
            {
                // The first discount falls back to the slip's due date when its own date converts
                // to null.
                var discount1 = new SimpleJson.JsonObject()
                {
                    ["type"] = "FIXED_VALUE",
                    ["value"] = FormatarValor(primeiroDesconto?.Valor ?? 0),
                    ["dueDate"] = primeiroDesconto?.Data.ConverteDataParaString("yyyy-MM-dd") ?? documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd"),
                };

                discounts.Add(discount1);
            }
            foreach (IMensagem desconto in descontos.Skip(1))
            {
                var discountX = new SimpleJson.JsonObject()
                {
                    ["type"] = "FIXED_VALUE",
                    ["value"] = FormatarValor(desconto.Valor),
                    ["dueDate"] = desconto?.Data.ConverteDataParaString("yyyy-MM-dd"),
                };

                discounts.Add(discountX);
            }
            objCorpo.Add("discounts", discounts);
        }

        /// <summary>
        /// Adds interests only when arrears or penalty exists; in alteração both builders always
        /// return an object, so interests is always sent.
        /// </summary>
        private void PreencherMultaEJuros(DocumentoCobranca documentoCobranca, SimpleJson.JsonObject objCorpo, bool ehAlteracao = false)
        {
            var json = new SimpleJson.JsonObject();

            var multa = ObterObjetoMulta(documentoCobranca, ehAlteracao);
            var juros = ObterObjetoJuros(documentoCobranca, ehAlteracao);

            if (juros == null && multa == null) return;

            if (juros != null) json.Add("arrears", juros);
            if (multa != null) json.Add("penalty", multa);

            objCorpo.Add("interests", json);
        }

        /// <summary>
        /// Returns null for registration when there is no Juros message. Otherwise an instruction
        /// code equal to TipoJurosPorAtrasoEnum.ValorPorDia sends Valor as FIXED_VALUE, and any
        /// other code sends Percentual as PERCENTAGE. With no message in an alteração, the code is
        /// taken as 0 and the value is 0.00.
        /// </summary>
        SimpleJson.JsonObject ObterObjetoJuros(DocumentoCobranca documentoCobranca, bool ehAlteracao)
        {
            var juros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
            SimpleJson.JsonObject json = new SimpleJson.JsonObject();

            if (juros == null && !ehAlteracao) return null;

            string codInstr = juros?.CodigoInstrucao ?? ZeroString;
            int codInstrucao = codInstr.To<int>();
            string tipo = codInstrucao == MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? "FIXED_VALUE" : "PERCENTAGE";
            string valorFormatado = codInstrucao == MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? FormatarValor(juros?.Valor ?? 0) : FormatarValor(juros?.Percentual ?? 0);

            json.Add("value", valorFormatado);
            json.Add("type", tipo);

            return json;
        }

        /// <summary>
        /// Same rules as ObterObjetoJuros, applied to the first Multa message, with
        /// TipoMultaEnum.ValorFixo selecting FIXED_VALUE.
        /// </summary>
        SimpleJson.JsonObject ObterObjetoMulta(DocumentoCobranca documentoCobranca, bool ehAlteracao)
        {
            var multa = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
            SimpleJson.JsonObject json = new SimpleJson.JsonObject();

            if (multa == null && !ehAlteracao) return null;

            string codInstr = multa?.CodigoInstrucao ?? ZeroString;
            int codInstrucao = codInstr.To<int>();
            string tipo = codInstrucao == MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoMultaEnum.ValorFixo.To<int>() ? "FIXED_VALUE" : "PERCENTAGE";
            string valorFormatado = codInstrucao == MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoMultaEnum.ValorFixo.To<int>() ? FormatarValor(multa?.Valor ?? 0) : FormatarValor(multa?.Percentual ?? 0);

            json.Add("value", valorFormatado);
            json.Add("type", tipo);

            return json;
        }

        /// <summary>
        /// Adds Pix fields only when TipoChavePix is non-zero and ChavePix is set: pixInfo asking
        /// for an embedded QR code, the key with its type and value (cut to 77 characters), and an
        /// optional txId cut to 35.
        /// </summary>
        private void PreencherDadosPix(DocumentoCobranca documentoCobranca, SimpleJson.JsonObject objCorpo)
        {
            if (documentoCobranca.TipoChavePix == 0 || string.IsNullOrEmpty(documentoCobranca.ChavePix)) return;

            var json = new SimpleJson.JsonObject
            {
                ["generateEmbeddedQrCode"] = true
            };
            objCorpo.Add("pixInfo", json);

            // For types 2 and 4 the key is sent exactly as entered; other types lose symbols and
            // spaces first.
            var dictKey = documentoCobranca.TipoChavePix == 2 || documentoCobranca.TipoChavePix == 4
                            ? documentoCobranca.ChavePix
                            : documentoCobranca.ChavePix?.RemovaSimbolos()?.RemovaEspacos();

            var key = new SimpleJson.JsonObject
            {
                { "type", ObterTipoDeChave(documentoCobranca) },
                { "dictKey", dictKey.MaxLength(77) }
            };
            objCorpo.Add("key", key);

            if (!string.IsNullOrEmpty(documentoCobranca.TxIdPix)) objCorpo.Add("txId", documentoCobranca.TxIdPix?.MaxLength(35));
        }

        /// <summary>
        /// Translates TipoChavePix into the API's key type; unlisted values become EVP.
        /// </summary>
        private string ObterTipoDeChave(DocumentoCobranca documentoCobranca)
        {
            switch ((TipoChavePixEnum)documentoCobranca.TipoChavePix)
            {
                case TipoChavePixEnum.ChaveCpfCnpj:
                    // A CPF/CNPJ key longer than 11 characters is taken as CNPJ; it is measured
                    // after symbols and spaces are removed.
                    return documentoCobranca.ChavePix.RemovaSimbolos().RemovaEspacos().Length > 11 ? "CNPJ" : "CPF";
                case TipoChavePixEnum.ChaveTelefone:
                    return "CELULAR";
                case TipoChavePixEnum.ChaveEmail:
                    return "EMAIL";
                default:
                    return "EVP";
            }
        }

        /// <summary>
        /// Formats with a fixed number of decimals in the en-US culture, so the separator is a dot
        /// and no grouping appears: 1234.5 becomes 1234.50.
        /// </summary>
        private static string FormatarValor(decimal valor, int casasDecimais = 2)
        {
            return valor.ToString(string.Format("F{0}", casasDecimais), CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// Returns null when the stored token is usable; otherwise it requests a new one and
        /// returns the error text when the communicator answers with anything other than
        /// TokenBTGV14. On success it stores access_token, a validity of now plus expires_in
        /// seconds, and the refresh_token in ChaveAutenticacao3. It leaves WsBaseUri on the token
        /// URI, which is why callers run PreencherDadosParaComunicacao afterwards.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(this.RegistroOnlineCobranca.Token) && this.RegistroOnlineCobranca.ValidadeToken > DateTime.Now) return null;//Token válido, pode continuar

            ComunicadorWebService.WsBaseUri = this.RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.Token = this.RegistroOnlineCobranca.Token;
            ComunicadorWebService.ChaveAutenticacao1 = this.RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = this.RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (X509Certificate2)this.RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = this.RegistroOnlineCobranca.TipoDeAmbiente;
            var respostaToken = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);

            Type tipoObjetoRecebido = respostaToken.GetType();
            if (tipoObjetoRecebido != typeof(TokenBTGV14))//Se veio objeto diferente de Token, deu erro, retorna mensagem e interrompe o fluxo...
            {
                return respostaToken.ToString();
            }

            var token = (TokenBTGV14)respostaToken;
            this.RegistroOnlineCobranca.Token = token.access_token;
            // expires_in is read as seconds: 3600 gives a validity one hour from now.
            this.RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            this.RegistroOnlineCobranca.ChaveAutenticacao3 = token.refresh_token;

            return null;
        }

        /// <summary>
        /// The results are already written into RegistroOnlineCobranca and its documents, so the
        /// response is ignored and the same object returned.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return this.RegistroOnlineCobranca;
        }

        /// <summary>
        /// Two-step authorization. With ChaveAutenticacao3 empty, it returns the authorize URL for
        /// the user to open. Once ChaveAutenticacao3 holds the redirect URL with a code parameter,
        /// it exchanges that code for tokens and replaces ChaveAutenticacao3 with the refresh
        /// token. A refresh token is not an http(s) URL, so a later call throws until the field is
        /// cleared.
        /// </summary>
        protected internal override object Credenciamento()
        {
            if (!string.IsNullOrEmpty(this.RegistroOnlineCobranca.ChaveAutenticacao3) && !ehUmaUrlValida(this.RegistroOnlineCobranca.ChaveAutenticacao3)) throw new Exception("API já credenciada, para credenciar novamente apague o Code e clique em Credenciar");

            // Se Code em branco, monta URL para obtenção do code
            if (string.IsNullOrEmpty(this.RegistroOnlineCobranca.ChaveAutenticacao3))
            {
                // The authorize address is WsUriToken with /token replaced by /authorize, carrying
                // ChaveAutenticacao1 as client_id, a code response type, a fixed redirect address
                // and the requested scopes.
                return this.RegistroOnlineCobranca.WsUriToken.Replace("/token", "/authorize") + "?client_id=" + this.RegistroOnlineCobranca.ChaveAutenticacao1 + "&response_type=code&redirect_uri=https://portal.example/retorno&scope=openid empresas.btgpactual.com/bank-slips empresas.btgpactual.com/pix-cash-in empresas.btgpactual.com/payments empresas.btgpactual.com/accounts.readonly brn:btg:empresas:banking:collections&prompt=consent";
            }

            // Se recebeu Code obtém token..
            ComunicadorWebService.WsBaseUri = this.RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = this.RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.RegistroOnlineCobranca.ChaveAutenticacao2;
            // The code extracted from the redirect URL is passed as ChaveAutenticacao3 for the
            // token request; the stored field still holds the whole URL until the exchange
            // succeeds.
            ComunicadorWebService.ChaveAutenticacao3 = ObterCodeDaUrl(this.RegistroOnlineCobranca.ChaveAutenticacao3);
            ComunicadorWebService.Certificado = (X509Certificate2)this.RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = this.RegistroOnlineCobranca.TipoDeAmbiente;
            var respostaToken = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);

            if (respostaToken is TokenBTGV14 token)
            {
                this.RegistroOnlineCobranca.ChaveAutenticacao3 = token.refresh_token;
                this.RegistroOnlineCobranca.Token = token.access_token;
                this.RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
                return token.access_token;
            }
            else
            {
                // A non-token answer is raised as an exception with its text, leaving the stored
                // fields unchanged.
                throw new Exception(respostaToken.ToString());
            }
        }

        /// <summary>
        /// True only for absolute http or https URIs; Credenciamento uses this to tell a pasted
        /// redirect URL from a stored refresh token.
        /// </summary>
        private bool ehUmaUrlValida(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Reads the code query parameter and returns null when it is absent; it is reached only
        /// after ehUmaUrlValida accepted the value, so new Uri does not throw here.
        /// </summary>
        private string ObterCodeDaUrl(string url)
        {
            // Parse da URL
            Uri myUri = new Uri(url);

            // Obtém os parâmetros da query string
            var queryParameters = System.Web.HttpUtility.ParseQueryString(myUri.Query);

            // Obtém o valor do parâmetro 'code'
            return queryParameters["code"];
        }

        #endregion
    }
}
