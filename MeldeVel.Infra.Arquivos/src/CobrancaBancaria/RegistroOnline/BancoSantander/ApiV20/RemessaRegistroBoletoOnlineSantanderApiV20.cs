/*
 * Registers, queries, changes the due date of and writes off bank slips through a bank's REST API.
 * It turns each DocumentoCobranca into a JSON body, sends it through the shared
 * ComunicadorWebService and writes the parsed answer back onto the same document.
 * ProcessarNoWebService picks the path from ProcessoWebService, and each path first secures an
 * access token. RegistroOnlineCobranca is the shared state: it holds the token and its expiry, the
 * endpoints, the keys and the workspace id kept in ChaveAutenticacao3, which is created once on
 * demand and then reused. Fetching a token repoints the communicator at the token endpoint, so
 * PreencherDadosParaComunicacao must run before each slip request. Two converters turn HTTP
 * answers into success objects or RetornoErroSantanderV20, and the Preencher methods map those
 * onto status, codes, Pix data and error texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV20.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV20
{
    /// <summary>
    /// The class keeps no per-document state of its own beyond the retry flag; everything else
    /// lives in RegistroOnlineCobranca and on each DocumentoCobranca, so one instance works through
    /// a whole batch in a single pass.
    /// </summary>
    public class RemessaRegistroBoletoOnlineSantanderApiV20 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Name of the entry in RegistroOnlineCobranca.ParametrosApi whose value, when present and
        /// non-empty, turns on the webhook fields in the workspace body; the match on Nome is exact
        /// and case-sensitive.
        /// </summary>
        private const string ParametroIdWebhook = "ID DO WEBHOOK";
        /// <summary>
        /// Property name written by reflection in both converters: when the deserialized success
        /// type has a property with this name, it receives the cleaned response text, and types
        /// without it are left as they are.
        /// </summary>
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
        /// <summary>
        /// Set only while AlterarBoleto is re-run after a 401 answer, so a second token failure is
        /// recorded as an error instead of recursing again; the finally block clears it so the next
        /// document may also retry once.
        /// </summary>
        private bool _reenvioAposNovoToken;

        /// <summary>
        /// Pairs the REST communicator with the API descriptor; the communicator's endpoint, keys
        /// and token are filled later, before each request, not here.
        /// </summary>
        public RemessaRegistroBoletoOnlineSantanderApiV20()
        {
            ComunicadorWebService = new RegistroBoletoOnlineSantanderComunicadorApiV20();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineSantanderApiV20();
        }

        /// <summary>
        /// Checks connectivity by fetching a token only, so no slip endpoint is called; a cached
        /// token that has not expired makes the test pass without any request, and a failure
        /// returns the error text in place of the success message.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            var errosToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(errosToken) ? "Teste de comunicação realizado com sucesso!" : errosToken;
        }

        /// <summary>
        /// Builds the same JSON body that processing would send, without sending it, so it can be
        /// inspected. Registration uses the full slip body, while due-date change and write-off
        /// share the short PATCH body; any other process throws with the API code in the message.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    return ObterJsonCorpoApi(documento);
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return ObterJsonCorpoApiAlteracao(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Runs the selected process over every document in
        /// RegistroOnlineCobranca.DocumentosDeCobranca and returns that same list, now carrying
        /// statuses, returned data and errors. Each supported branch first secures a token; if that
        /// fails, the token error is added to each document and no slip request is made.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    {
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (!string.IsNullOrEmpty(erroToken))
                        {
                            // A batch-wide token error marks every document, not just the first
                            // one, so no document in the batch looks untouched.
                            RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                            return RegistroOnlineCobranca.DocumentosDeCobranca;
                        }

                        // The loop works on the live list, so documents are updated in place and
                        // this same list is what the caller gets back.
                        List<DocumentoCobranca> documentosFiosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;
                        foreach (var documentoCobranca in documentosFiosCobranca)
                        {
                            // An empty ChaveAutenticacao3 means no workspace exists yet; a
                            // successful creation stores its id there, so normally only the first
                            // document of the batch triggers this call and later ones skip it.
                            if (string.IsNullOrEmpty(RegistroOnlineCobranca.ChaveAutenticacao3))
                            {
                                var objCorpoWorkspace = ObterJsonCorpoWorkspace(documentoCobranca);
                                // Must follow the token step: ObterEPreencherTokenSeNecessario
                                // points WsBaseUri at the token endpoint, and this copies the
                                // registration endpoint and current token back before the
                                // workspace request.
                                PreencherDadosParaComunicacao();
                                CriarWorkspace(objCorpoWorkspace, documentoCobranca);
                                // Without a workspace id the slip URI cannot be built, so the
                                // batch stops here and the remaining documents are returned
                                // unprocessed; the check looks at any error on this document,
                                // including errors it already carried.
                                if (documentoCobranca.ErrosRegistro.Any()) return documentosFiosCobranca;
                            }

                            var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                            // Keeps the exact body sent, for later display next to the answer; the
                            // null-conditional covers a null body.
                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                            PreencherDadosParaComunicacao();
                            // RegistrarBoleto stores the cleaned answer in JsonRetornoApi and then
                            // applies status and returned fields to this document.
                            RegistrarBoleto(objCorpo, documentoCobranca);
                        }

                        return documentosFiosCobranca;
                    }
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    {
                        var erroTokenConsulta = ObterEPreencherTokenSeNecessario();
                        if (!string.IsNullOrEmpty(erroTokenConsulta))
                        {
                            RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d =>
                                d.ErrosRegistro.Add(erroTokenConsulta));
                            return RegistroOnlineCobranca.DocumentosDeCobranca;
                        }

                        List<DocumentoCobranca> documentosFiosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;
                        foreach (var documentoCobranca in documentosFiosCobranca)
                        {
                            PreencherDadosParaComunicacao();
                            // Queries need no workspace, so this branch only refreshes the
                            // communicator and lets ConsultarBoleto write status and settlement
                            // data onto the document.
                            ConsultarBoleto(documentoCobranca);
                        }

                        return documentosFiosCobranca;
                    }
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    {
                        var erroTokenAlteracao = ObterEPreencherTokenSeNecessario();
                        if (!string.IsNullOrEmpty(erroTokenAlteracao))
                        {
                            RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));
                            return RegistroOnlineCobranca.DocumentosDeCobranca;
                        }

                        List<DocumentoCobranca> documentosFiosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;
                        foreach (var documentoCobranca in documentosFiosCobranca)
                        {
                            // The body depends on ProcessoWebService: a new due date for a
                            // due-date change, or the BAIXAR operation for a write-off.
                            var objCorpo = ObterJsonCorpoApiAlteracao(documentoCobranca);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                            PreencherDadosParaComunicacao();
                            AlterarBoleto(objCorpo, documentoCobranca);
                        }

                        return documentosFiosCobranca;
                    }
                default:
                    // Any other process type raises an exception with the process description, so
                    // nothing is sent for it.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Copies request settings from RegistroOnlineCobranca onto the communicator; it has to run
        /// after every possible token refresh, since the token step rewrites WsBaseUri. The
        /// certificate is cast to X509Certificate2, and the cast throws if another certificate type
        /// is stored.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
        }

        private void RegistrarBoleto(object? objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The workspace id from ChaveAutenticacao3 is part of the path, so registration must
            // come after the workspace step has filled it.
            var uri = $"/workspaces/{RegistroOnlineCobranca.ChaveAutenticacao3}/bank_slips";

            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, uri);

            // Strips the surrounding quotes, escaped and raw line breaks and every backslash, so a
            // JSON payload delivered as an escaped string becomes plain JSON; for example
            // "{\"a\":1}" with its outer quotes becomes {"a":1}. Backslashes inside values are
            // removed as well.
            var jsonRetorno = ((IRestResponse)retorno).Content
                .TrimStart('\"')
                .TrimEnd('\"')
                .Replace("\\n", "")
                .Replace("\n", "")
                .Replace("\\", "");
            // The cleaned text is stored whether the call succeeded or failed, so the answer is
            // available next to the parsed outcome.
            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaResposta(documentoCobranca, retorno);
        }

        private void ConsultarBoleto(DocumentoCobranca documentoCobranca)
        {
            // When the environment does not use production data, the query uses these fixed
            // covenant and our-number values in place of the document's own.
            const string parceiroTeste = "356720";
            const string nsuTeste = "10054325";
            var convenio = RegistroOnlineCobranca.TipoDeAmbiente.UsaDadosDeProducao() ? documentoCobranca.CodigoConvenio : parceiroTeste;
            var nsuCode = RegistroOnlineCobranca.TipoDeAmbiente.UsaDadosDeProducao() ? documentoCobranca.NossoNumero : nsuTeste;
            // The query path joins covenant and our-number with a dot and asks for settlement
            // details through tipoConsulta.
            var uri = $"/bills/{convenio}.{nsuCode}?tipoConsulta=settlement";

            // A GET carries no real payload, so an empty object is passed as the body argument.
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, new object(), uri);

            var jsonRetorno = ((IRestResponse)retorno).Content
                .TrimStart('\"')
                .TrimEnd('\"')
                .Replace("\\n", "")
                .Replace("\n", "")
                .Replace("\\", "");
            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }

        /// <summary>
        /// Creates the billing workspace through POST /workspaces; the answer handler either stores
        /// the new id in ChaveAutenticacao3 or records the error on the document.
        /// </summary>
        private void CriarWorkspace(object? objCorpo, DocumentoCobranca documentoCobranca)
        {
            var uri = "/workspaces";

            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, uri);

            PreencherDadosDaRespostaCredenciar(retorno, documentoCobranca);
        }

        /// <summary>
        /// Uses PATCH on the same bank_slips path as registration; only the body decides whether
        /// the due date changes or the slip is written off.
        /// </summary>
        private void AlterarBoleto(object? objCorpo, DocumentoCobranca documentoCobranca)
        {
            var uri = $"/workspaces/{RegistroOnlineCobranca.ChaveAutenticacao3}/bank_slips";

            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.PATCH, objCorpo, uri);

            var jsonRetorno = ((IRestResponse)retorno).Content
                .TrimStart('\"')
                .TrimEnd('\"')
                .Replace("\\n", "")
                .Replace("\n", "")
                .Replace("\\", "");
            documentoCobranca.JsonRetornoApi = jsonRetorno;

            PreencherDadosDaRespostaCredenciarAlteracao(retorno, documentoCobranca, objCorpo);
        }

        /// <summary>
        /// Maps a PATCH answer onto the document. Success sets the status for the process and adds
        /// a time-stamped note to ErrosRegistro, which here also carries informational messages. A
        /// 401 answer triggers one token refresh and a re-send; other errors add code and message
        /// but leave StatusRegistro unchanged.
        /// </summary>
        private void PreencherDadosDaRespostaCredenciarAlteracao(object retorno, DocumentoCobranca documentoCobranca, object? objCorpo)
        {
            // Converted with ehConsulta false, so a 200 or 201 answer arrives as
            // RetornoSucessoRegistroSantander.
            var respostaConvertida = ConverteRetornoEmResposta(retorno);
            switch (respostaConvertida)
            {
                case RetornoSucessoRegistroSantander:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            return;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            return;
                        default:
                            throw new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para alteraçao de cobrança nesse banco/Layout");
                    }
                case RetornoErroSantanderV20 retornoErro:
                    // Retries only when the converter flagged a 401 and this is not already the
                    // retry, which limits the chain to one re-send per document.
                    if (retornoErro.ErroToken && !_reenvioAposNovoToken)
                    {
                        // Clearing the token makes ObterEPreencherTokenSeNecessario ignore the
                        // cached expiry and ask for a new token.
                        RegistroOnlineCobranca.Token = null;
                        var errosTokenFinal = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(errosTokenFinal))
                        {
                            // The new token is stored on RegistroOnlineCobranca and the token call
                            // changed the base URI, so the communicator is refilled before the
                            // re-send.
                            PreencherDadosParaComunicacao();
                            _reenvioAposNovoToken = true;
                            try
                            {
                                AlterarBoleto(objCorpo, documentoCobranca);
                            }
                            finally
                            {
                                _reenvioAposNovoToken = false;
                            }
                        }
                        else
                        {
                            // When no new token can be obtained, its error is recorded and the
                            // slip's status is left as it was.
                            documentoCobranca.ErrosRegistro.Add(errosTokenFinal);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }

                        return;
                    }

                    // Prefers the first entry of _errors when the list has items and falls back to
                    // the top-level _message; the text is then prefixed with the HTTP status, as
                    // in "400 - message".
                    var message = retornoErro._errors != null && retornoErro._errors.Any()
                                  ? retornoErro._errors.FirstOrDefault()?._message
                                  : retornoErro._message;
                    documentoCobranca.ErrosRegistro.Add(retornoErro._errorCode + " - " + message);

                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
                default:
                    // Any other kind of result is recorded by its text.
                    documentoCobranca.ErrosRegistro.Add(respostaConvertida.ToString());
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
            }
        }

        /// <summary>
        /// Handles the workspace creation answer. Success stores the returned id in
        /// ChaveAutenticacao3, which every later document and every slip URI then uses. Errors name
        /// the beneficiary company and set NaoAlterar; this path makes no token retry.
        /// </summary>
        private void PreencherDadosDaRespostaCredenciar(object retorno, DocumentoCobranca documentoCobranca)
        {
            var respostaConvertida = ConverteRetornoWorkspaceEmResposta(retorno);
            switch (respostaConvertida)
            {
                case RetornoSucessoWorkspaceSantander retornoSucesso:
                    RegistroOnlineCobranca.ChaveAutenticacao3 = retornoSucesso.id;
                    break;
                case RetornoErroSantanderV20 retornoErro:
                    var message = retornoErro._errors != null && retornoErro._errors.Any()
                                  ? retornoErro._errors.FirstOrDefault()?._message
                                  : retornoErro._message;

                    documentoCobranca.ErrosRegistro.Add($"Erro: [{retornoErro._errorCode + " - " + message}] ao registrar o workspace da empresa [{documentoCobranca.Cedente.Nome}]");
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
            }
        }

        /// <summary>
        /// Turns the workspace POST answer into RetornoSucessoWorkspaceSantander on 200 or 201, or
        /// into RetornoErroSantanderV20 carrying the numeric status. It mirrors
        /// ConverteRetornoEmResposta, except that 404 and 422 are grouped with 400 and 403 here, so
        /// a non-JSON body on those codes yields the transport ErrorMessage, not the body text.
        /// </summary>
        private object ConverteRetornoWorkspaceEmResposta(object retorno)
        {
            var resposta = (IRestResponse)retorno;
            switch ((int)resposta.StatusCode)
            {
                // Only 200 and 201 count as success; a 204, for example, falls to the default
                // branch and is treated as an error.
                case 200 or 201:
                    {
                        var jsonFormatado = resposta.Content
                            .TrimStart('\"')
                            .TrimEnd('\"')
                            .Replace("\\n", "")
                            .Replace("\\", "");

                        var retSan = JsonConvert.DeserializeObject<RetornoSucessoWorkspaceSantander>(jsonFormatado);
                        // Saves the cleaned JSON on the result when its type has a JsonRetorno
                        // property; the null-conditional skips types without one.
                        var propriedadeDeJson = retSan.GetType().GetProperty(PropriedadeJsonRetornoConsulta);
                        propriedadeDeJson?.SetValue(retSan, jsonFormatado);
                        return retSan;
                    }
                case 400 or 403 or 404 or 422:
                    {
                        var retornoErroSantander = new RetornoErroSantanderV20();
                        // The body is parsed as JSON only when it is non-empty and contains a
                        // brace; otherwise the RestSharp ErrorMessage becomes the message.
                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            var jsonFormatado = resposta.Content
                                .TrimStart('\"')
                                .TrimEnd('\"')
                                .Replace("\\n", "")
                                .Replace("\\", "");

                            retornoErroSantander = JsonConvert.DeserializeObject<RetornoErroSantanderV20>(jsonFormatado);
                            retornoErroSantander.JsonRetorno = jsonFormatado;
                        }
                        else
                        {
                            retornoErroSantander._message = resposta.ErrorMessage;
                        }

                        // The numeric HTTP status overwrites any errorCode parsed from the body,
                        // so error texts built from _errorCode start with the HTTP code.
                        retornoErroSantander._errorCode = ((int)resposta.StatusCode).ToString();
                        return retornoErroSantander;
                    }
                case 401:
                    {
                        var retornoErroSantander = new RetornoErroSantanderV20();
                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            var jsonFormatado = resposta.Content
                                .TrimStart('\"')
                                .TrimEnd('\"')
                                .Replace("\\n", "")
                                .Replace("\\", "");

                            retornoErroSantander = JsonConvert.DeserializeObject<RetornoErroSantanderV20>(jsonFormatado);
                            retornoErroSantander.JsonRetorno = jsonFormatado;
                        }
                        else
                        {
                            retornoErroSantander._message = resposta.ErrorMessage;
                        }

                        // ErroToken marks an authentication failure;
                        // PreencherDadosDaRespostaCredenciarAlteracao reads it to decide on a
                        // token refresh.
                        retornoErroSantander.ErroToken = true;
                        retornoErroSantander._errorCode = ((int)resposta.StatusCode).ToString();
                        return retornoErroSantander;
                    }
                default:
                    {
                        var retornoErroSantander = new RetornoErroSantanderV20();
                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            var jsonFormatado = resposta.Content
                                .TrimStart('\"')
                                .TrimEnd('\"')
                                .Replace("\\n", "")
                                .Replace("\\", "");

                            retornoErroSantander = JsonConvert.DeserializeObject<RetornoErroSantanderV20>(jsonFormatado);
                            retornoErroSantander.JsonRetorno = jsonFormatado;
                        }
                        else
                        {
                            // In the default branch a non-JSON body is kept as the message itself,
                            // so plain-text answers still reach the document's error list.
                            var jsonFormatado = resposta.Content
                                .TrimStart('\"')
                                .TrimEnd('\"')
                                .Replace("\\n", "")
                                .Replace("\\", "");

                            retornoErroSantander._message = jsonFormatado ?? resposta.ErrorMessage;
                            retornoErroSantander.JsonRetorno = jsonFormatado;
                        }

                        retornoErroSantander._errorCode = ((int)resposta.StatusCode).ToString();
                        return retornoErroSantander;
                    }
            }
        }

        /// <summary>
        /// Writes a registration answer onto the document. On success each returned field (barcode,
        /// digitable line, Pix QR code, QR URL, transaction id) replaces the document's value only
        /// when non-empty and different, so a blank field never erases local data, and the status
        /// becomes Confirmado. On error the message is added and the status set to NaoAlterar, with
        /// no token retry.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaConvertida = ConverteRetornoEmResposta(retorno);
            switch (respostaConvertida)
            {
                case RetornoSucessoRegistroSantander retornoSucesso:
                    if (!string.IsNullOrEmpty(retornoSucesso.BarCode) && retornoSucesso.BarCode != documentoCobranca.CodigoDeBarras)
                        documentoCobranca.CodigoDeBarras = retornoSucesso.BarCode;
                    if (!string.IsNullOrEmpty(retornoSucesso.DigitableLine) && retornoSucesso.DigitableLine != documentoCobranca.LinhaDigitavel)
                        documentoCobranca.LinhaDigitavel = retornoSucesso.DigitableLine;
                    if (!string.IsNullOrEmpty(retornoSucesso.QrCodePix) && retornoSucesso.QrCodePix != documentoCobranca.QrCodePix)
                        documentoCobranca.QrCodePix = retornoSucesso.QrCodePix;
                    if (!string.IsNullOrEmpty(retornoSucesso.QrCodeUrl) && retornoSucesso.QrCodeUrl != documentoCobranca.LinkUrlPix)
                        documentoCobranca.LinkUrlPix = retornoSucesso.QrCodeUrl;
                    if (!string.IsNullOrEmpty(retornoSucesso.TxId) && retornoSucesso.TxId != documentoCobranca.TxIdPix)
                        documentoCobranca.TxIdPix = retornoSucesso.TxId;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    break;
                case RetornoErroSantanderV20 retornoErro:
                    var message = retornoErro._errors != null && retornoErro._errors.Any()
                        ? retornoErro._errors.FirstOrDefault()?._message
                        : retornoErro._message;

                    documentoCobranca.ErrosRegistro.Add(retornoErro._errorCode + " - " + message);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
            }
        }

        /// <summary>
        /// Shared converter for registration, query and alteration answers. ehConsulta selects the
        /// success type: RetornoSucessoConsultaSantanderV20 for queries,
        /// RetornoSucessoRegistroSantander otherwise. Non-success codes produce
        /// RetornoErroSantanderV20 with the numeric status in _errorCode, and 401 also sets
        /// ErroToken.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno, bool ehConsulta = false)
        {
            var resposta = (IRestResponse)retorno;
            switch ((int)resposta.StatusCode)
            {
                case 200 or 201:
                    {
                        var jsonFormatado = resposta.Content
                            .TrimStart('\"')
                            .TrimEnd('\"')
                            .Replace("\\n", "")
                            .Replace("\\", "");

                        object retSan;
                        if (ehConsulta)
                            retSan = JsonConvert.DeserializeObject<RetornoSucessoConsultaSantanderV20>(jsonFormatado);
                        else
                            retSan = JsonConvert.DeserializeObject<RetornoSucessoRegistroSantander>(jsonFormatado);

                        var propriedadeDeJson = retSan.GetType().GetProperty(PropriedadeJsonRetornoConsulta);
                        propriedadeDeJson?.SetValue(retSan, jsonFormatado);
                        return retSan;
                    }
                // Unlike the workspace converter, 404 and 422 are not listed here and go through
                // the default branch, where a non-JSON body becomes the message.
                case 400 or 403:
                    {
                        var retornoErroSantander = new RetornoErroSantanderV20();
                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            var jsonFormatado = resposta.Content
                                .TrimStart('\"')
                                .TrimEnd('\"')
                                .Replace("\\n", "")
                                .Replace("\\", "");

                            retornoErroSantander = JsonConvert.DeserializeObject<RetornoErroSantanderV20>(jsonFormatado);
                            retornoErroSantander.JsonRetorno = jsonFormatado;
                        }
                        else
                        {
                            retornoErroSantander._message = resposta.ErrorMessage;
                        }

                        retornoErroSantander._errorCode = ((int)resposta.StatusCode).ToString();
                        return retornoErroSantander;
                    }
                case 401:
                    {
                        var retornoErroSantander = new RetornoErroSantanderV20();
                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            var jsonFormatado = resposta.Content
                                .TrimStart('\"')
                                .TrimEnd('\"')
                                .Replace("\\n", "")
                                .Replace("\\", "");

                            retornoErroSantander = JsonConvert.DeserializeObject<RetornoErroSantanderV20>(jsonFormatado);
                            retornoErroSantander.JsonRetorno = jsonFormatado;
                        }
                        else
                        {
                            retornoErroSantander._message = resposta.ErrorMessage;
                        }

                        retornoErroSantander.ErroToken = true;
                        retornoErroSantander._errorCode = ((int)resposta.StatusCode).ToString();
                        return retornoErroSantander;
                    }
                default:
                    {
                        var retornoErroSantander = new RetornoErroSantanderV20();
                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            var jsonFormatado = resposta.Content
                                .TrimStart('\"')
                                .TrimEnd('\"')
                                .Replace("\\n", "")
                                .Replace("\\", "");

                            retornoErroSantander = JsonConvert.DeserializeObject<RetornoErroSantanderV20>(jsonFormatado);
                            retornoErroSantander.JsonRetorno = jsonFormatado;
                        }
                        else
                        {
                            var jsonFormatado = resposta.Content
                                .TrimStart('\"')
                                .TrimEnd('\"')
                                .Replace("\\n", "")
                                .Replace("\\", "");

                            retornoErroSantander._message = jsonFormatado ?? resposta.ErrorMessage;
                            retornoErroSantander.JsonRetorno = jsonFormatado;
                        }

                        retornoErroSantander._errorCode = ((int)resposta.StatusCode).ToString();
                        return retornoErroSantander;
                    }
            }
        }

        /// <summary>
        /// Maps a query answer to the document's status and, for settled slips, fills
        /// OcorrenciaCobranca with payment data. The status from ObterStatusRetornoBoleto is then
        /// adjusted, and an error answer adds code and message and sets NaoAlterar.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaConvertida = ConverteRetornoEmResposta(retorno, true);
            switch (respostaConvertida)
            {
                case RetornoSucessoConsultaSantanderV20 retornoSucesso:
                    {
                        var consultaSantander = retornoSucesso;
                        if (consultaSantander == null) return;
                        documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(consultaSantander);
                        // An unrecognized bank status (NaoAlterar) is folded into Cancelado
                        // together with real cancellations, and the bank's status text is added so
                        // the reason stays visible.
                        if (documentoCobranca.StatusRegistro is StatusDeBoletoEnum.Cancelado or StatusDeBoletoEnum.NaoAlterar)
                        {
                            documentoCobranca.ErrosRegistro.Add($"Boleto: {consultaSantander.status}");
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                        }

                        if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                        {
                            // The document's TipoDataBaixa is compared with the integer value of
                            // DataDaOcorrencia to choose which date becomes the occurrence date.
                            var tipoDataBaixaArquivo = TipoDataBaixaRetornoEnum.DataDaOcorrencia.To<int>();
                            // Fallback date: the slip's dueDate converted from yyyy-MM-dd to
                            // dd/MM/yyyy, or today when dueDate is empty.
                            var dataFormatadaDataDeCredito = !string.IsNullOrEmpty(consultaSantander.dueDate) ? consultaSantander.dueDate.ConverteStringParaData("yyyy-MM-dd").ToString("dd/MM/yyyy") : DateTime.Today.ToString("dd/MM/yyyy");
                            // When TipoDataBaixa differs from DataDaOcorrencia the due-date
                            // fallback is used; when it matches, the first settlement's
                            // settlementDate is used, which is null if no settlement data came
                            // back.
                            var dataPagamento = documentoCobranca.TipoDataBaixa != tipoDataBaixaArquivo ? dataFormatadaDataDeCredito : consultaSantander.settlementData?.FirstOrDefault()?.settlementDate?.ToString("dd/MM/yyyy");
                            var dataCredito = consultaSantander.settlementData?.FirstOrDefault()?.settlementCreditDate?.ToString("dd/MM/yyyy");
                            // A write-off through Pix may come without a settlement credit date;
                            // in that case both dates are taken from the first write-off entry.
                            if (VerificarBaixaPorPix(consultaSantander) && dataCredito == null)
                            {
                                dataPagamento = dataCredito = consultaSantander.writeOffData?.FirstOrDefault()?.writeOffDate?.ToString("dd/MM/yyyy");
                            }
                            // The occurrence is tagged with the bank code and flagged as a
                            // payment, then identifiers and Pix data are copied from the document.
                            documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                            documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                            documentoCobranca.OcorrenciaCobranca.DataCredito = dataCredito;
                            documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataPagamento;
                            // This same fixed code is set for every settlement recorded here,
                            // whether the bank reported settled, partially settled or a Pix
                            // write-off.
                            documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                            // Amounts come only from the first settlement entry; when there is
                            // none, the amount fields keep whatever values they already had.
                            var liquidacao = consultaSantander.settlementData?.FirstOrDefault();
                            if (liquidacao != null)
                            {
                                documentoCobranca.OcorrenciaCobranca.ValorPago = liquidacao.settlementValue;
                                documentoCobranca.OcorrenciaCobranca.ValorJurosPago = liquidacao.interestValue;
                                documentoCobranca.OcorrenciaCobranca.ValorDesconto = liquidacao.discountValue;
                                documentoCobranca.OcorrenciaCobranca.ValorCredito = liquidacao.settlementCreditedValue;
                            }
                            documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                            documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                            documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                            documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                            documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                            documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                            documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                            documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"Liquidação Cobrança {documentoCobranca.NossoNumero}";
                        }

                        if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Confirmado)
                        {
                            //SE POR QUALQUER MOTIVO ELE VOLTOU EM CONFIRMADO COM ERRO, SETA OS STATUS PARA CONFIRMADO 
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                        }
                        break;
                    }
                // A 401 on a query is recorded like any other error and is not retried.
                case RetornoErroSantanderV20 retornoErro:
                    {
                        var message = retornoErro._errors != null && retornoErro._errors.Any()
                            ? retornoErro._errors.FirstOrDefault()?._message
                            : retornoErro._message;

                        documentoCobranca.ErrosRegistro.Add(retornoErro._errorCode + " - " + message);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        break;
                    }
            }
        }

        /// <summary>
        /// Translates the bank's status text, compared in upper case, into StatusDeBoletoEnum. The
        /// guarded BAIXADO case must stay above the plain one: a write-off without a Pix
        /// description means cancellation, while a Pix write-off counts as paid. Any other text
        /// yields NaoAlterar.
        /// </summary>
        public StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoSucessoConsultaSantanderV20 retornoApi)
        {
            var verificador = VerificarBaixaPorPix(retornoApi);
            switch (retornoApi.status.ToUpper())
            {
                case "ATIVO":
                    return StatusDeBoletoEnum.Confirmado;
                case "BAIXADO" when !verificador:
                    return StatusDeBoletoEnum.Cancelado;
                case "BAIXADO":
                case "LIQUIDADO":
                case "LIQUIDADO PARCIALMENTE":
                    return StatusDeBoletoEnum.Baixado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// True only when the first write-off entry's description equals one of the two texts
        /// exactly, letter case included; a missing list, entry or description gives false, since
        /// the list holds no null.
        /// </summary>
        public bool VerificarBaixaPorPix(RetornoSucessoConsultaSantanderV20 retornoApi)
        {
            var descricoesPix = new List<string>
            {
                "BAIXA DE PAGAMENTO VIA PIX",
                "Via Pagamento Pix",
            };
            var veriricador = descricoesPix.Contains(retornoApi.writeOffData?.FirstOrDefault()?.writeOffDescription);
            return veriricador;
        }

        /// <summary>
        /// Builds the PATCH body: covenant and our-number identify the slip, then either the new
        /// dueDate as yyyy-MM-dd for a due-date change or operation BAIXAR for a write-off. For any
        /// other process only the two identifying fields are present.
        /// </summary>
        public object? ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                ["covenantCode"] = PreencherConvenio(documentoCobranca),
                ["bankNumber"] = documentoCobranca.NossoNumero,
            };

            if (ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento)
                objCorpo.Add("dueDate", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd"));

            if (ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca)
                objCorpo.Add("operation", "BAIXAR");

            return objCorpo;
        }

        /// <summary>
        /// Builds the workspace creation body: type BILLING, a description of "W_Cobrança "
        /// followed by the beneficiary's document number without symbols, and one covenant. The
        /// slip and Pix webhook flags and the webhook URL, whose last segment is the configured id,
        /// are added only when the ID DO WEBHOOK parameter has a value.
        /// </summary>
        public object? ObterJsonCorpoWorkspace(DocumentoCobranca documentoCobranca)
        {
            // With a null Cedente or document number, the description is just the prefix with its
            // trailing space.
            var descricaoAltoDeFatura = "W_Cobrança " + documentoCobranca.Cedente?.CnpjCpf?.RemovaSimbolos();
            var idWebHook = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome == ParametroIdWebhook)?.Valor;
            var objCorpo = new JsonObject
            {
                ["type"] = "BILLING",
                ["description"] = descricaoAltoDeFatura,
            };

            // covenants is a list holding a single object with the seven-character covenant from
            // PreencherConvenio.
            var covenantsAux = new List<JsonObject>
            {
                new JsonObject
                {
                    ["code"] = PreencherConvenio(documentoCobranca)
                }
            };
            objCorpo.Add("covenants", covenantsAux);

            if (string.IsNullOrEmpty(idWebHook))
                return objCorpo;

            objCorpo.Add("bankSlipBillingWebhookActive", true);
            objCorpo.Add("pixBillingWebhookActive", true);
            objCorpo.Add("webhookURL", $"https://cobranca-webhook.example/api/{idWebHook}");
            return objCorpo;
        }

        /// <summary>
        /// Pads the covenant to 20 characters with zeros and keeps positions 13 to 19, that is the
        /// last seven characters for codes of up to 20; for example "1234567890" becomes
        /// "00000000001234567890" and yields "4567890", and "123" yields "0000123".
        /// </summary>
        private string PreencherConvenio(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.CodigoConvenio.PadLeft(20, '0').Substring(13, 7);
        }

        /// <summary>
        /// Builds the registration body. In the Teste environment nsuCode gets a TST prefix and
        /// environment is TESTE; every other environment sends the plain our-number and PRODUCAO.
        /// The query path decides through UsaDadosDeProducao instead. Helper methods add discounts,
        /// fine, interest, deduction and Pix only when the document has matching data.
        /// </summary>
        private object? ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            string nsuCode = RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
                 ? $"TST{documentoCobranca.NossoNumero}"
                 : documentoCobranca.NossoNumero;

            string environment = RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
                ? "TESTE"
                : "PRODUCAO";

            // nsuDate is the slip generation date, while issueDate below is the document date.
            var objCorpo = new JsonObject
            {
                ["nsuCode"] = nsuCode,
                ["nsuDate"] = documentoCobranca.DataGeracaoBoleto.ConverteDataParaString("yyyy-MM-dd"),
                ["environment"] = environment,
                ["covenantCode"] = PreencherConvenio(documentoCobranca),
                ["clientNumber"] = documentoCobranca.NumeroDocumento.RemovaSimbolos(),
            };
            PreencherPagador(documentoCobranca, objCorpo);
            PreencherBeneficiario(documentoCobranca, objCorpo);
            objCorpo.Add("bankNumber", documentoCobranca.NossoNumero);
            objCorpo.Add("dueDate", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd"));
            objCorpo.Add("issueDate", documentoCobranca.DataDocumento.ConverteDataParaString("yyyy-MM-dd"));
            // Amounts go through FormatarValor, so 150 becomes "150.00" and zero becomes "0".
            objCorpo.Add("nominalValue", FormatarValor(documentoCobranca.ValorDocumento));
            objCorpo.Add("documentKind", ObterEspeciaDeDocumento(documentoCobranca));
            PreencherDescontos(documentoCobranca, objCorpo);
            PreencherMulta(documentoCobranca, objCorpo);
            PreencherJuros(documentoCobranca, objCorpo);
            PreencherAbatimento(documentoCobranca, objCorpo);
            PreencherProtesto(documentoCobranca, objCorpo);
            objCorpo.Add("paymentType", "REGISTRO");
            PreencherDadosPix(documentoCobranca, objCorpo);
            // Only one message line is sent: Demonstrativo cut to 100 characters.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
                objCorpo.Add("messages", new List<string> { documentoCobranca.Demonstrativo.MaxLength(100) });
            return objCorpo;
        }

        /// <summary>
        /// Adds the payer object. The postal code loses its hyphen, is left-padded with zeros to
        /// eight digits and is rebuilt as five digits, a hyphen and three digits; for example
        /// "1234567" gives "01234-567". Name and address are cut to 40 characters, neighborhood to
        /// 30 and city to 20, after symbols and accents are removed.
        /// </summary>
        private void PreencherPagador(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var cep = documentoCobranca.Sacado?.Cep.Replace("-", "").PadLeft(8, '0').Substring(0, 5);
            var cepTreco = documentoCobranca.Sacado?.Cep.Replace("-", "").PadLeft(8, '0').Substring(5, 3);
            var dadosPagador = new JsonObject
            {
                ["documentType"] = ObterTipoInscricao(documentoCobranca.Sacado.TipoDeInscricao),
                ["documentNumber"] = documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                ["name"] = documentoCobranca.Sacado?.Nome?.RemovaSimbolos()?.RemoverAcentos().MaxLength(40),
                ["address"] = documentoCobranca.Sacado?.Endereco?.RemovaSimbolos()?.RemoverAcentos().MaxLength(40),
                ["neighborhood"] = documentoCobranca.Sacado?.BairroDoFavorecido?.RemovaSimbolos()?.RemoverAcentos().MaxLength(30),
                ["city"] = documentoCobranca.Sacado?.Cidade?.RemovaSimbolos()?.RemoverAcentos().MaxLength(20),
                ["state"] = documentoCobranca.Sacado?.Uf,
                ["zipCode"] = $"{cep}-{cepTreco}",
            };
            objCorpo.Add("payer", dadosPagador);
        }

        /// <summary>
        /// Adds only the beneficiary's document type, document number and name cut to 40
        /// characters.
        /// </summary>
        private void PreencherBeneficiario(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var dadosBeneficiario = new JsonObject
            {
                ["documentType"] = ObterTipoInscricao(documentoCobranca.Cedente.TipoDeInscricao),
                ["documentNumber"] = documentoCobranca.Cedente?.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                ["name"] = documentoCobranca.Cedente?.Nome?.RemovaSimbolos()?.RemoverAcentos().MaxLength(40)
            };
            objCorpo.Add("beneficiary", dadosBeneficiario);
        }

        /// <summary>
        /// Sends up to three discounts, taken from Desconto messages destined for BoletoERemessa or
        /// Remessa and ordered by Codigo, as discountOne, discountTwo and discountThree, each with
        /// a value and a yyyy-MM-dd limit date. The type is VALOR_DATA_FIXA; a fourth or later
        /// message is ignored, and with no message the discount key is left out.
        /// </summary>
        private void PreencherDescontos(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var tiposDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var descontos = new JsonObject();
            var descontosOrdenados = documentoCobranca.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && tiposDestino.Contains(x.DestinoEnum))
                .OrderBy(x => x.Codigo).ToList();
            if (!descontosOrdenados.Any()) return;
            var desconto = descontosOrdenados.FirstOrDefault();
            if (desconto == null) return;
            descontos.Add("type", "VALOR_DATA_FIXA");
            var descontoUm = new JsonObject
            {
                ["value"] = FormatarValor(desconto.Valor),
                ["limitDate"] = desconto.Data.ConverteDataParaString("yyyy-MM-dd")
            };
            descontos.Add("discountOne", descontoUm);
            // Each further step stops as soon as no next message exists, so discountTwo appears
            // only with two or more messages and discountThree only with three or more.
            var descontoDois = descontosOrdenados.Skip(1).FirstOrDefault();
            if (descontoDois == null)
            {
                objCorpo.Add("discount", descontos);
                return;
            }

            var descontoDoisAux = new JsonObject
            {
                ["value"] = FormatarValor(descontoDois.Valor),
                ["limitDate"] = descontoDois.Data.ConverteDataParaString("yyyy-MM-dd")
            };
            descontos.Add("discountTwo", descontoDoisAux);
            var descontoTres = descontosOrdenados.Skip(2).FirstOrDefault();
            if (descontoTres == null)
            {
                objCorpo.Add("discount", descontos);
                return;
            }

            var descontoTresAux = new JsonObject
            {
                ["value"] = FormatarValor(descontoTres.Valor),
                ["limitDate"] = descontoTres.Data.ConverteDataParaString("yyyy-MM-dd")
            };
            descontos.Add("discountThree", descontoTresAux);
            objCorpo.Add("discount", descontos);
        }

        /// <summary>
        /// Only the first Multa message with a matching destination is used; its Percentual and
        /// DiasAplicar become finePercentage and fineQuantityDays.
        /// </summary>
        private void PreencherMulta(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var tiposDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var multa = documentoCobranca.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Multa && tiposDestino.Contains(f.DestinoEnum));
            if (multa == null) return;
            objCorpo.Add("finePercentage", FormatarValor(multa.Percentual));
            objCorpo.Add("fineQuantityDays", multa.DiasAplicar);
        }

        /// <summary>
        /// Uses the first Juros message with a matching destination and sends only its Percentual,
        /// as interestPercentage.
        /// </summary>
        private void PreencherJuros(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var tiposDestino = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var juros = documentoCobranca.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Juros && tiposDestino.Contains(f.DestinoEnum));
            if (juros != null)
            {
                objCorpo.Add("interestPercentage", FormatarValor(juros.Percentual));
            }
        }

        /// <summary>
        /// A zero deduction leaves deductionValue out; any other value is sent, and FormatarValor
        /// turns a negative one into "0".
        /// </summary>
        private void PreencherAbatimento(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            if (documentoCobranca.ValorAbatimento == 0) return;
            objCorpo.Add("deductionValue", FormatarValor(documentoCobranca.ValorAbatimento));
        }

        /// <summary>
        /// Chooses protestType in three steps: business or calendar days from ProtestoDiasUteis,
        /// SEM_PROTESTO when ProtestoNegativacao is NaoProtestar, then an override from a Protesto
        /// message if one exists, which can turn SEM_PROTESTO back into a day-count type.
        /// protestQuantityDays is left out only for SEM_PROTESTO with zero days; SEM_PROTESTO with
        /// DiasProtesto 5 still sends 5.
        /// </summary>
        private void PreencherProtesto(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var tipoDeProtesto = documentoCobranca.ProtestoDiasUteis ? "DIAS_UTEIS" : "DIAS_CORRIDOS";
            var diasProtesto = documentoCobranca.DiasProtesto;
            if (documentoCobranca.ProtestoNegativacao == TipoProtestoNegativacaoEnum.NaoProtestar)
                tipoDeProtesto = "SEM_PROTESTO";
            PreencherProtestoParceiroSeNecessario(documentoCobranca, ref tipoDeProtesto, ref diasProtesto);

            objCorpo.Add("protestType", tipoDeProtesto);
            if (diasProtesto == 0 && tipoDeProtesto == "SEM_PROTESTO")
                return;
            objCorpo.Add("protestQuantityDays", diasProtesto);
        }

        /// <summary>
        /// Takes the first Protesto message of any destination, unlike the discount, fine and
        /// interest filters. Its CodigoInstrucao, converted to int, is read as
        /// TipoProtestoNegativacaoEnum: ProtestarEmDiaUteis gives DIAS_UTEIS, any other value
        /// DIAS_CORRIDOS, and DiasAplicar replaces the day count.
        /// </summary>
        private void PreencherProtestoParceiroSeNecessario(DocumentoCobranca documentoCobranca, ref string tipoProtesto, ref int diasProtesto)
        {
            var mensagem = documentoCobranca.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Protesto).FirstOrDefault();
            if (mensagem == null) return;

            var tipo = (TipoProtestoNegativacaoEnum)mensagem.CodigoInstrucao.To<int>();
            diasProtesto = mensagem.DiasAplicar;

            tipoProtesto = tipo == TipoProtestoNegativacaoEnum.ProtestarEmDiaUteis ? "DIAS_UTEIS" : "DIAS_CORRIDOS";
        }

        /// <summary>
        /// Adds the Pix key only when TipoChavePix is non-zero and ChavePix is filled. Key types 2
        /// and 4 are sent as typed; all others lose symbols and spaces, and type 1 also gets a
        /// leading plus sign. The key is cut to 77 characters, and txId, when present, to 35.
        /// </summary>
        private void PreencherDadosPix(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            if (documentoCobranca.TipoChavePix == 0 || string.IsNullOrEmpty(documentoCobranca.ChavePix)) return;

            var chavePix = documentoCobranca.TipoChavePix is 2 or 4
                ? documentoCobranca.ChavePix
                : documentoCobranca.ChavePix?.RemovaSimbolos().RemovaEspacos();

            if (documentoCobranca.TipoChavePix == 1)
                chavePix = $"{'+'}{chavePix}";

            var dadosPix = new JsonObject
            {
                ["type"] = ObterTipoDeChave(documentoCobranca),
                ["dictKey"] = chavePix.MaxLength(77)
            };
            objCorpo.Add("key", dadosPix);
            if (!string.IsNullOrEmpty(documentoCobranca.TxIdPix))
                objCorpo.Add("txId", documentoCobranca.TxIdPix?.MaxLength(35));
        }

        /// <summary>
        /// Maps TipoChavePix to the API's key type names; any value not listed becomes EVP.
        /// </summary>
        private string ObterTipoDeChave(DocumentoCobranca documentoCobranca)
        {
            switch (documentoCobranca.TipoChavePix)
            {
                case (int)TipoChavePixEnum.ChaveCpfCnpj:
                    // A key longer than 11 characters, without symbols and spaces, is treated as a
                    // CNPJ, and 11 or fewer as a CPF.
                    return documentoCobranca.ChavePix.RemovaSimbolos().RemovaEspacos().Length > 11 ? "CNPJ" : "CPF";
                case (int)TipoChavePixEnum.ChaveTelefone:
                    return "CELULAR";
                case (int)TipoChavePixEnum.ChaveEmail:
                    return "EMAIL";
                default:
                    return "EVP";
            }
        }

        /// <summary>
        /// Only Cnpj maps to CNPJ; every other inscription type is sent as CPF.
        /// </summary>
        private string ObterTipoInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "CNPJ";
                default:
                    return "CPF";
            }
        }

        /// <summary>
        /// Looks up TipoDocumento in the table for the layout; a code missing from the table gives
        /// a default pair with a null Value, which becomes OUTROS.
        /// </summary>
        private string ObterEspeciaDeDocumento(DocumentoCobranca doc)
        {
            var deParaEspecie = ObterDeParaEspecieDocApi();
            var especie = deParaEspecie.FirstOrDefault(x => x.Key == doc.TipoDocumento);
            return especie.Value ?? "OUTROS";
        }

        /// <summary>
        /// A layout code containing CNAB400 in any letter case selects the 400 table; every other
        /// layout code uses the 240 table.
        /// </summary>
        private Dictionary<string, string> ObterDeParaEspecieDocApi()
        {
            var codBoleto = this.RegistroOnlineCobranca.LayoutCodigo.ToUpper().Contains("CNAB400");
            return codBoleto ? ObterEspecieDocumento400DocApi() :
                ObterEspecieDocumento240DocApi();
        }

        private Dictionary<string, string> ObterEspecieDocumento240DocApi()
        {
            return new Dictionary<string, string>
            {
                { "02", "DUPLICATA_MERCANTIL" },
                { "04", "DUPLICATA_SERVICO" },
                { "12", "NOTA_PROMISSORIA" },
                { "13", "NOTA_PROMISSORIA_RURAL" },
                { "17", "RECIBO" },
                { "20", "APOLICE_SEGURO" },
                { "31", "BOLETO_CARTAO_CREDITO" },
                { "32", "BOLETO_PROPOSTA" },
                { "33", "BOLETO_DEPOSITO_APORTE" },
                { "97", "CHEQUE" },
                { "98", "NOTA_PROMISSORIA_DIRETA" },
                { "99", "OUTROS" }
            };
        }

        /// <summary>
        /// In this table codes 02 and 06 both map to NOTA_PROMISSORIA.
        /// </summary>
        private Dictionary<string, string> ObterEspecieDocumento400DocApi()
        {
            return new Dictionary<string, string>
            {
                { "01", "DUPLICATA_MERCANTIL" },
                { "02", "NOTA_PROMISSORIA" },
                { "03", "APOLICE_SEGURO" },
                { "05", "RECIBO" },
                { "06", "NOTA_PROMISSORIA" },
                { "08", "BOLETO_PROPOSTA" },
                { "19", "BOLETO_CARTAO_CREDITO" },
            };
        }

        /// <summary>
        /// Formats with the given number of decimals and swaps a comma for a dot, so the output is
        /// the same whatever the current culture's decimal separator is; for example 12.5 gives
        /// "12.50", or "12,50" before the swap. Zero and negative values give "0".
        /// </summary>
        private static string FormatarValor(decimal valor, int casasDecimais = 2)
        {
            return valor > 0
                 ? valor.ToString($"F{casasDecimais}").Replace(",", ".")
                 : 0.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns null when a usable token exists or a new one was stored, and otherwise the error
        /// text from the token call. A token is reused only while it is non-empty and ValidadeToken
        /// lies in the future. Fetching points WsBaseUri at WsUriToken, which is why callers refill
        /// the communicator afterwards.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) && RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            var objRetorno = ComunicadorWebService.ObterToken();
            var tipoRetorno = objRetorno.GetType();
            // ObterToken returns either TokenSantanderApi or some other object; any other object
            // is turned into text and handed back as the error.
            if (tipoRetorno != typeof(TokenSantanderApi))
            {
                return objRetorno.ToString();
            }

            var tokenSantander = (TokenSantanderApi)objRetorno;
            RegistroOnlineCobranca.Token = tokenSantander.access_token;
            // Expiry is now plus expires_in seconds; for example 900 gives a token valid for
            // fifteen minutes from this moment.
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenSantander.expires_in);
            return null;
        }

        /// <summary>
        /// Returns the shared RegistroOnlineCobranca unchanged; results were already written onto
        /// its documents during processing, so the response argument is not read.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// Credentialing always throws here; workspace creation happens inside the registration
        /// path instead.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
