/*
 * Registers, queries, changes and cancels Pix due-date charges over HTTP, one charge document at a
 * time, and writes each outcome back onto that document. ProcessarNoWebService picks the flow from
 * ProcessoWebService. It first makes sure a valid token exists, then for each document it builds a
 * JSON body with SimpleJson, refills the communicator settings and sends a PUT, GET or PATCH. A
 * flow-specific handler then turns the RestSharp response into a success or error object and
 * updates status, QR code, txid, messages and, on settlement, the payment occurrence. Token and
 * expiry live on RegistroOnlineCobranca and are shared by every document in a run. A token error
 * in any response clears the token, renews it and repeats the same request for that document.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.PixV10
{
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.PixV10.Retornos;
    using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
    using MeldeVel.Infra.Tipos.Extensoes;
    using Newtonsoft.Json;
    using SimpleJson;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;


    /// <summary>
    /// Implementa interfaces adapatadoras da API para o Processamento online com base em MeldeVel.Infra.Arquivos. Essa classe trata especificadamente mensagens no layout PixV10 do Banco Santander.
    /// </summary>
    public class RemessaRegistroPixBancoSantanderV10 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Name of the property that ConverteRetornoEmResposta looks up by reflection on the
        /// success type. If the property is renamed there, the cleaned body is silently no longer
        /// stored on the parsed object.
        /// </summary>
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
        /// <summary>
        /// Construtor da classe
        /// </summary>
        public RemessaRegistroPixBancoSantanderV10()
        {
            // The communicator is created once and reused for every request of this instance. Its
            // token, base URI, keys and certificate are overwritten by
            // ObterEPreencherTokenSeNecessario and PreencherDadosParaComunicacao, so its state at
            // any moment depends on which of the two ran last.
            this.ComunicadorWebService = new RegistroOnlinePixBancoSantanderComunicadorV10();
            this.RegistroOnlineCobrancaApi = new RegistroOnlinePixBancoSantanderApiV10();
        }

        /// <summary>
        /// Retorna o Json Para visualização
        /// </summary>
        /// <param name="documento"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            // Builds the same body the send loop would build for the current process, without
            // sending it. A query sends no body, so ConsultarPixCobranca falls to the default case
            // and throws, like any other unsupported process.
            switch (this.ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    return this.ObterJsonCorpoApi(documento);
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return this.ObterJsonCorpoAlteracaoApi(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(this.ProcessoWebService, this.RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Ação que envia o documento para a API, ou faz alguma ação na api
        /// </summary>
        /// <returns></returns>
        protected internal override object ProcessarNoWebService()
        {
            // One variable is reused by the three flows; a null or empty value means the token is
            // usable and the loop may start.
            string erroNoToken;
            switch (this.ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    // Registration, query and change each check the token once before the loop; a
                    // token failure marks every charge with the same error and nothing is sent.
                    erroNoToken = this.ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroNoToken))
                    {
                        // Only the message is added here; StatusRegistro is left as it was, and
                        // the list is returned at once without any HTTP call per document.
                        this.RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroNoToken));
                        return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    foreach (var documentoCobranca in this.RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        object objCorpo = ObterJsonCorpoApi(documentoCobranca);
                        // The body text is stored before sending, so a document keeps the JSON it
                        // was meant to send even if the request or the response handling fails.
                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        // Communication data is refilled before each charge because a token
                        // renewal during a previous charge changes the token and base URI.
                        PreencherDadosParaComunicacao();
                        RegistrarPix(objCorpo, documentoCobranca);
                    }
                    return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                case EnumTipoProcessoWebService.ConsultarPixCobranca:
                    erroNoToken = this.ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroNoToken))
                    {
                        this.RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroNoToken));
                        return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    foreach (var documentoCobranca in this.RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // A query has no body, so only the connection data is refreshed before the
                        // GET.
                        PreencherDadosParaComunicacao();
                        this.ConsultarPix(documentoCobranca);
                    }

                    return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    erroNoToken = this.ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroNoToken))
                    {
                        this.RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroNoToken));
                        return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    foreach (var documentoCobranca in this.RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // Due-date change and cancellation share this loop;
                        // ObterJsonCorpoAlteracaoApi chooses the body from ProcessoWebService, and
                        // AlterarPix sends both with the same PATCH path.
                        object objCorpo = ObterJsonCorpoAlteracaoApi(documentoCobranca);
                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        PreencherDadosParaComunicacao();
                        this.AlterarPix(objCorpo, documentoCobranca);
                    }

                    return this.RegistroOnlineCobranca.DocumentosDeCobranca;
                default:
                    // Any other process, including registration types not listed above, stops the
                    // whole run with an exception naming the process description.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        private void ConsultarPix(DocumentoCobranca documentoCobranca)
        {
            // Query and registration use the v1 path, while changes and cancellations use the v2
            // path with PATCH.
            string uriAcao = $"/v1/cobv/{documentoCobranca.TxIdPix}";
            // GET with a null body; the charge is identified only by TxIdPix in the path, so an
            // empty TxIdPix queries the bare collection path.
            object retorno = this.ComunicadorWebService.ExecutarRequisicao(RestSharp.Method.GET, null, uriAcao);
            // The cast assumes the communicator returns a RestSharp response; any other result
            // type throws InvalidCastException here.
            var restResponse = (RestSharp.IRestResponse)retorno;

            // The raw body is unwrapped from surrounding quotes and stripped of escaped and real
            // newlines and backslashes before it is stored, so JsonRetornoApi holds plain JSON
            // text rather than a JSON string literal.
            var json = restResponse.Content                
                .TrimStart('"')
                .TrimEnd('"')
                .Replace(@"\n", "")
                .Replace("\n", "")
                .Replace("\\", "");

            documentoCobranca.JsonRetornoApi = json;
            // If the handler renews the token and calls ConsultarPix again, the retry overwrites
            // JsonRetornoApi with the second response's body.
            this.PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }

        private void AlterarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            string uriAcao = $"/v2/cobv/{documentoCobranca.TxIdPix}";
            object retorno = this.ComunicadorWebService.ExecutarRequisicao(RestSharp.Method.PATCH, objCorpo, uriAcao);
            var restResponse = (RestSharp.IRestResponse)retorno;

            var json = restResponse.Content
                .TrimStart('"')
                .TrimEnd('"')
                .Replace(@"\n", "")
                .Replace("\n", "")
                .Replace("\\", "");

            documentoCobranca.JsonRetornoApi = json;
            // The original body is passed on so that a token renewal can resend exactly the same
            // PATCH.
            this.PreencherDadosDaRespostaCredenciarAlteracao(retorno, documentoCobranca, objCorpo);
        }
        /// <summary>
		/// Preenche tdos os dados da resposta
		/// </summary>
		/// <param name="retorno"></param>
		/// <param name="documentoCobranca"></param>
		/// <param name="objCorpo"></param>
		private void PreencherDadosDaRespostaCredenciarAlteracao(object retorno, DocumentoCobranca documentoCobranca, object objCorpo)
        {
            // Only 200 and 201 produce a success object; every other HTTP status arrives here as
            // an error object.
            object resposta = this.ConverteRetornoEmResposta(retorno);
            switch (resposta)
            {
                case RetornoSucessoBancoSantanderPixV10 sucesso:
                    switch (this.ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            // Cancellation success only sets the status and a message; QR code and
                            // txid are kept as they were.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            // A successful cancellation is logged through ErrosRegistro as a
                            // timestamped message, alongside real errors.
                            documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {this.ProcessoWebService.GetDescription()} Online por API");
                            // The sent body is stored again here even though the loop already set
                            // it, so the field also holds the body when this handler runs from a
                            // token retry.
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            break;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            // A successful due-date change leaves the charge as Confirmado, that
                            // is, still active at the bank.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {this.ProcessoWebService.GetDescription()} Online por API");
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();  
                            // The QR code is replaced only when the response carries a non-empty
                            // value that differs from the stored one; an empty value keeps the old
                            // code.
                            if (!string.IsNullOrEmpty(sucesso.pixCopiaECola) && sucesso.pixCopiaECola != documentoCobranca.QrCodePix)
                                documentoCobranca.QrCodePix = sucesso.pixCopiaECola;
                            // The returned txid is preferred; when absent, the first pix entry's
                            // txid is used, and an empty string otherwise.
                            documentoCobranca.TxIdPix = sucesso.txid?.Trim() ?? sucesso.pix?.FirstOrDefault()?.txid ?? string.Empty;
                            break;
                        default:
                            throw new Exception($"Processo [{this.ProcessoWebService.GetDescription()}] não implementado para alteraçao de cobrança nesse banco/Layout");
                    }
                    break;
                case RetornoErroBancoSantanderPixV10 erro:
                    // A token error clears the shared token so the next call must fetch a new one,
                    // then repeats the same PATCH for this document only. Documents later in the
                    // loop use the renewed token.
                    if (erro.ErroToken)
                    {
                        this.RegistroOnlineCobranca.Token = string.Empty;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // Required after renewal, because fetching the token pointed the
                            // communicator at the token URI and left the old token in place.
                            PreencherDadosParaComunicacao();
                            this.AlterarPix(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }
                        // Returning here skips the generic error text below, so a document that
                        // succeeded on retry gets no error message from the first attempt.
                        return;
                    }
                    // The error text takes details when present and detail otherwise, in the form
                    // "status - title[detail]".
                    var erroDetalhes = string.IsNullOrEmpty(erro.details) ? erro.detail : erro.details;
                    // For status "400", title "Invalid" and details "date", the message is "400 -
                    // Invalid[date]". Status holds the numeric HTTP code set in
                    // ConverteRetornoEmResposta. In this flow StatusRegistro is not changed on
                    // error.
                    var erroTraduzido = erro.status + " - " + erro.title + "[" + erroDetalhes + "]";
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    documentoCobranca.ErrosRegistro.Add(erroTraduzido);
                    break;
                default:
                    // Any other result is recorded through its ToString text, and the status is
                    // left unchanged.
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
            }
        }

        /// <summary>
        /// Preenche tdos os dados da resposta
        /// </summary>
        /// <param name="documentoCobranca"></param>
        /// <param name="retorno"></param>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            object resposta = this.ConverteRetornoEmResposta(retorno);
            switch (resposta)
            {
                case RetornoSucessoBancoSantanderPixV10 sucesso:
                    // The mapped status is set first; the three checks below read it, so the order
                    // of these blocks matters.
                    documentoCobranca.StatusRegistro = this.ObterStatusRetornoPix(sucesso);
                    // Removed, returned or unrealized charges, and unknown statuses, record the
                    // bank's raw status text as a message.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado
                        || documentoCobranca.StatusRegistro == StatusDeBoletoEnum.NaoAlterar) {
                        documentoCobranca.ErrosRegistro.Add("PIX: " + sucesso.status);
                    }
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        // Only the first pix entry is treated as the settlement; further entries
                        // are ignored for amount and dates.
                        var pixConcluido = sucesso.pix?.FirstOrDefault();
                        // The first pix entry's valor is divided by 100 after conversion, so a
                        // valor of 1550 yields 15.50; with no pix entry or no valor the amount
                        // paid and credited is 0.
                        var valorBaixado = Convert.ToDecimal((pixConcluido?.valor?.To<decimal>() ?? 0m) / 100);

                        // The occurrence is filled as a payment with occurrence code "00", using
                        // the bank code of the run.
                        documentoCobranca.OcorrenciaCobranca.Banco = this.RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado; 
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        // Credit date and occurrence date both come from the same horario,
                        // formatted as day/month/year. With no pix entry, both are null.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = pixConcluido?.horario.ToString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = pixConcluido?.horario.ToString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorPago = valorBaixado;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        // Link, QR code and txid are copied before they are refreshed from the
                        // response below, so the occurrence holds the values the document had
                        // before this query.
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = valorBaixado;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação PIX " + documentoCobranca.TxIdPix;

                        if (!string.IsNullOrEmpty(sucesso.pixCopiaECola) && sucesso.pixCopiaECola != documentoCobranca.QrCodePix)
                            documentoCobranca.QrCodePix = sucesso.pixCopiaECola;
                        documentoCobranca.TxIdPix = sucesso.txid?.Trim() ?? sucesso.pix?.FirstOrDefault()?.txid ?? string.Empty;
                    }
                    // Reached only for ATIVA and EM_PROCESSAMENTO, because the Baixado block keeps
                    // its status. The charge then stays Confirmado with its QR code and txid
                    // refreshed.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Confirmado) {

                        if (!string.IsNullOrEmpty(sucesso.pixCopiaECola) && sucesso.pixCopiaECola != documentoCobranca.QrCodePix)
                            documentoCobranca.QrCodePix = sucesso.pixCopiaECola;
                        documentoCobranca.TxIdPix = sucesso.txid?.Trim() ?? sucesso.pix?.FirstOrDefault()?.txid ?? string.Empty;

                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    }
                    break;
                case RetornoErroBancoSantanderPixV10 erro:
                    if (erro.ErroToken)
                    {
                        this.RegistroOnlineCobranca.Token = string.Empty;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            // The retry runs the whole query again, including storing
                            // JsonRetornoApi and handling its response.
                            this.ConsultarPix(documentoCobranca);
                        }
                        else
                        {   
                            // When the token cannot be renewed the charge keeps its status as
                            // NaoAlterar and carries the token error text instead of a rejection.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                        return;
                    }
                    var erroDetalhes = string.IsNullOrEmpty(erro.details) ? erro.detail : erro.details;
                    var erroTraduzido = erro.status + " - " + erro.title + "[" + erroDetalhes + "]";
                    documentoCobranca.ErrosRegistro.Add(erroTraduzido);
                    // A query error marks the document NaoAlterar rather than Rejeitado, so a
                    // failed query does not reject a charge that may already be registered.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
                default:
                    // Any other result leaves the document exactly as it was.
                    return;
            }
        }

        /// <summary>
        /// ATIVA and EM_PROCESSAMENTO map to Confirmado, CONCLUIDA to Baixado, removal, return and
        /// non-completion statuses to Cancelado, and anything else to NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoPix (RetornoSucessoBancoSantanderPixV10 sucesso)
        {
            // The match is exact and case-sensitive; a lower-case or null status reaches the
            // default and yields NaoAlterar.
            switch (sucesso.status)
            {
                case "ATIVA":
                case "EM_PROCESSAMENTO":
                    return StatusDeBoletoEnum.Confirmado;
                case "CONCLUIDA":
                    return StatusDeBoletoEnum.Baixado;
                case "REMOVIDA_PELO_USUARIO_RECEBEDOR":
                case "REMOVIDA_PELO_PSP":
                case "DEVOLVIDO":
                case "NAO_REALIZADO":
                    return StatusDeBoletoEnum.Cancelado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        private object ConverteRetornoEmResposta(object retorno)
        {
            // The cast assumes a RestSharp response; for example, a 201 is handled like a 200, and
            // a 404 goes to the default case.
            var restResponse = (RestSharp.IRestResponse)retorno;
            // 200 and 201 are parsed as a success object; every other status becomes an error
            // object whose status is the numeric HTTP code, overriding whatever status the error
            // body carried.
            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    // The success body is unwrapped from quotes and has escaped newlines and
                    // backslashes removed before it is parsed as JSON.
                    var jsonretorno = restResponse.Content
                    .TrimStart('"')
                    .TrimEnd('"')
                    .Replace(@"\n", "")
                    .Replace("\\", "");

                    // The body is parsed into the success type; its status, txid, pixCopiaECola
                    // and pix fields feed the handlers.
                    var retornoJsonSucesso = JsonConvert.DeserializeObject<RetornoSucessoBancoSantanderPixV10>(jsonretorno);
                    {
                        // JsonRetorno is filled by reflection only when the success type has that
                        // property, keeping the cleaned body alongside the parsed fields.
                        PropertyInfo propertyJsonRetorno = retornoJsonSucesso.GetType().GetProperty(PropriedadeJsonRetornoConsulta);
                        propertyJsonRetorno?.SetValue(retornoJsonSucesso, jsonretorno);
                    }
                    return retornoJsonSucesso;
                // The 400, 401 and 403 cases run the same steps as the default case, each building
                // the error from the body and then setting status to the numeric code.
                case 400:
                    var retornoErro400 = ObterRetornoErro(restResponse);
                    // This overwrites the status from ObterRetornoErro. An HTML 401 page first
                    // gets status "Unauthorized" there, and that becomes "401" here.
                    retornoErro400.status = ((int)restResponse.StatusCode).ToString();
                    return retornoErro400;
                case 401:
                    var retornoErro401 = ObterRetornoErro(restResponse);
                    retornoErro401.status = ((int)restResponse.StatusCode).ToString();
                    return retornoErro401;
                case 403:
                    var retornoErro403 = ObterRetornoErro(restResponse);
                    retornoErro403.status = ((int)restResponse.StatusCode).ToString();
                    return retornoErro403;
                default:
                    var retornoErro = ObterRetornoErro(restResponse);
                    retornoErro.status = ((int)restResponse.StatusCode).ToString();
                    return retornoErro;
            }
        }


        private void RegistrarPix(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Registration is a PUT on the charge's own TxIdPix, so the txid must already be set
            // before sending.
            string uriAcao = "/v1/cobv/" + documentoCobranca.TxIdPix;
            // Registration uses PUT with the body on the document's own txid path.
            object retorno = ComunicadorWebService.ExecutarRequisicao(RestSharp.Method.PUT, objCorpo, uriAcao);
            var restResponse = (RestSharp.IRestResponse)retorno;

            var json = restResponse.Content
                .TrimStart('"')
                .TrimEnd('"')
                .Replace(@"\n", "")
                .Replace("\n", "")
                .Replace("\\", "");

            documentoCobranca.JsonRetornoApi = json;
            // The original body goes along so that a token retry can call RegistrarPix again with
            // the same content.
            this.PreencherDadosDaResposta(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
		/// Preenche tdos os dados da resposta
		/// </summary>
		/// <param name="retorno"></param>
		/// <param name="documentoCobranca"></param>
		/// <param name="objCorpo"></param>
		private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            object resposta = this.ConverteRetornoEmResposta(retorno);
            
            switch (resposta)
            {
                case RetornoSucessoBancoSantanderPixV10 sucesso:
                    // Any 200 or 201 on registration confirms the charge, whatever status the body
                    // carries.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    // Only a non-empty pixCopiaECola replaces the stored QR code; an empty or
                    // missing one keeps the previous value.
                    if (!string.IsNullOrEmpty(sucesso.pixCopiaECola))
                        documentoCobranca.QrCodePix = sucesso.pixCopiaECola;
                    // Example: a txid of " abc " is stored as "abc". If txid is null, the first
                    // pix entry's txid is used without trimming.
                    documentoCobranca.TxIdPix = sucesso.txid?.Trim() ?? sucesso.pix?.FirstOrDefault()?.txid ?? string.Empty;
                    break;
                case RetornoErroBancoSantanderPixV10 erro:
                    if (erro.ErroToken)
                    {
                        this.RegistroOnlineCobranca.Token = string.Empty;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao();
                            this.RegistrarPix(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            // Registration failures, including failed token renewal, mark the
                            // document Rejeitado, unlike the query flow, which uses NaoAlterar.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }
                        return;
                    }
                    var erroDetalhes = string.IsNullOrEmpty(erro.details) ? erro.detail : erro.details;
                    var erroTraduzido = erro.status + " - " + erro.title + "[" + erroDetalhes + "]";
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.ErrosRegistro.Add(erroTraduzido);
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
                default:
                    // Any other result leaves the document with its previous status.
                    return;
            }
        }

        private void PreencherDadosParaComunicacao()
        {
            // Copies every connection setting from the run onto the communicator, including
            // ChaveAutenticacao3, which the token request does not set. Run it after any token
            // fetch and before each charge request.
            this.ComunicadorWebService.Token = this.RegistroOnlineCobranca.Token;
            this.ComunicadorWebService.WsBaseUri = this.RegistroOnlineCobranca.WsUriRegistro;
            this.ComunicadorWebService.ChaveAutenticacao1 = this.RegistroOnlineCobranca.ChaveAutenticacao1;
            this.ComunicadorWebService.ChaveAutenticacao2 = this.RegistroOnlineCobranca.ChaveAutenticacao2;
            this.ComunicadorWebService.ChaveAutenticacao3 = this.RegistroOnlineCobranca.ChaveAutenticacao3;
            this.ComunicadorWebService.TipoDeAmbiente = this.RegistroOnlineCobranca.TipoDeAmbiente;
            // The certificate is cast to X509Certificate2. A null certificate passes through as
            // null, and an object of another type throws InvalidCastException.
            this.ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)this.RegistroOnlineCobranca.Certificado;
        }

        /// <summary>
        /// Returns null when a usable token is in place and the error text otherwise. On success,
        /// Token and ValidadeToken on RegistroOnlineCobranca are updated for the rest of the run.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            // A token is reused only while it is non-empty and its expiry is still ahead of the
            // local clock; otherwise a new one is requested from WsUriToken.
            if (!string.IsNullOrEmpty(this.RegistroOnlineCobranca.Token) && this.RegistroOnlineCobranca.ValidadeToken > DateTime.Now) {
                return null;
            }
            // These settings point the communicator at the token endpoint, so
            // PreencherDadosParaComunicacao must run again afterwards to restore the registration
            // URI and the new token before any charge request.
            this.ComunicadorWebService.WsBaseUri = this.RegistroOnlineCobranca.WsUriToken;
            this.ComunicadorWebService.ChaveAutenticacao1 = this.RegistroOnlineCobranca.ChaveAutenticacao1;
            this.ComunicadorWebService.ChaveAutenticacao2 = this.RegistroOnlineCobranca.ChaveAutenticacao2;
            this.ComunicadorWebService.TipoDeAmbiente = this.RegistroOnlineCobranca.TipoDeAmbiente;
            this.ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)this.RegistroOnlineCobranca.Certificado;
            // The communicator returns either the token object or something else that describes
            // the failure.
            object ret = this.ComunicadorWebService.ObterToken(null);
            Type retornoType = ret.GetType();
            // Any result that is not a TokenBancoSantanderPixV10 is treated as an error and its
            // text is returned to be added to every charge.
            if (retornoType != typeof(TokenBancoSantanderPixV10))
            {
                return ret.ToString();
            }

            TokenBancoSantanderPixV10 token = (TokenBancoSantanderPixV10)ret;
            // Only the access token is stored; the shared token is then used by every later
            // request of this run.
            this.RegistroOnlineCobranca.Token = token.access_token;
            // Expiry is now plus expires_in seconds, so a value of 3600 makes the token valid for
            // one hour from this call.
            this.RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(token.expires_in);
            return null;
        }

        private object ObterJsonCorpoAlteracaoApi(DocumentoCobranca documentoCobranca)
        {            
            // The due-date change body carries only calendario and valor.original; devedor, chave
            // and charges such as penalty or interest are not resent. Every other process,
            // including cancellation, takes the else branch.
            if (ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento)
            {                
                JsonObject calendario = new JsonObject
                {
                    {
                        "dataDeVencimento", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd")
                    },
                    {
                        "validadeAposVencimento", documentoCobranca.DiaLimitePagamento
                    }
                };
                JsonObject corpo = new JsonObject
                {
                    {
                        "calendario", calendario
                    }
                };
                JsonObject valor = new JsonObject
                {
                    {
                        "original", documentoCobranca.ValorDocumento.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)
                    }
                };
                corpo.Add("valor", valor);
                return corpo;
            }
            else
            {
                // A cancellation is a PATCH that sets the charge status to
                // REMOVIDA_PELO_USUARIO_RECEBEDOR.
                var corpo = new JsonObject
                {
                    {
                        "status", "REMOVIDA_PELO_USUARIO_RECEBEDOR"
                    }
                };
                return corpo;
            }
                
                   
        }

        /// <summary>
        /// Builds the registration body in this order: calendario, devedor, valor, chave and, when
        /// present, solicitacaoPagador. The same method feeds both sending and
        /// ObterCorpoParaVisualizacao.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            JsonObject calendario = new JsonObject
                {
                    {
                        "dataDeVencimento", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd")
                    },
                    {
                        "validadeAposVencimento", documentoCobranca.DiaLimitePagamento
                    }
                };
            JsonObject corpo = new JsonObject
                {
                    {
                        "calendario", calendario
                    }
                };
            PreencherDevedor(corpo, documentoCobranca);
            PreencherValor(corpo, documentoCobranca);
            // The raw key is the default, and it stays untouched for types 2 and 4.
            string chaveNormalizada = documentoCobranca.ChavePix;
            // Key type 1 is sent with a leading "+" after symbols and spaces are removed; types 2
            // and 4 are sent exactly as given; every other type loses symbols and spaces.
            switch (documentoCobranca.TipoChavePix)
            {
                case 1:
                    // String concatenation with a null key yields just "+", so a missing type-1
                    // key is still sent as that single character.
                    chaveNormalizada = "+" + documentoCobranca.ChavePix?.RemovaSimbolos().NoSpaces();
                    break;
                case 2:
                case 4:
                    break;
                default:
                    chaveNormalizada = documentoCobranca.ChavePix?.RemovaSimbolos().NoSpaces();
                    break;
            }
            // helper segurança para nunca estourar 77 caracteres independente do formato
            corpo.Add("chave", chaveNormalizada.MaxLength(77));
            // The message is stripped of HTML tags and line breaks and cut to 140 characters
            // before being sent as solicitacaoPagador.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
            {
                var soHtml = documentoCobranca.Demonstrativo
                    .RemoverTagHtml()
                    .Replace("\n", " ")
                    .Replace("\r", "");

                corpo.Add(
                    "solicitacaoPagador",
                    soHtml
                        .RemovaQuebraDeLinha()
                        .MaxLength(140)
                );
            }

            return corpo;
        }

        private void PreencherDevedor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // An 11-digit document number is sent as cpf; any other length, including a missing
            // number, is sent under cnpj.
            string tipoInscricao = documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos().NoSpaces().Length == 11 ? "cpf" : "cnpj";
            // Fields are added even when their value is null, for example when Sacado is missing.
            // The name has symbols removed and is cut to 88 characters.
            JsonObject devedor = new JsonObject
                {
                        {
                            "email", documentoCobranca.Sacado?.EnderecoDeEmail
                        },
                        {
                            "logradouro", documentoCobranca.Sacado?.Endereco
                        },
                        {
                            "cidade", documentoCobranca.Sacado?.Cidade
                        },
                        {
                            "uf", documentoCobranca.Sacado?.Uf
                        },
                        {
                            "cep", documentoCobranca.Sacado?.Cep.RemovaSimbolos().NoSpaces()
                        },
                        {
                            tipoInscricao, documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos().NoSpaces()
                        },
                        {
                            "nome", documentoCobranca.Sacado?.Nome?.RemovaSimbolos().MaxLength(88)
                        }
                };
            objCorpo.Add("devedor", devedor);
        }
        /// <summary>
        /// original is always sent. Penalty, interest, rebate and discount are added only when
        /// their helpers return an object, so a charge with no matching messages and no rebate
        /// sends only original.
        /// </summary>
        private void PreencherValor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            JsonObject multa = ObterMulta(documentoCobranca);
            JsonObject juros = ObterJuros(documentoCobranca);
            JsonObject abatimento = ObterAbatimento(documentoCobranca);
            JsonObject desconto = ObterDesconto(documentoCobranca);
            JsonObject valor = new JsonObject
            {                        
                {
                    "original", documentoCobranca.ValorDocumento.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)
                }
            };
            if (multa != null) valor.Add("multa", multa);
            if (juros != null) valor.Add("juros", juros);
            if (abatimento != null) valor.Add("abatimento", abatimento);
            if (desconto != null) valor.Add("desconto", desconto);
            objCorpo.Add("valor", valor);
        }

        private JsonObject ObterMulta(DocumentoCobranca documentoCobranca)
        {
            // Messages aimed at the slip only are left out of the body.
            var destinosPermitidos = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first penalty, interest or discount message aimed at the remittance, alone
            // or together with the slip, is used.
            var mensagemMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa
                                    && destinosPermitidos.Contains(x.DestinoEnum));
            if (mensagemMulta == null)
                return null;
            JsonObject multa = new JsonObject
            {
                { "modalidade", 2},
                {
                    "valorPerc",  mensagemMulta.Percentual.ToString("n2").Replace(",", ".")
                }
            };
            return multa;
        }

        private JsonObject ObterJuros(DocumentoCobranca documentoCobranca)
        {
            var destinosPermitidos = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemJuro = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
                                    && destinosPermitidos.Contains(x.DestinoEnum));
            if (mensagemJuro == null)
                return null;

            // Interest type ValorPorDia maps to "2" and TaxaMensal to "3"; any other code also
            // falls back to "2".
            var modalidade = ObterTipoDeJurosSantander(mensagemJuro.CodigoInstrucao.To<int>());
            JsonObject juros = new JsonObject
            {
                { "modalidade", modalidade},
                {
                    "valorPerc", mensagemJuro.Percentual.ToString("n2").Replace(",", ".")
                }
            };
            return juros;
        }

        /// <summary>
        /// The int is cast to the enum without checking, so codes that are not enum members reach
        /// the final return.
        /// </summary>
        private string ObterTipoDeJurosSantander(int tipoJurosPorAtraso)
        {
            switch ((TipoJurosPorAtrasoEnum)tipoJurosPorAtraso)
            {
                case TipoJurosPorAtrasoEnum.ValorPorDia:
                    return "2";
                case TipoJurosPorAtrasoEnum.TaxaMensal:
                    return "3";
            }
            return "2";
        }

        private JsonObject ObterAbatimento(DocumentoCobranca documentoCobranca)
        {
            // A zero rebate adds no abatimento entry to the body.
            if (documentoCobranca.ValorAbatimento == decimal.Zero)
                return null;
            // Any non-zero value, including a negative one, is sent. Modality "1" is a string, and
            // the value is the rebate amount, so 10 is sent as "10.00".
            JsonObject multa = new JsonObject
            {
                { "modalidade", "1"},
                {
                    "valorPerc", documentoCobranca.ValorAbatimento.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)
                }
            };
            return multa;
        }

        /// <summary>
        /// Uses the first discount message aimed at the remittance and sends it as one fixed-date
        /// discount, taking the message's Data and Valor rather than its Percentual.
        /// </summary>
        private JsonObject ObterDesconto(DocumentoCobranca documentoCobranca)
        {

            var destinosPermitidos = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemDesconto = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Desconto
                                    && destinosPermitidos.Contains(x.DestinoEnum));
            if (mensagemDesconto == null)
                return null;
                
            // The list holds exactly one entry, so only one discount date is ever sent.
            List<JsonObject> descontoDataFixa = new List<JsonObject>
            {
               new JsonObject
               {
                    {
                        "data", mensagemDesconto.Data.ConverteDataParaString("yyyy-MM-dd")
                    },
                    {
                        "valorPerc", mensagemDesconto.Valor.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)
                    }
                }

            };

            JsonObject desconto = new JsonObject
            {
                { "modalidade", 1},
                {
                    "descontoDataFixa", descontoDataFixa
                }
            };
            return desconto;
        }

        /// <summary>
        /// responsável por converter o retorno da API
        /// </summary>
        /// <param name="resposta"></param>
        /// <returns></returns>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            // Responses were already applied to each document during processing, so the same
            // registration object is returned and resposta is ignored.
            return this.RegistroOnlineCobranca;
        }
        /// <summary>
        /// Testa a comunicação com o web service
        /// </summary>
        /// <returns></returns>
        protected override object TestarComunicacaoComunicacao()
        {
            // The stored token is cleared and expired so the test always requests a fresh token.
            this.RegistroOnlineCobranca.Token = string.Empty;
            this.RegistroOnlineCobranca.ValidadeToken = DateTime.MinValue;
            // Renewal leaves the communicator pointed at the token URI; no charge request follows
            // here.
            string erroNoToken = ObterEPreencherTokenSeNecessario();
            if (string.IsNullOrEmpty(erroNoToken))
            {
                // On success, the message includes the newly issued token text.
                return "Teste de comunicação realizado com sucesso! Token Gerado:[" + this.RegistroOnlineCobranca.Token + "]";
            }
            return erroNoToken;
        }
        /// <summary>
        /// Solicita credenciamento se necessário
        /// </summary>
        /// <returns></returns>
        protected internal override object Credenciamento()
        {
            // This API has no accreditation step, so any call to this method throws.
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Builds an error object from a non-success response; ConverteRetornoEmResposta then
        /// overwrites its status with the numeric HTTP code.
        /// </summary>
        internal static RetornoErroBancoSantanderPixV10 ObterRetornoErro(RestSharp.IRestResponse restResponse)
        {
            var retornoErro = new RetornoErroBancoSantanderPixV10();
            // Same cleaning as the success path: surrounding quotes, escaped newlines and
            // backslashes are removed before any parsing.
            var jsonretorno = restResponse.Content
                .TrimStart('"')
                .TrimEnd('"')
                .Replace(@"\n", "")
                .Replace("\\", "");
            if (!string.IsNullOrEmpty(jsonretorno))
            {
                // An HTML error page is not parsed as JSON; its text goes into details with the
                // status name and description instead.
                if (jsonretorno.ToLower().Contains("<html>"))
                {
                    // Status here is the enum name, such as "InternalServerError", and the title
                    // is the HTTP status description.
                    retornoErro.status = restResponse.StatusCode.ToString();
                    retornoErro.title = restResponse.StatusDescription;
                    retornoErro.details = jsonretorno;
                    return retornoErro;
                }
                // A non-HTML body replaces the empty instance, so status, title, detail and
                // details all come from the JSON fields.
                retornoErro = JsonConvert.DeserializeObject<RetornoErroBancoSantanderPixV10>(jsonretorno);

            }
            else
            {
                // An empty body means no payload came back, so the transport error message is used
                // as the detail.
                retornoErro.status = restResponse.StatusCode.To<int>().ToString();
                // With no body, the detail comes from RestSharp's ErrorMessage, while title stays
                // unset.
                retornoErro.details = restResponse.ErrorMessage;
            }
            return retornoErro;
        }
    }
}
