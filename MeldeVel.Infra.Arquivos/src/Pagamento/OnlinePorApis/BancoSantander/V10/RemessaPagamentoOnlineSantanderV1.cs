/*
 * Sends and queries boleto, barcode, tax (GARE, DARF, GPS), Pix and TED payments through a bank's
 * REST payments API, and writes each result back onto the batch's DocumentoPagamento objects.
 * ProcessarNoWebService gets or reuses a bearer token and creates a workspace when none is stored.
 * It then validates the payment types and sends each document to its body builder and a POST, and
 * after a successful creation a PATCH authorizes it. The query path instead GETs each document by
 * its stored protocol. All requests go through one ComunicadorWebService whose base URI switches
 * between the token endpoint and the workspace path. ConverteRetornoEmResposta maps each response
 * by HTTP status, and a 401 leads to one token renewal and resend, guarded by
 * _reenviandoAposRenovarToken.
 */
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using Org.BouncyCastle.Asn1.X509;
using RestSharp;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;


namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10
{
    /// <summary>
    /// The class holds no batch data of its own. Documents, token, expiry, keys and URIs are read
    /// from and written back to PagamentoOnline, so a token or workspace id obtained here is
    /// visible to whatever holds that object after the call. Every HTTP call goes through
    /// ComunicadorWebService, whose configuration is overwritten several times within a single run.
    /// </summary>
    public class RemessaPagamentoOnlineSantanderV1 : BasePagamentoOnline, IVisualizacaoDeJsonPagamento
    {
        /// <summary>
        /// Both names are matched with == against ParametrosApi entries in ObterJsonCorpoWorkspace,
        /// so the match is exact and case-sensitive. Only the first entry with each name is read.
        /// </summary>
        private const string NomeParametroAtivaWebHook = "Ativar_Webhook";
        private const string NomeParametroAtivaDda = "Ativar_DDA";

        /// <summary>
        /// These caps are applied through MaxLength to branch and account numbers. The workspace
        /// cap of 12 is also reused in ObterChavePix as the length below which a phone key gets the
        /// "+55" prefix, so changing it changes phone key formatting too.
        /// </summary>
        private const int TamanhoMaximoDaAgencia = 4;
        private const int TamanhoMaximoDaContaTed = 20;
        private const int TamanhoMaximoDaContaWorkspace = 12;
        private const int TamanhoMaximoDaContaPix = 20;
        /// <summary>
        /// One flag is shared by creation, authorization and query, and it allows a single renewal
        /// and repeat per request. It stays set for the whole nested call. A resent creation
        /// therefore goes on into its authorization with the flag still true, and a 401 on that
        /// authorization is recorded as an error instead of being retried.
        /// </summary>
        private bool _reenviandoAposRenovarToken;

        /// <summary>
        /// Sets the communicator used by every HTTP call in this class, and the API object whose
        /// BancoCodigo appears in the message for an unsupported process.
        /// </summary>
        public RemessaPagamentoOnlineSantanderV1()
        {
            ComunicadorWebService = new PagamentoOnlineSantanderComunicadorV1();
            PagamentoOnlineApi = new PagamentoOnlineSantanderApiV1();
        }

        /// <summary>
        /// Builds the same JSON bodies the send path would POST, but makes no HTTP call, fetches no
        /// token and creates no workspace. Authorization (PATCH) bodies are not included. Each body
        /// gets a fresh Guid id, so the ids shown here differ from the ids a later real send will
        /// use.
        /// </summary>
        public object ObterCorpoParaVisualizacao(List<DocumentoPagamento> documentos)
        {
            // Query processes have no request body, so only the two registration processes can be
            // previewed, and any other process throws.
            if (ProcessoWebService != EnumTipoProcessoWebService.RegistroPagamento && ProcessoWebService != EnumTipoProcessoWebService.RegistroPixPagamento) throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, PagamentoOnline.CodigoApi);
            
            // Runs the same type check as the send path first, so a batch that would be rejected
            // on send also fails here, before any body is built.
            ValidaFormaDePagamento(documentos);
            return VisualizacaoDeJson.CorpoUnicoOuLista(ObterCorposDoEnvioParaVisualizacao(documentos));
        }

        /// <summary>
        /// The concatenation order matches the send order in ProcessarNoWebService, so bodies
        /// appear grouped by kind in the sequence they would be sent. The sequence is lazy, and ids
        /// are generated only when it is enumerated.
        /// </summary>
        private IEnumerable<JsonObject> ObterCorposDoEnvioParaVisualizacao(List<DocumentoPagamento> documentos)
        {
            return ObterDocumentosBoletos(documentos).Select(ObterCorpoComCodigoDeBarras)
                .Concat(ObterDocumentosGuiasComCodigoDeBarras(documentos).Select(ObterCorpoComCodigoDeBarras))
                .Concat(ObterDocumentosTransferenciaPix(documentos).Select(ObterCorpoTransferenciaPix))
                .Concat(ObterDocumentosQrCodePix(documentos).Select(ObterCorpoQrCodePix))
                .Concat(ObterDocumentosTributosGare(documentos).Select(ObterCorpoTributosGare))
                .Concat(ObterDocumentosTributosDarfNormal(documentos).Select(ObterCorpoTributosDarfNormal))
                .Concat(ObterDocumentosTributosGps(documentos).Select(ObterCorpoTributosGps))
                .Concat(ObterDocumentosTed(documentos).Select(ObterCorpoTed));
        }
        
        /// <summary>
        /// Both the send flow and the query flow get a token, make sure a workspace exists,
        /// validate the payment types, and then process each kind in turn. A token error is
        /// recorded on every document and returned without sending anything.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            // Both the send and the query branch run the same preamble of token, communicator fill
            // and workspace. The two switch arms differ only in the calls that follow it.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPagamento:
                case EnumTipoProcessoWebService.RegistroPixPagamento:
                    // The token comes first because creating the workspace is itself an
                    // authenticated request. A null or empty result means a usable token is now in
                    // PagamentoOnline.Token.
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        // Only the error text is added. Protocols and statuses stay as they were,
                        // so the caller receives the documents unchanged apart from this message.
                        PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));
                        return PagamentoOnline.DocumentosPagamento;
                    }
                    
                    // Needed because the token step pointed WsBaseUri at the token endpoint.
                    // Without this fill, the next request would go to the token address instead of
                    // the workspace path.
                    PreencherDadosParaComunicacao();
                    // ChaveAutenticacao3 holds the workspace id. When it is empty, the workspace
                    // is created first, and the communicator is filled again so the new id goes
                    // into the base URI.
                    if (string.IsNullOrEmpty(PagamentoOnline.ChaveAutenticacao3))
                    {
                        CriarWorkspace(PagamentoOnline.DocumentosPagamento);
                        // If creating the workspace left an error on any document, nothing is
                        // sent. Every document gets the same workspace error.
                        if (PagamentoOnline.DocumentosPagamento.Exists(c => c.ErrosPagamento.Any())) return PagamentoOnline.DocumentosPagamento;

                        PreencherDadosParaComunicacao();
                    }

                    // This is the same list instance as PagamentoOnline.DocumentosPagamento, so
                    // every fill below updates the documents the caller already holds.
                    var documentosPagamento = PagamentoOnline.DocumentosPagamento;
                    #region Validação da Forma de Pagamento
                    // Throws on any unsupported payment type before any request is made, so a
                    // mixed batch is rejected as a whole instead of being sent in part.
                    ValidaFormaDePagamento(documentosPagamento);
                    #endregion
                    #region Enviando os pagamentos para o santander
                    // Each method filters its own kind and sends one document at a time. An API
                    // error is recorded on that document and the loop goes on. A tax document
                    // whose payment form is none of GARE, DARF or GPS passes validation but is
                    // picked by none of the three tax selectors, so it comes back unchanged.
                    EnviarLoteBoletos(documentosPagamento);
                    EnviarLoteGuiasComCodigoDeBarras(documentosPagamento);
                    EnviarLoteTransferenciaPix(documentosPagamento);
                    EnviarLotePagamentoQrCodePix(documentosPagamento);
                    EnviarLotePagamentoTributosGere(documentosPagamento);
                    EnviarLotePagamentoTributosDarfNormal(documentosPagamento);
                    EnviarLotePagamentoTributosGps(documentosPagamento);
                    EnviarLotePagamentoTed(documentosPagamento);
                    #endregion

                    return documentosPagamento;
                // Queries use a stored ProtocoloPagamentoOnline. A workspace is still created here
                // when no id is stored, because every query path is built under
                // "/workspaces/{id}".
                case EnumTipoProcessoWebService.ConsultarPagamento:
                case EnumTipoProcessoWebService.ConsultarPixPagamento:
                    var erroTokenConsulta = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenConsulta))
                    {
                        PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroTokenConsulta));
                        return PagamentoOnline.DocumentosPagamento;
                    }

                    PreencherDadosParaComunicacao();
                    if (string.IsNullOrEmpty(PagamentoOnline.ChaveAutenticacao3))
                    {
                        CriarWorkspace(PagamentoOnline.DocumentosPagamento);
                        if (PagamentoOnline.DocumentosPagamento.Exists(c => c.ErrosPagamento.Any())) return PagamentoOnline.DocumentosPagamento;

                        PreencherDadosParaComunicacao();
                    }

                    var docsConsulta = PagamentoOnline.DocumentosPagamento;
                    #region Validacao da Forma de Pagamento
                    ValidaFormaDePagamento(docsConsulta);
                    #endregion
                    #region Consultando Pagamentos Realizados no Santander
                    // Pix (transfer and QR code) and TED queries skip documents already Liquidado
                    // or without a protocol. Boleto, barcode and tax queries skip documents without
                    // a protocol, but also query settled documents.
                    ConsultaTransferenciasPix(docsConsulta);
                    ConsultaPagamentoQrCodePix(docsConsulta);
                    ConsultaPagamentoBoletos(docsConsulta);
                    ConsultaPagamentoGuiasComCodigoDeBarras(docsConsulta);
                    ConsultaPagamentoDarfNormal(docsConsulta);
                    ConsultaPagamentoGps(docsConsulta);
                    ConsultaPagamentoTributosGare(docsConsulta);
                    ConsultaTransferenciasTed(docsConsulta);
                    #endregion

                    return docsConsulta;
                default:
                    // Any other process value stops the run with an exception instead of returning
                    // documents, so no document is touched.
                    throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para o banco [" + PagamentoOnlineApi.BancoCodigo + "]!");
            }
        }

        /// <summary>
        /// GETs each GARE document by its protocol and deserializes a 200/201 into the same type as
        /// the tax creation response. Settled documents are queried again, so their status can be
        /// replaced by whatever the bank now reports.
        /// </summary>
        private void ConsultaPagamentoTributosGare(List<DocumentoPagamento> docsConsulta)
        {
            var tipoPagamentoGare = new List<EnumTipoPagamentoOnline>() { EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras };
            // The three GARE payment forms accepted here are the same three that
            // ObterDocumentosTributosGare sends and that ObterTipoTributo maps to "GARE".
            var tiposDeTributosPermitido = new List<EnumFormaDePagamentoBancoPadraoConsolidado>() { EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpDr, EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms, EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpItCmd };
            //Tributos GARE utiliza a mesma consulta da GPS
            var documentosGare = docsConsulta.Where(c => tipoPagamentoGare.Contains(c.TipoPagamento) && tiposDeTributosPermitido.Contains(c.FormaDePagamentoBanco) && !string.IsNullOrEmpty(c.ProtocoloPagamentoOnline)).ToList();
            if (!documentosGare.Any()) return;
            
            foreach (var documento in documentosGare)
            {
                // Filled again before each query because a token renewal in the previous iteration
                // changed WsBaseUri to the token endpoint.
                PreencherDadosParaComunicacao();
                // Builds "/{resource}/{protocol}". The resource comes from the payment type, and
                // the protocol is the id returned when the payment was created.
                var urlComplemento = "/" + ObterUrlComplementoPor(documento) + "/" + documento.ProtocoloPagamentoOnline;
                // ConsultaPagamento stores the raw body on the document before parsing. The fill
                // method then overwrites protocol, status and authentication, or adds errors,
                // depending on the parsed type.
                var resposta = ConsultaPagamento<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(urlComplemento, documento);
                PrenecherDadosRespostaConsulta<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(resposta, urlComplemento, documento);
            }
        }

        /// <summary>
        /// QR code Pix query. Unlike the tax queries, it leaves out documents already Liquidado, so
        /// a settled Pix is never overwritten by a later query result.
        /// </summary>
        private void ConsultaPagamentoQrCodePix(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumentoPixQrCode = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoPixQrCode };
            var documentosPixQrCode = docsConsulta.Where(c => tiposDocumentoPixQrCode.Contains(c.TipoPagamento)
                                                              && c.SituacaoPagamento != SituacaoDaOcorrenciaEnum.Liquidado && !string.IsNullOrEmpty(c.ProtocoloPagamentoOnline)).ToList();
            if (!documentosPixQrCode.Any()) return;
            foreach (var documento in documentosPixQrCode)
            {
                PreencherDadosParaComunicacao();
                var urlComplemento = "/" + ObterUrlComplementoPor(documento) + "/" + documento.ProtocoloPagamentoOnline;
                var resposta = ConsultaPagamento<RetornoSucessoPagSantanderQrCodePixV10>(urlComplemento, documento);
                PrenecherDadosRespostaConsulta<RetornoSucessoPagSantanderQrCodePixV10>(resposta, urlComplemento, documento);
            }
        }

        /// <summary>
        /// Sends one POST per GPS document to the tax-by-fields resource. A successful creation is
        /// followed by the authorization PATCH inside the response handling, so each document is
        /// fully processed before the next one starts.
        /// </summary>
        private void EnviarLotePagamentoTributosGps(List<DocumentoPagamento> docsPagamento)
        {
            var documentosTributosGps = ObterDocumentosTributosGps(docsPagamento);
            if (!documentosTributosGps.Any()) return;

            const string complementoUrl = "/taxes_by_fields_payments";
            foreach (var documentoTributoGps in documentosTributosGps)
            {
                var objCorpoTributosGps = ObterCorpoTributosGps(documentoTributoGps);
                EnviarPagamentos<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(objCorpoTributosGps, documentoTributoGps, complementoUrl);
            }
        }

        /// <summary>
        /// A document is selected when it is a tax without barcode and its bank form is TributoGps.
        /// DARF and GARE use the same payment type and are told apart only by
        /// FormaDePagamentoBanco.
        /// </summary>
        private static List<DocumentoPagamento> ObterDocumentosTributosGps(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoTributosSemCodigoDeBarras = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras };
            var tiposDeTributosPermitido = new List<EnumFormaDePagamentoBancoPadraoConsolidado> { EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps };

            return docsPagamento.Where(c => tipoPagamentoTributosSemCodigoDeBarras.Contains(c.TipoPagamento) && tiposDeTributosPermitido.Contains(c.FormaDePagamentoBanco)).ToList();
        }

        /// <summary>
        /// GPS body by field number. field03 is capped at 4 characters and field05 is the payer
        /// registration without symbols, capped at 15. Amounts use invariant en-US format with 2
        /// decimals, for example 1234.5 becomes "1234.50". Dates are yyyy-MM or yyyy-MM-dd.
        /// </summary>
        private JsonObject ObterCorpoTributosGps(DocumentoPagamento docTributoGare)
        {
            // A null revenue code leaves field03 present with a null value rather than removing
            // the key. field04 carries only year and month, for example March 2024 gives
            // "2024-03".
            var retorno = new JsonObject
            {
                ["id"] = ObterNovoId(),
                ["field01"] = docTributoGare.Sacado.Nome,
                ["field03"] = docTributoGare.CodigoDaReceita?.MaxLength(4),
                ["field04"] = docTributoGare.DataReferencia.ToString("yyyy-MM"),
                ["field05"] = ObterInscricaoContribuite(docTributoGare).RemovaSimbolos().MaxLength(15),
                ["field06"] = docTributoGare.ValorPrincipal.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["field09"] = docTributoGare.ValorOutraEntidade.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["field10"] = docTributoGare.ValorDeJuros.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["paymentDate"] = docTributoGare.DataPagamento.ToString("yyyy-MM-dd"),
                ["taxType"] = ObterTipoTributo(docTributoGare)
            };

            return retorno;
        }

        /// <summary>
        /// One POST to "/transfer" per TED document. The create response is read as
        /// RetornoSucessoPagSantanderTed, which is a different type from the one the TED query path
        /// uses.
        /// </summary>
        private void EnviarLotePagamentoTed(List<DocumentoPagamento> docsPagamento)
        {
            var docsPagamentoTed = ObterDocumentosTed(docsPagamento);
            if (!docsPagamentoTed.Any()) return;

            const string complementoUrl = "/transfer";
            foreach (var documentoTed in docsPagamentoTed)
            {
                var objCorpoTed = ObterCorpoTed(documentoTed);
                EnviarPagamentos<RetornoSucessoPagSantanderTed>(objCorpoTed, documentoTed, complementoUrl);
            }
        }

        /// <summary>
        /// Selects every PagamentoTed document. There is no further filter on payment form as there
        /// is for taxes.
        /// </summary>
        private static List<DocumentoPagamento> ObterDocumentosTed(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoTributosSemCodigoDeBarras = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoTed };
            return docsPagamento.Where(c => tipoPagamentoTributosSemCodigoDeBarras.Contains(c.TipoPagamento)).ToList();
        }

        /// <summary>
        /// TED body. The source account is the payer's account and the destination account is the
        /// beneficiary's. The account number is the number without its "-suffix" followed by the
        /// check digit, capped at 20 characters.
        /// </summary>
        private JsonObject ObterCorpoTed(DocumentoPagamento documentoTed)
        {
            // transferValue is sent as a number rounded to 2 places, while the Pix and tax bodies
            // send formatted strings. destinationType is fixed, so every TED goes as the single
            // transfer kind named in the inline note.
            var retorno = new JsonObject
            {
                ["id"] = ObterNovoId(),
                ["sourceAccount"] = ObterContaDeOrigemTed(documentoTed.ContaSacado),
                ["transferValue"] = documentoTed.ValorPagamento.ArredondaPara2Decimal(),
                ["destinationType"] = "STR0008", //STR0008 - Crédito em conta
            };

            // The destination is the payee (Cendente) account, while the source in sourceAccount
            // is the payer's account.
            var contaTed = documentoTed.ContaCedente;
            // The purpose is looked up with leading zeros removed from FinalidadeDocTed, for
            // example "05" is looked up as "5". The registration type and number come from the
            // payee entity, not from the account.
            var destinationAccount = new JsonObject
            {
                ["bankCode"] = contaTed.CodigoDoBanco,
                ["branchCode"] = ObterNumeroDaAgenciaSemDigito(contaTed),
                ["accountNumber"] = ObterNumeroDaContaComDigito(contaTed, TamanhoMaximoDaContaTed),
                ["typeAccount"] = ObterTipoDeContaTed(contaTed.TipoConta),
                ["legalEntityIdentifier"] = ObterTipoDeInscricao(documentoTed.Cendente),
                ["documentIdentifierNumber"] = ObterInscricao(documentoTed.Cendente),
                ["name"] = documentoTed.Cendente.Nome,
                ["purpose"] = new TabelaFinalidadesPagamentoSantanderApi().ObterDescricaoPor(documentoTed.FinalidadeDocTed.TrimStart('0')),
            };

            // ispbCode is added only for payment accounts. For other account types the bank is
            // identified by bankCode alone.
            if(contaTed.TipoConta == TipoContaBancariaEnum.ContaPagamento)
                destinationAccount.Add("ispbCode", ObterBancoIspb(contaTed));
            
            // destinationAccount is added after the conditional ispbCode, so the nested object is
            // complete when it is attached.
            retorno.Add("destinationAccount", destinationAccount);
            return retorno;
        }

        /// <summary>
        /// Only branch and account with check digit are sent. The same builder is reused for the
        /// authorization body in PreencherDadosDaRespostaTed, so creation and authorization name
        /// the same source account.
        /// </summary>
        private JsonObject ObterContaDeOrigemTed(IIdentificacaoDaContaCorrente contaSacado)
        {
            var paymentSourceAccount = new JsonObject
            {
                ["branchCode"] = ObterNumeroDaAgenciaSemDigito(contaSacado),
                ["accountNumber"] = ObterNumeroDaContaComDigito(contaSacado, TamanhoMaximoDaContaTed)
            };

            return paymentSourceAccount;
        }

        /// <summary>
        /// Keeps the part before the first '-', trimmed and capped at 4 characters. For example
        /// "1234-5" becomes "1234", and a null branch gives null.
        /// </summary>
        private static string ObterNumeroDaAgenciaSemDigito(IIdentificacaoDaContaCorrente conta)
            => conta.NumeroDaAgencia?.Split('-')[0].Trim().MaxLength(TamanhoMaximoDaAgencia);
        
        /// <summary>
        /// Removes any "-digit" typed into the number and then adds the separate check digit. For
        /// example number "12345-6" with digit "6" becomes "123456". MaxLength keeps the leftmost
        /// characters up to the cap given by the caller.
        /// </summary>
        private static string ObterNumeroDaContaComDigito(IIdentificacaoDaContaCorrente conta, int tamanhoMaximo)
        {
            // When NumeroDaConta is null, the concatenation treats it as empty and the result is
            // just the check digit. When both are null, the result is an empty string before
            // MaxLength.
            var numeroContaSemDigito = conta.NumeroDaConta?.Split('-')[0].Trim();
            var digitoContaVerificador = conta.DigitoVerificadorDaConta?.Trim();
            return (numeroContaSemDigito + digitoContaVerificador).MaxLength(tamanhoMaximo);
        }

        /// <summary>
        /// An unmapped account type gives an empty string, not null, so the field is still sent.
        /// </summary>
        private string ObterTipoDeContaTed(TipoContaBancariaEnum tipoConta)
        {
            var retorno = string.Empty;

            switch (tipoConta)
            {
                case TipoContaBancariaEnum.ContaCorrente:
                    retorno = "CC";
                    break;
                case TipoContaBancariaEnum.ContaPagamento:
                    retorno = "PG";
                    break;
                case TipoContaBancariaEnum.ContaPoupanca:
                    retorno = "PP";
                    break;
            }

            return retorno;
        }
        
        /// <summary>
        /// One POST per DARF document to the shared tax-by-fields resource. The body's taxType
        /// "DARF" tells the API which tax it is.
        /// </summary>
        private void EnviarLotePagamentoTributosDarfNormal(List<DocumentoPagamento> docsPagamento)
        {
            var documentosDarf = ObterDocumentosTributosDarfNormal(docsPagamento);
            if (!documentosDarf.Any()) return;

            const string complementoUrl = "/taxes_by_fields_payments";
            foreach (var documentoDarf in documentosDarf)
            {
                var objCorpoTributosDarfNormal = ObterCorpoTributosDarfNormal(documentoDarf);
                EnviarPagamentos<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(objCorpoTributosDarfNormal, documentoDarf, complementoUrl);
            }
        }

        /// <summary>
        /// A document is selected when it is a tax without barcode and its bank form is
        /// TributoDarfNormal.
        /// </summary>
        private static List<DocumentoPagamento> ObterDocumentosTributosDarfNormal(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoTributosSemCodigoDeBarras = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras };
            var tiposDeTributosPermitido = new List<EnumFormaDePagamentoBancoPadraoConsolidado> { EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal };
            return docsPagamento.Where(c => tipoPagamentoTributosSemCodigoDeBarras.Contains(c.TipoPagamento) && tiposDeTributosPermitido.Contains(c.FormaDePagamentoBanco)).ToList();
        }

        /// <summary>
        /// DARF body. field02 is the reference date with the full date, field03 is the state
        /// registration with symbols and spaces removed, and field04 is the revenue code capped at
        /// 4 characters.
        /// </summary>
        private JsonObject ObterCorpoTributosDarfNormal(DocumentoPagamento docTributoGare)
        {
            // field02 and field06 are full dates, the reference date and the due date, while
            // paymentDate is the date the payment is scheduled for. Amounts use the same en-US
            // two-decimal formatting as the other tax bodies.
            var retorno = new JsonObject
            {
                ["id"] = ObterNovoId(),
                ["field01"] = docTributoGare.Sacado.Nome,
                ["field02"] = docTributoGare.DataReferencia.ToString("yyyy-MM-dd"),
                ["field03"] = docTributoGare.Sacado.InscricaoEstadual?.RemovaSimbolos().RemovaEspacos(),
                ["field04"] = docTributoGare.CodigoDaReceita?.MaxLength(4),
                ["field05"] = docTributoGare.NumeroDocumento.RemovaSimbolos(),
                ["field06"] = docTributoGare.DataVencimento.ToString("yyyy-MM-dd"),
                ["field07"] = docTributoGare.ValorPrincipal.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["field08"] = docTributoGare.ValorDeMulta.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["field09"] = docTributoGare.ValorDeJuros.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["paymentDate"] = docTributoGare.DataPagamento.ToString("yyyy-MM-dd"),
                ["taxType"] = ObterTipoTributo(docTributoGare)
            };

            return retorno;
        }

        /// <summary>
        /// One POST per GARE document. Each goes through the same creation and authorization
        /// handling as DARF and GPS.
        /// </summary>
        private void EnviarLotePagamentoTributosGere(List<DocumentoPagamento> docsPagamento)
        {
            #region Enviando os Tributos Gare para o Santander
            var documentosTributosGare = ObterDocumentosTributosGare(docsPagamento);
            if (!documentosTributosGare.Any()) return;

            const string complementoUrl = "/taxes_by_fields_payments";
            foreach (var documentoTributoGare in documentosTributosGare)
            {
                var objCorpoTributosSemCodigoDeBarras = ObterCorpoTributosGare(documentoTributoGare);
                EnviarPagamentos<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(objCorpoTributosSemCodigoDeBarras, documentoTributoGare, complementoUrl);
            }
            #endregion

        }

        /// <summary>
        /// A document is selected when it is a tax without barcode and its bank form is one of the
        /// three GARE forms.
        /// </summary>
        private static List<DocumentoPagamento> ObterDocumentosTributosGare(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoTributosSemCodigoDeBarras = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras };
            var tiposDeTributosPermitido = new List<EnumFormaDePagamentoBancoPadraoConsolidado> { EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpDr, EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms, EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpItCmd };
            return docsPagamento.Where(c => tipoPagamentoTributosSemCodigoDeBarras.Contains(c.TipoPagamento) && tiposDeTributosPermitido.Contains(c.FormaDePagamentoBanco)).ToList();
        }

        /// <summary>
        /// GARE body. field09 sends the principal minus the amount for the other entity, for
        /// example 1000.00 - 150.00 gives "850.00". The keys field010 and field011 are sent exactly
        /// as written.
        /// </summary>
        private JsonObject ObterCorpoTributosGare(DocumentoPagamento docTributoGare)
        {
            // field05 falls back from the document's contributor registration to the payee's
            // CPF/CNPJ. field07 is year and month only, and field08 keeps at most 9 characters of
            // the installment or notification number.
            var corpo = new JsonObject
            {
                ["id"] = ObterNovoId(),
                ["field02"] = docTributoGare.DataVencimento.ToString("yyyy-MM-dd"),
                ["field03"] = docTributoGare.CodigoDaReceita?.MaxLength(4),
                ["field04"] = docTributoGare.Sacado.InscricaoEstadual?.RemovaSimbolos().RemovaEspacos(),
                ["field05"] = ObterInscricaoContribuite(docTributoGare),
                ["field06"] = docTributoGare.DividaAtivaEtiqueta,
                ["field07"] = docTributoGare.DataReferencia.ToString("yyyy-MM"),
                ["field08"] = docTributoGare.NumeroParcelaNotificacao.MaxLength(9),
                ["field09"] = (docTributoGare.ValorPrincipal - docTributoGare.ValorOutraEntidade).FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["field010"] = docTributoGare.ValorDeJuros.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["field011"] = docTributoGare.ValorDeMulta.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["paymentDate"] = docTributoGare.DataPagamento.ToString("yyyy-MM-dd"),
                ["taxType"] = ObterTipoTributo(docTributoGare)
            };
            return corpo;
        }
        
        /// <summary>
        /// Maps the bank payment form to the API taxType. Any other form throws, which stops the
        /// whole batch.
        /// </summary>
        private object ObterTipoTributo(DocumentoPagamento documentoPagamento)
        {
            // Called while building each tax body, so an unmapped form throws during body
            // building, before that document's request is made.
            switch (documentoPagamento.FormaDePagamentoBanco)
            {
                //DARF
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal:
                    return "DARF";
                //GPS
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps:
                    return "GPS";
                //GARE
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms:
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpDr:
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpItCmd:
                    return "GARE";
                default:
                    throw new Exception("Não é permitido o pagamento para " + documentoPagamento.FormaDePagamentoBanco.GetDescription());
            }
        }

        /// <summary>
        /// One POST per QR code document to the same "/pix_payments" resource as Pix transfers.
        /// Only the response type differs.
        /// </summary>
        private void EnviarLotePagamentoQrCodePix(List<DocumentoPagamento> docsPagamento)
        {
            const string complementoUrl = "/pix_payments";
            var documentosTransferenciasPix = ObterDocumentosQrCodePix(docsPagamento);

            if (!documentosTransferenciasPix.Any()) return;
            foreach (var doTransferenciaPix in documentosTransferenciasPix)
            {
                var objCorpoPix = ObterCorpoQrCodePix(doTransferenciaPix);
                EnviarPagamentos<RetornoSucessoPagSantanderQrCodePixV10>(objCorpoPix, doTransferenciaPix, complementoUrl);
            }
        }

        /// <summary>
        /// Selects every PagamentoPixQrCode document.
        /// </summary>
        private static List<DocumentoPagamento> ObterDocumentosQrCodePix(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoTransferencia = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoPixQrCode };
            return docsPagamento.Where(c => tipoPagamentoTransferencia.Contains(c.TipoPagamento)).ToList();
        }

        /// <summary>
        /// The QR code body carries only the value and the raw payload. The beneficiary data comes
        /// from the QR code itself.
        /// </summary>
        private JsonObject ObterCorpoQrCodePix(DocumentoPagamento documentoQrCodePix)
        {
            // paymentValue is a string with two decimals, for example 10 becomes "10.00", and
            // qrCode is sent exactly as stored.
            var corpo = new JsonObject
            {
                ["id"] = ObterNovoId(),
                ["paymentValue"] = documentoQrCodePix.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["qrCode"] = documentoQrCodePix.QrCodePix
            };
            return corpo;
        }

        /// <summary>
        /// The body is built from the first document of the batch, so the workspace is named and
        /// debited by that document's payer account.
        /// </summary>
        private void CriarWorkspace(List<DocumentoPagamento> documentosPagamento)
        {
            // Both callers pass PagamentoOnline.DocumentosPagamento, so the body source and the
            // list that receives the errors or the new id are the same list.
            var objetoCorpoCredenciar = ObterJsonCorpoWorkspace(PagamentoOnline.DocumentosPagamento);
            PreencherDadosDaRespostaCredenciar(documentosPagamento, objetoCorpoCredenciar);
        }

        private void PreencherDadosDaRespostaCredenciar(List<DocumentoPagamento> documentosPagamento, object objCorpoCredenciar)
        {
            // Posts to the base URI, which at this point ends in "/workspaces" because no
            // workspace id is set yet.
            var respostaDoWebservice = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpoCredenciar);
            // On 200/201 the body is read as the workspace response, and only its id is used
            // below.
            var resposta = ConverteRetornoEmResposta<RetornoSucessoPagSantanderWorkspaceV10>(respostaDoWebservice);
            // Any result that is not the workspace type falls into the error handling, and in
            // every branch of it the method returns without storing an id.
            if (!(resposta is RetornoSucessoPagSantanderWorkspaceV10 retornoWorkspace))
            {
                // A response that is neither success nor the known error type is ignored. The id
                // stays empty and the caller goes on without a workspace.
                if (!(resposta is RetornoSantanderErroV10 erroWorkspace)) return;

                if (erroWorkspace.ErroToken)
                {
                    // After a 401 it gets a token and posts again. Because the token is only
                    // refreshed when the cached one has expired, a 401 with a token still inside
                    // its validity repeats without limit.
                    var retornoToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(retornoToken))
                    {
                        documentosPagamento.ForEach(d =>
                        {
                            // The token error is added to every document, with the payee's name
                            // taken per document.
                            d.ErrosPagamento.Add("Erro: [" + retornoToken + "] ao registrar o workspace da empresa [" + d.Cendente.Nome + "]");
                            d.JsonEnviadoNaApi = objCorpoCredenciar.ToString();
                        });
                    }
                    else PreencherDadosDaRespostaCredenciar(documentosPagamento, objCorpoCredenciar);
                }
                else
                {
                    // Uses the detailed error list when there is one, otherwise the top-level code
                    // and message, for example "[400 - invalid]".
                    var mensagemErro = (erroWorkspace._errors?.Any() ?? false)
                        ? erroWorkspace._errors.Select(m => ("[" + m._code + " - " + m._message + "]").Trim())
                        : new List<string>() { ("[" + erroWorkspace._errorCode + " - " + erroWorkspace._message + "]").Trim() };

                    documentosPagamento.ForEach(d =>
                    {
                        d.ErrosPagamento.Add("Erro: [" + string.Join(", ", mensagemErro) + "] ao registrar o workspace da empresa [" + d.Cendente.Nome + "]");
                        d.JsonEnviadoNaApi = objCorpoCredenciar.ToString();
                        d.JsonRetornoApi = erroWorkspace.JsonRetorno;
                    });
                }



                return;
            }

            // Stores the new workspace id on every payee and on the configuration, so later calls
            // build the workspace path from it.
            documentosPagamento.ForEach(d => d.Cendente.IdCredenciamento = retornoWorkspace.id);
            // The id is stored only on the configuration here. The callers then run
            // PreencherDadosParaComunicacao so the new id goes into the base URI.
            PagamentoOnline.ChaveAutenticacao3 = retornoWorkspace.id;
        }

        private JsonObject ObterJsonCorpoWorkspace(List<DocumentoPagamento> documentosPagamento)
        {
            // FirstOrDefault on an empty list gives null, and the next line then throws.
            var objDocumento = documentosPagamento.FirstOrDefault();
            // The first document's payer account becomes the workspace's main debit account, so
            // every payment in the batch is debited from that one account unless a body sets
            // another.
            var contaBancaria = objDocumento.ContaSacado;
            var entidadeBancaria = objDocumento.Sacado;
            // The description identifies the workspace by the payer's CPF/CNPJ digits.
            var nomeWorkSpace = "W_Pagamento " + entidadeBancaria.CnpjCpf.RemovaSimbolos();
            // All payment families are switched on, so the one workspace accepts every resource
            // this class posts to: Pix, barcode, boleto, tax by fields and transfer.
            var objetoCorpo = new JsonObject
            {
                {"type", "PAYMENTS"},
                {"description", nomeWorkSpace},
                {"pixPaymentsActive", true},
                {"barCodePaymentsActive", true},
                {"bankSlipPaymentsActive", true},
                {"taxesByFieldPaymentsActive", true},
                {"vehicleTaxesPaymentsActive", true},
                {"bankTransferPaymentsActive", true},
            };

            // The DDA and webhook flags are sent only when the parameter exists and is not empty.
            // Otherwise the API's own default applies.
            var ativaDda = PagamentoOnline.ParametrosApi?.FirstOrDefault(p => p.Nome == NomeParametroAtivaDda)?.Valor;
            if (!string.IsNullOrEmpty(ativaDda))
            {
                // The parameter text is turned into a boolean by ObterValorSimNaoParaBoolean, and
                // the result is added as a JSON boolean.
                var ativaBoletosDda = ativaDda.ObterValorSimNaoParaBoolean();
                
                objetoCorpo.Add("bankSlipAvailableActive", ativaBoletosDda);
            }

            var ativaWebHook = PagamentoOnline.ParametrosApi?.FirstOrDefault(p => p.Nome == NomeParametroAtivaWebHook)?.Valor;
            if (!string.IsNullOrEmpty(ativaWebHook))
            {
                //Ativa o envio e recebimento do WebHook
                var ativarWebHook = ativaWebHook.ObterValorSimNaoParaBoolean();

                objetoCorpo.Add("bankSlipAvailableWebhookActive", ativarWebHook);
            }

            // The account number goes through the 12-character workspace cap, while TED and Pix
            // beneficiary accounts allow 20.
            var mainDebitAccount = new JsonObject
            {
                {"branch", ObterNumeroDaAgenciaSemDigito(contaBancaria)},
                {"number", ObterNumeroDaContaComDigito(contaBancaria, TamanhoMaximoDaContaWorkspace)},
            };
            objetoCorpo.Add("mainDebitAccount", mainDebitAccount);
            return objetoCorpo;
        }

        /// <summary>
        /// Rejects the whole call when any document has a type outside the six listed. For example,
        /// two documents of one unsupported type and one of another give a message naming the two
        /// types once each.
        /// </summary>
        private void ValidaFormaDePagamento(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentosImplementados = new List<EnumTipoPagamentoOnline>{
                EnumTipoPagamentoOnline.TransferenciaPix,
                EnumTipoPagamentoOnline.PagamentoPixQrCode,
                EnumTipoPagamentoOnline.PagamentoBoleto,
                EnumTipoPagamentoOnline.PagamentoArrecadacao,
                EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras,
                EnumTipoPagamentoOnline.PagamentoTed
            };
            // Groups by description so each unsupported type appears only once in the message,
            // however many documents carry it.
            var tipoPagamentosNaoImplementados = docsPagamento.Where(c => !tipoPagamentosImplementados.Contains(c.TipoPagamento)).GroupBy(x => x.TipoPagamento.GetDescription()).Select(x => x.Key).ToList();

            if (tipoPagamentosNaoImplementados.Any())
            {
                // The exception leaves every document untouched, since no request has been made
                // yet.
                throw new Exception("Tipo de pagamento [" + string.Join(",", tipoPagamentosNaoImplementados) + "] não implementado para o processo [" + ProcessoWebService.GetDescription() + "] nesse banco");
            }
        }

        /// <summary>
        /// GPS query. Documents without a protocol were never created and are skipped. Settled ones
        /// are queried again.
        /// </summary>
        private void ConsultaPagamentoGps(List<DocumentoPagamento> docsConsulta)
        {
            var tipoPagamentoGps = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras };
            var documentosGps = docsConsulta.Where(c => tipoPagamentoGps.Contains(c.TipoPagamento) && c.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps && !string.IsNullOrEmpty(c.ProtocoloPagamentoOnline)).ToList();
            if (!documentosGps.Any()) return;

            foreach (var documento in documentosGps)
            {
                PreencherDadosParaComunicacao();
                var urlComplemento = "/" + ObterUrlComplementoPor(documento) + "/" + documento.ProtocoloPagamentoOnline;
                var resposta = ConsultaPagamento<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(urlComplemento, documento);
                PrenecherDadosRespostaConsulta<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(resposta, urlComplemento, documento);
            }
        }

        /// <summary>
        /// DARF query, with the same filter shape as GPS. The selector is FormaDePagamentoBanco ==
        /// TributoDarfNormal.
        /// </summary>
        private void ConsultaPagamentoDarfNormal(List<DocumentoPagamento> docsConsulta)
        {
            var tipoPagamentoGuiasCodigoDeBarras = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras };
            var documentosTributo = docsConsulta.Where(c => tipoPagamentoGuiasCodigoDeBarras.Contains(c.TipoPagamento) && c.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal && !string.IsNullOrEmpty(c.ProtocoloPagamentoOnline)).ToList();
            if (!documentosTributo.Any()) return;
            foreach (var documento in documentosTributo)
            {
                PreencherDadosParaComunicacao();
                var urlComplemento = "/" + ObterUrlComplementoPor(documento) + "/" + documento.ProtocoloPagamentoOnline;
                var resposta = ConsultaPagamento<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(urlComplemento, documento);
                PrenecherDadosRespostaConsulta<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(resposta, urlComplemento, documento);
            }
        }

        /// <summary>
        /// Uses the document's own contributor registration when it has one, otherwise the payee's
        /// CPF/CNPJ.
        /// </summary>
        private string ObterInscricaoContribuite(DocumentoPagamento documentoPagamento)
        {
            if (string.IsNullOrEmpty(documentoPagamento.InscricaoContribuinte)) return ObterInscricao(documentoPagamento.Cendente); // Passando somente a inscrição

            // Unlike ObterInscricao, no CPF- or CNPJ-specific routine runs here. Only symbols and
            // spaces are removed from the stored registration.
            return documentoPagamento.InscricaoContribuinte.RemovaSimbolos().RemovaEspacos(); // Passando somente a inscrição
        }

        /// <summary>
        /// Barcode (collection guide) query. Settled documents are not excluded, so a settled
        /// status can be replaced by the bank's latest answer.
        /// </summary>
        private void ConsultaPagamentoGuiasComCodigoDeBarras(List<DocumentoPagamento> docsConsulta)
        {
            var tipoPagamentoGuiasCodigoDeBarras = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoArrecadacao };
            var documentosGuias = docsConsulta.Where(c => tipoPagamentoGuiasCodigoDeBarras.Contains(c.TipoPagamento) && !string.IsNullOrEmpty(c.ProtocoloPagamentoOnline)).ToList();

            if (!documentosGuias.Any()) return;
            
            foreach (var documento in documentosGuias)
            {
                PreencherDadosParaComunicacao();
                var urlComplemento = "/" + ObterUrlComplementoPor(documento) + "/" + documento.ProtocoloPagamentoOnline;
                var resposta = ConsultaPagamento<RetornoSucessoPagSantanderTributoCodigoDeBarrasV10>(urlComplemento, documento);
                PrenecherDadosRespostaConsulta<RetornoSucessoPagSantanderTributoCodigoDeBarrasV10>(resposta, urlComplemento, documento);
            }
        }
        
        /// <summary>
        /// One POST per collection-guide document to "/barcode_payments", using the same
        /// code-and-date body as boletos.
        /// </summary>
        private void EnviarLoteGuiasComCodigoDeBarras(List<DocumentoPagamento> docsPagamento)
        {
            var documentosArrecadacao = ObterDocumentosGuiasComCodigoDeBarras(docsPagamento);
            if (!documentosArrecadacao.Any()) return;

            const string complementoUrl = "/barcode_payments";
            foreach (var documentoArrecadacao in documentosArrecadacao)
            {
                var objCorpoGuiaCodigoDeBarras = ObterCorpoComCodigoDeBarras(documentoArrecadacao);
                EnviarPagamentos<RetornoSucessoPagSantanderTributoCodigoDeBarrasV10>(objCorpoGuiaCodigoDeBarras, documentoArrecadacao, complementoUrl);
            }
        }

        private static List<DocumentoPagamento> ObterDocumentosGuiasComCodigoDeBarras(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoArrecadacao = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoArrecadacao };
            return docsPagamento.Where(c => tipoPagamentoArrecadacao.Contains(c.TipoPagamento)).ToList();
        }

        /// <summary>
        /// Shared by boletos and barcode guides, for both sending and preview. The amount is not
        /// part of the creation body; it goes later in the authorization PATCH.
        /// </summary>
        private JsonObject ObterCorpoComCodigoDeBarras(DocumentoPagamento documento)
        {
            var corpo = new JsonObject
            {
                ["id"] = ObterNovoId(),
                ["code"] = documento.CodigoDeBarras,
                ["paymentDate"] = documento.DataPagamento.ToString("yyyy-MM-dd")
            };

            return corpo;
        }
        /// <summary>
        /// Boleto query by protocol. Documents without a protocol are skipped.
        /// </summary>
        private void ConsultaPagamentoBoletos(List<DocumentoPagamento> docsConsulta)
        {
            var tipoPagamentoBoletos = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoBoleto };
            var documentosBoleto = docsConsulta.Where(c => tipoPagamentoBoletos.Contains(c.TipoPagamento) && !string.IsNullOrEmpty(c.ProtocoloPagamentoOnline)).ToList();
            if (!documentosBoleto.Any()) return;
            foreach (var documento in documentosBoleto)
            {
                PreencherDadosParaComunicacao();
                var urlComplemento = "/" + ObterUrlComplementoPor(documento) + "/" + documento.ProtocoloPagamentoOnline;
                var resposta = ConsultaPagamento<RetornoSucessoPagSantanderBoletoV10>(urlComplemento, documento);
                PrenecherDadosRespostaConsulta<RetornoSucessoPagSantanderBoletoV10>(resposta, urlComplemento, documento);
            }
        }

        /// <summary>
        /// One POST per boleto to "/bank_slip_payments". A successful creation leads straight to
        /// the authorization PATCH in PreencherDadosDaRespostaBoleto.
        /// </summary>
        private void EnviarLoteBoletos(List<DocumentoPagamento> docsPagamento)
        {
            var documentosBoleto = ObterDocumentosBoletos(docsPagamento);

            if (!documentosBoleto.Any()) return;

            const string complementoUrl = "/bank_slip_payments";
            foreach (var documento in documentosBoleto)
            {
                var objCorpoBoleto = ObterCorpoComCodigoDeBarras(documento);
                EnviarPagamentos<RetornoSucessoPagSantanderBoletoV10>(objCorpoBoleto, documento, complementoUrl);
            }
        }

        private static List<DocumentoPagamento> ObterDocumentosBoletos(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoBoletos = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoBoleto };
            return docsPagamento.Where(c => tipoPagamentoBoletos.Contains(c.TipoPagamento)).ToList();
        }

        /// <summary>
        /// Each call returns a new Guid string, so every body built gets a distinct id. A resend
        /// after a 401 reuses the built object and so keeps its id.
        /// </summary>
        private string ObterNovoId() => Guid.NewGuid().ToString();

        /// <summary>
        /// Leading zeros are removed, for example 05032024 becomes "5032024".
        /// </summary>
        private object ObterDataFormatada(DateTime data, string formato = "ddMMyyyy")
        {
            return data.ConverteDataParaString(formato).TrimStart('0');
        }

        /// <summary>
        /// Pix transfer query. It leaves out Liquidado documents, like the QR code and TED queries.
        /// </summary>
        private void ConsultaTransferenciasPix(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumentoTransferencia = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.TransferenciaPix };
            var documentosTransferenciasPix = docsConsulta.Where(c => tiposDocumentoTransferencia.Contains(c.TipoPagamento)
                                                                      && c.SituacaoPagamento != SituacaoDaOcorrenciaEnum.Liquidado && !string.IsNullOrEmpty(c.ProtocoloPagamentoOnline)).ToList();

            if (!documentosTransferenciasPix.Any()) return;
            
            foreach (var documento in documentosTransferenciasPix)
            {
                PreencherDadosParaComunicacao();
                var urlComplemento = "/" + ObterUrlComplementoPor(documento) + "/" + documento.ProtocoloPagamentoOnline;
                var resposta = ConsultaPagamento<RetornoSucessoPagSantanderTranferenciaPixV10>(urlComplemento, documento);
                PrenecherDadosRespostaConsulta<RetornoSucessoPagSantanderTranferenciaPixV10>(resposta, urlComplemento, documento);
            }
        }

        /// <summary>
        /// The TED query reads RetornoSucessoConsultaPagSantanderTed, whose fill method also sets
        /// AutenticacaoPagamento, which the TED creation fill does not.
        /// </summary>
        private void ConsultaTransferenciasTed(List<DocumentoPagamento> docsConsulta)
        {
            var tiposDocumentoTransferencia = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.PagamentoTed };
            var documentosTransferenciasTed = docsConsulta.Where(c => tiposDocumentoTransferencia.Contains(c.TipoPagamento)
                                                                      && c.SituacaoPagamento != SituacaoDaOcorrenciaEnum.Liquidado && !string.IsNullOrEmpty(c.ProtocoloPagamentoOnline)).ToList();
            if (!documentosTransferenciasTed.Any()) return;
            
            foreach (var documento in documentosTransferenciasTed)
            {
                PreencherDadosParaComunicacao();
                var urlComplemento = "/" + ObterUrlComplementoPor(documento) + "/" + documento.ProtocoloPagamentoOnline;
                var resposta = ConsultaPagamento<RetornoSucessoConsultaPagSantanderTed>(urlComplemento, documento);
                PrenecherDadosRespostaConsulta<RetornoSucessoConsultaPagSantanderTed>(resposta, urlComplemento, documento);
            }
        }

        /// <summary>
        /// T is the expected success type used when the query is repeated after a token renewal. A
        /// response type not listed in the switch leaves the document unchanged.
        /// </summary>
        private void PrenecherDadosRespostaConsulta<T>(object resposta, string urlComplemento, DocumentoPagamento documentoPagamento)
        {
            // Dispatches on the runtime type that ConverteRetornoEmResposta produced. A null, for
            // example from an empty 200 body, matches no case and leaves the document as
            // ConsultaPagamento left it.
            switch (resposta)
            {
                case RetornoSucessoPagSantanderTranferenciaPixV10 retornoTransferenciaPix:
                    PreencherDadosSucessoTransferenciaPix(retornoTransferenciaPix, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderBoletoV10 retornoBoleto:
                    PreencherDadosSucessoBoleto(retornoBoleto, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderQrCodePixV10 retornoQrCodePix:
                    PreencherDadosSucessoQrCodePix(retornoQrCodePix, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderTributoCodigoDeBarrasV10 retornoGuiaCodigoBarras:
                    PreencherDadosSucessoGuiasCodigoDeBarras(retornoGuiaCodigoBarras, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10 sucessoTributosSemCodigoDeBarras:
                    PreencherDadosSucessoTributoSemCodigoDeBarras(sucessoTributosSemCodigoDeBarras, documentoPagamento);
                    break;
                case RetornoSucessoConsultaPagSantanderTed retornoTed:
                    PreencherDadosSucessoConsultaTransferenciaTed(retornoTed, documentoPagamento);
                    break;
                case RetornoSantanderErroV10 erroV10:
                    if (erroV10.ErroToken && !_reenviandoAposRenovarToken) //reenviar
                    {
                        // Forcing the expiry into the past makes ObterEPreencherTokenSeNecessario
                        // fetch a new token even if the cached one has not expired.
                        PagamentoOnline.ValidadeToken = DateTime.MinValue;
                        var retornoToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(retornoToken))
                        {
                            // Restores the workspace base URI and copies the new token into the
                            // communicator before the query is repeated.
                            PreencherDadosParaComunicacao();
                            // Repeats the same query once after a new token and handles the new
                            // response. A second 401 is recorded as an error.
                            _reenviandoAposRenovarToken = true;
                            try
                            {
                                resposta = ConsultaPagamento<T>(urlComplemento, documentoPagamento);
                                PrenecherDadosRespostaConsulta<T>(resposta, urlComplemento, documentoPagamento);
                            }
                            finally
                            {
                                _reenviandoAposRenovarToken = false;
                            }
                        }
                        else
                        {
                            // When a new token cannot be obtained, the messages of the original
                            // 401 response are recorded, not the token error text. For example
                            // _errorCode "401", code "E1", message "m" and field "f" give "401 -
                            // [E1- m: campo:f]".
                            if (erroV10._errors != null && erroV10._errors.Any())
                            {
                                erroV10._errors.ForEach(erro =>
                                {
                                    var mensagemErroConcatenada = !string.IsNullOrEmpty(erro._code) ? (erroV10._errorCode + " - [" + erro._code + "- " + erro._message + ": campo:" + erro._field + "]") : ("[" + erroV10._errorCode + " - " + erro._code + "]");
                                    documentoPagamento.ErrosPagamento.Add(mensagemErroConcatenada);
                                    documentoPagamento.JsonRetornoApi = erroV10.JsonRetorno;
                                });
                            }
                            else
                            {
                                var mensagemErro = erroV10._errorCode + " - " + erroV10._message;
                                documentoPagamento.ErrosPagamento.Add(mensagemErro);
                                documentoPagamento.JsonRetornoApi = erroV10.JsonRetorno;
                            }
                        }
                    }
                    else
                    {
                        // Non-token errors use a different format from the send path. For example
                        // code "E1", message "m" and field "f" give "E1 - m [campo:f]". Without a
                        // detail list the result is, for example, "404 - Not Found".
                        if (erroV10._errors != null && erroV10._errors.Any())
                        {
                            erroV10._errors.ForEach(erro =>
                            {
                                var mensagemErroConcatenada = erro._code + " - " + erro._message + " [campo:" + erro._field + "]";
                                documentoPagamento.ErrosPagamento.Add(mensagemErroConcatenada);
                                documentoPagamento.JsonRetornoApi = erroV10.JsonRetorno;
                            });
                        }
                        else
                        {
                            var mensagemErro = erroV10._errorCode + " - " + erroV10._message;
                            documentoPagamento.ErrosPagamento.Add(mensagemErro);
                            documentoPagamento.JsonRetornoApi = erroV10.JsonRetorno;
                        }
                    }
                    break;
            }
        }

        private object ConsultaPagamento<T>(string urlComplemento, DocumentoPagamento documentoPagamento)
        {
            // A GET with no body. The protocol path is appended to the workspace base URI that the
            // caller has just filled.
            var respostaDoWebservice = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, urlComplemento);
            // Stores the raw body before parsing, so the bank's response is kept even when the
            // parsing fails.
            documentoPagamento.JsonRetornoApi = ((IRestResponse)respostaDoWebservice).Content ?? string.Empty;//Retorno Original enviado pelo banco
            // T decides only how a 200/201 body is deserialized. Error statuses always produce
            // RetornoSantanderErroV10.
            return ConverteRetornoEmResposta<T>(respostaDoWebservice);
        }

        /// <summary>
        /// Maps the payment type to its resource path. Both Pix kinds share "pix_payments".
        /// </summary>
        private string ObterUrlComplementoPor(DocumentoPagamento documentoPagamento)
        {
            // Used by the queries to build "/{resource}/{protocol}". The send methods use their
            // own constants for the same paths.
            switch (documentoPagamento.TipoPagamento)
            {
                case EnumTipoPagamentoOnline.TransferenciaPix:
                case EnumTipoPagamentoOnline.PagamentoPixQrCode:
                    return "pix_payments";
                case EnumTipoPagamentoOnline.PagamentoBoleto:
                    return "bank_slip_payments";
                case EnumTipoPagamentoOnline.PagamentoArrecadacao:
                    return "barcode_payments";
                case EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras:
                    return "taxes_by_fields_payments";
                case EnumTipoPagamentoOnline.PagamentoTed:
                    return "transfer";
                default:
                    throw new Exception("Tipo " + documentoPagamento.TipoPagamento.GetDescription() + " de pagamento não compatível para o layout");
            }
        }

        /// <summary>
        /// One POST per Pix transfer. A successful creation leads to an authorization with the
        /// default value-and-status body.
        /// </summary>
        private void EnviarLoteTransferenciaPix(List<DocumentoPagamento> docsPagamento)
        {
            const string complementoUrl = "/pix_payments";
            var documentosTransferenciasPix = ObterDocumentosTransferenciaPix(docsPagamento);

            if (!documentosTransferenciasPix.Any()) return;
            foreach (var doTransferenciaPix in documentosTransferenciasPix)
            {
                var objCorpoPix = ObterCorpoTransferenciaPix(doTransferenciaPix);
                EnviarPagamentos<RetornoSucessoPagSantanderTranferenciaPixV10>(objCorpoPix, doTransferenciaPix, complementoUrl);
            }
        }

        /// <summary>
        /// Selects every TransferenciaPix document.
        /// </summary>
        private static List<DocumentoPagamento> ObterDocumentosTransferenciaPix(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoTransferencia = new List<EnumTipoPagamentoOnline> { EnumTipoPagamentoOnline.TransferenciaPix };
            return docsPagamento.Where(c => tipoPagamentoTransferencia.Contains(c.TipoPagamento)).ToList();
        }

        /// <summary>
        /// When the payee has a Pix key, the transfer goes by key (dictCode). Otherwise it goes by
        /// the payee's bank account data.
        /// </summary>
        private JsonObject ObterCorpoTransferenciaPix(DocumentoPagamento docTransferenciaPix)
        {
            // The value is a two-decimal string, and the rest of the body is chosen below by
            // whether the payee has a Pix key.
            var corpo = new JsonObject
            {
                ["id"] = ObterNovoId(),
                ["paymentValue"] = docTransferenciaPix.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2)
            };

            var contaCedente = docTransferenciaPix.ContaCedente;
            // The key takes precedence: when one is present, the account data is not sent even if
            // it is filled.
            if (!string.IsNullOrEmpty(contaCedente.ChavePix))
            {
                corpo.Add("dictCodeType", ObterTipoDeChavePix(contaCedente));
                corpo.Add("dictCode", ObterChavePix(contaCedente));
            }
            else
            {
                corpo.Add("beneficiary", ObterBeneficiarioDaTransferenciaPix(docTransferenciaPix));
            }

            return corpo;
        }

        private JsonObject ObterBeneficiarioDaTransferenciaPix(DocumentoPagamento docTransferenciaPix)
        {
            var contaCorrenteCedente = docTransferenciaPix.ContaCedente;
            var beneficiary = new JsonObject();

            var ispbBanco = ObterBancoIspb(contaCorrenteCedente);
            // Sends "ispb" when the bank code maps to an ISPB. Otherwise it sends "bankCode" with
            // the part before '-', for example "033-7" becomes "033".
            beneficiary.Add(string.IsNullOrEmpty(ispbBanco) ? "bankCode" : "ispb", string.IsNullOrEmpty(ispbBanco) ? contaCorrenteCedente.CodigoDoBanco?.Split('-')[0] : ispbBanco);

            // Any registration type other than Cpf is sent as "CNPJ".
            var documentTypeString = docTransferenciaPix.Cendente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "CPF" : "CNPJ";
            beneficiary.Add("documentType", documentTypeString);
            // The document number keeps at most 14 characters after RemovaSimbolos.
            beneficiary.Add("documentNumber", docTransferenciaPix.Cendente.CnpjCpf.RemovaSimbolos().MaxLength(14));
            beneficiary.Add("name", docTransferenciaPix.Cendente.Nome);
            beneficiary.Add("branch", ObterNumeroDaAgenciaSemDigito(contaCorrenteCedente));
            beneficiary.Add("number", ObterNumeroDaContaComDigito(contaCorrenteCedente, TamanhoMaximoDaContaPix));
            // An unmapped account type gives null for "type", and the key is still added.
            beneficiary.Add("type", ObterTipoDeConta(contaCorrenteCedente.TipoConta));
            return beneficiary;
        }

        private string ObterChavePix(IIdentificacaoDaContaCorrente contaCorrenteCedente)
        {
            switch (contaCorrenteCedente.TipoChavePix)
            {
                case TipoChavePixEnum.ChaveTelefone:
                    var chaveTelefone = contaCorrenteCedente.ChavePix?.TrimStart('+').RemovaSimbolos();
                    // Phone keys with fewer than 12 digits get "+55" added, for example
                    // "11987654321" becomes "+5511987654321". Longer keys are treated as already
                    // carrying a country code and only get "+" in front.
                    return (chaveTelefone?.Length < TamanhoMaximoDaContaWorkspace) ? ("+55" + chaveTelefone?.Trim()) : ("+" + chaveTelefone);
                // Email, CPF/CNPJ and random keys are sent exactly as stored, with no trimming or
                // symbol removal.
                default: return contaCorrenteCedente.ChavePix;
            }
        }

        private string ObterTipoDeConta(TipoContaBancariaEnum tipoConta)
        {
            switch (tipoConta)
            {
                case TipoContaBancariaEnum.ContaCorrente:
                    return "CONTA_CORRENTE";
                case TipoContaBancariaEnum.ContaPoupanca:
                    return "CONTA_POUPANCA";
                case TipoContaBancariaEnum.ContaPagamento:
                    return "CONTA_PAGAMENTO";
                default:
                    return null;
            }
        }

        private string ObterTipoDeChavePix(IIdentificacaoDaContaCorrente contaCedente)
        {
            switch (contaCedente.TipoChavePix)
            {
                case TipoChavePixEnum.ChaveTelefone:
                    return "CELULAR";
                case TipoChavePixEnum.ChaveCpfCnpj:
                    // Up to 11 digits after removing symbols counts as CPF, more counts as CNPJ. A
                    // null key gives a null length, the comparison is false, and the result is
                    // "CNPJ".
                    var tipoChave = contaCedente.ChavePix?.RemovaSimbolos()?.Trim().Length <= 11 ? "CPF" : "CNPJ";
                    return tipoChave;
                case TipoChavePixEnum.ChaveEmail:
                    return "EMAIL";
                case TipoChavePixEnum.ChaveAleatoria:
                    return "EVP";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Authorization is sent only for inclusion instructions. Otherwise the payment stays in
        /// the state the create call returned.
        /// </summary>
        private void LiberarPagamentoCasoNecessario<T>(DocumentoPagamento documento, string urlComplemento, JsonObject jsonCorpo = null)
        {
            // Only inclusion instructions are authorized here. Any other instruction leaves the
            // creation result as it is, and no PATCH is sent.
            if (documento.InstrucaoMovimentoRemessa != EnumCodigosDoMovimentoGenerico.InclusaoDePagamento) return;
            const string statusLiberado = "AUTHORIZED";
            // The default body, value plus AUTHORIZED, is used by both Pix kinds, whose callers
            // pass no body. The other kinds supply their own body with extra fields.
            var objCorpo = jsonCorpo ?? new JsonObject
            {
                ["paymentValue"] = documento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["status"] = statusLiberado
            };
            EnviarLiberacaoPagamento<T>(objCorpo, documento, urlComplemento);
        }

        /// <summary>
        /// PATCH to "/{resource}/{id}" with status AUTHORIZED. On failure the payment is marked
        /// Rejeitado even though it was created.
        /// </summary>
        private void EnviarLiberacaoPagamento<T>(JsonObject objCorpo, DocumentoPagamento documentoPagamento, string urlComplemento)
        {
            var respostaDoWebservice = ComunicadorWebService.ExecutarRequisicao(Method.PATCH, objCorpo, urlComplemento);
            // T names the expected success type. A successful PATCH refills protocol and status
            // from the authorization response, replacing what the creation response set.
            var resposta = ConverteRetornoEmResposta<T>(respostaDoWebservice);
            switch (resposta)
            {
                case RetornoSucessoPagSantanderBoletoV10 retornoSucessoBoleto:
                    PreencherDadosSucessoBoleto(retornoSucessoBoleto, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderTributoCodigoDeBarrasV10 retornoSucessoTributo:
                    PreencherDadosSucessoGuiasCodigoDeBarras(retornoSucessoTributo, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderTranferenciaPixV10 retornoSucessoTransferenciaFundos:
                    PreencherDadosSucessoTransferenciaPix(retornoSucessoTransferenciaFundos, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderQrCodePixV10 retornoSucessoQrCodePix:
                    PreencherDadosSucessoQrCodePix(retornoSucessoQrCodePix, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10 retornoSucessoTributoSemCodigoDeBarras:
                    PreencherDadosSucessoTributoSemCodigoDeBarras(retornoSucessoTributoSemCodigoDeBarras, documentoPagamento);
                    break;
                case RetornoSucessoPagSantanderTed retornoSucessoTed:
                    PreencherDadosSucessoTed(retornoSucessoTed, documentoPagamento);
                    break;
                case RetornoSantanderErroV10 erroLiberacaoPagamento:
                    if (erroLiberacaoPagamento.ErroToken && !_reenviandoAposRenovarToken) //reenviará após receber novo token
                    {
                        PagamentoOnline.ValidadeToken = DateTime.MinValue;
                        var retornoToken = ObterEPreencherTokenSeNecessario();
                        
                        if (string.IsNullOrEmpty(retornoToken))
                        {
                            PreencherDadosParaComunicacao();
                            // Repeats the same authorization once after a new token. A second 401
                            // is recorded as an error.
                            _reenviandoAposRenovarToken = true;
                            try
                            {
                                EnviarLiberacaoPagamento<T>(objCorpo, documentoPagamento, urlComplemento);
                            }
                            finally
                            {
                                _reenviandoAposRenovarToken = false;
                            }
                        }
                        else
                        {
                            // Only the token error text is recorded here. The payment stays in the
                            // status the creation response gave, since the Rejeitado marking
                            // happens only in the other branch.
                            documentoPagamento.ErrosPagamento.Add(retornoToken);
                        }
                    }
                    else
                    {
                        // The error JSON is not stored here, so JsonRetornoApi keeps the creation
                        // response body stored by EnviarPagamentos.
                        if (erroLiberacaoPagamento._errors != null && erroLiberacaoPagamento._errors.Any())
                        {
                            erroLiberacaoPagamento._errors.ForEach(erro =>
                            {
                                var mensagemErroConcatenada = !string.IsNullOrEmpty(erro._code) ? (erroLiberacaoPagamento._errorCode + " - [" + erro._code + "- " + erro._message + ": campo:" + erro._field + "]") : ("[" + erroLiberacaoPagamento._errorCode + " - " + erro._code + "]");
                                documentoPagamento.ErrosPagamento.Add(mensagemErroConcatenada);
                            });
                        }
                        else
                        {
                            var mensagemErro = "[" + erroLiberacaoPagamento._errorCode + " - " + erroLiberacaoPagamento._message + "] - " + erroLiberacaoPagamento._details;
                            documentoPagamento.ErrosPagamento.Add(mensagemErro);
                        }

                        documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString(); //Preenchendo o Json Enviado na Api para Visualização Do Request
                        documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;//Caso ocorra o erro no Liberar, o status não ficará como Agendado, como é setado no NovoPagamento. Antes de enviar o Liberar.

                    }
                    break;
            }

        }

        /// <summary>
        /// A non-empty rejectCode overrides the mapped status with Rejeitado and adds "code-reason"
        /// to the errors.
        /// </summary>
        private void PreencherDadosSucessoTributoSemCodigoDeBarras(RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10 sucessoTributosSemCodigoDeBarras, DocumentoPagamento documentoPagamento)
        {
            // Protocol, status and authentication are replaced from each response. For creation,
            // authorization and query alike, the latest response wins.
            documentoPagamento.ProtocoloPagamentoOnline = sucessoTributosSemCodigoDeBarras.id;
            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamento(sucessoTributosSemCodigoDeBarras.status);
            documentoPagamento.AutenticacaoPagamento = sucessoTributosSemCodigoDeBarras.transaction?.code ?? string.Empty;
            // Without a rejectCode the mapped status stands. With one, the error text is, for
            // example, "R1-reason".
            if (string.IsNullOrEmpty(sucessoTributosSemCodigoDeBarras.rejectCode)) return;
            var mensagemErro = sucessoTributosSemCodigoDeBarras.rejectCode + "-" + sucessoTributosSemCodigoDeBarras.rejectReason;
            documentoPagamento.ErrosPagamento.Add(mensagemErro);
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
        }

        /// <summary>
        /// Fills from a TED query response, including the transaction code as authentication, which
        /// the creation fill below does not set.
        /// </summary>
        private void PreencherDadosSucessoConsultaTransferenciaTed(RetornoSucessoConsultaPagSantanderTed sucessoTransferenciaTed, DocumentoPagamento documentoPagamento)
        {
            documentoPagamento.ProtocoloPagamentoOnline = sucessoTransferenciaTed.id;
            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamento(sucessoTransferenciaTed.status);
            documentoPagamento.AutenticacaoPagamento = sucessoTransferenciaTed.transaction?.code ?? string.Empty;
            // The payment date is replaced only when the bank returns one.
            if (sucessoTransferenciaTed.paymentDate != null)
                documentoPagamento.DataPagamento = (DateTime)sucessoTransferenciaTed.paymentDate;

            if (string.IsNullOrEmpty(sucessoTransferenciaTed.rejectReason)) return;
            var mensagemErro = sucessoTransferenciaTed.rejectReason;
            documentoPagamento.ErrosPagamento.Add(mensagemErro);
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
        }

        /// <summary>
        /// The TED creation fill sets no AutenticacaoPagamento. Only a later query fills it.
        /// </summary>
        private void PreencherDadosSucessoTed(RetornoSucessoPagSantanderTed sucessoTransferenciaTed, DocumentoPagamento documentoPagamento)
        {
            documentoPagamento.ProtocoloPagamentoOnline = sucessoTransferenciaTed.id;
            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamento(sucessoTransferenciaTed.status);

            if(sucessoTransferenciaTed.paymentDate != null)
                documentoPagamento.DataPagamento = (DateTime)sucessoTransferenciaTed.paymentDate;

            // TED checks rejectReason, not rejectCode, and records the reason on its own, without
            // a code prefix.
            if (string.IsNullOrEmpty(sucessoTransferenciaTed.rejectReason)) return;
            var mensagemErro = sucessoTransferenciaTed.rejectReason;
            documentoPagamento.ErrosPagamento.Add(mensagemErro);
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
        }

        /// <summary>
        /// Boleto fill. The error text joins code and reason with "-", with no spaces.
        /// </summary>
        private void PreencherDadosSucessoBoleto(RetornoSucessoPagSantanderBoletoV10 sucessoBoleto, DocumentoPagamento documentoPagamento)
        {
            documentoPagamento.ProtocoloPagamentoOnline = sucessoBoleto.id;
            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamento(sucessoBoleto.status);
            documentoPagamento.AutenticacaoPagamento = sucessoBoleto.transaction?.code ?? string.Empty;
            if (string.IsNullOrEmpty(sucessoBoleto.rejectCode)) return;

            var mensagemErro = sucessoBoleto.rejectCode + "-" + sucessoBoleto.rejectReason;
            documentoPagamento.ErrosPagamento.Add(mensagemErro);
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
        }

        /// <summary>
        /// Creates one payment. The request and response JSON are stored before the response is
        /// interpreted, so they are kept for viewing even on error.
        /// </summary>
        private void EnviarPagamentos<T>(JsonObject objCorpo, DocumentoPagamento documentoPagamento, string complementoUrl)
        {
            // POSTs to the workspace base URI plus the resource path, for example
            // "/workspaces/{id}/pix_payments".
            var respostaDoWebservice = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, complementoUrl);
            var retorno = ((IRestResponse)respostaDoWebservice)?.Content ?? string.Empty;
            var resposta = ConverteRetornoEmResposta<T>(respostaDoWebservice);
            
            // The stored request JSON is overwritten on each retry with the same body.
            documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString(); //Preenchendo o Json Enviado na Api para Visualização Do Request
            documentoPagamento.JsonRetornoApi = retorno;//Retorno Original enviado pelo banco
            // Each success case fills the document and, unless the bank rejected it, goes on to
            // the authorization PATCH for that document.
            switch (resposta)
            {
                case RetornoSucessoPagSantanderBoletoV10 boletoSantander:
                    PreencherDadosDaRespostaBoleto(documentoPagamento, boletoSantander);
                    break;
                case RetornoSucessoPagSantanderTributoCodigoDeBarrasV10 tributoSantander:
                    PreencherDadosDaRespostaGuiasCodigoDeBrras(documentoPagamento, tributoSantander);
                    break;
                case RetornoSucessoPagSantanderTranferenciaPixV10 transferenciaPixSantander:
                    PreencherDadosDaRespostaTrensferenciaPix(documentoPagamento, transferenciaPixSantander);
                    break;
                case RetornoSucessoPagSantanderQrCodePixV10 qrCodePix:
                    PreencherDadosDaRespostaQrCodePix(documentoPagamento, qrCodePix);
                    break;
                case RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10 tributoSantanderSemCodigoDeBarras:
                    PreencherDadosDaRespostaTributoSemCodigoDeBarras(documentoPagamento, tributoSantanderSemCodigoDeBarras);
                    break;
                case RetornoSucessoPagSantanderTed transferenciaTedSantander:
                    PreencherDadosDaRespostaTed(documentoPagamento, transferenciaTedSantander);
                    break;
                case RetornoSantanderErroV10 erroRemessa:
                    if (erroRemessa.ErroToken && !_reenviandoAposRenovarToken) //reenviará após receber novo token
                    {
                        PagamentoOnline.ValidadeToken = DateTime.MinValue;
                        var retornoToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(retornoToken))
                        {
                            PreencherDadosParaComunicacao();
                            // Resends the same body, including the same "id", once after the token
                            // is renewed.
                            _reenviandoAposRenovarToken = true;
                            try
                            {
                                EnviarPagamentos<T>(objCorpo, documentoPagamento, complementoUrl);
                            }
                            finally
                            {
                                _reenviandoAposRenovarToken = false;
                            }
                        }
                        else
                        {
                            // Only the token error text is added. The document's status stays as
                            // it was before this call.
                            documentoPagamento.ErrosPagamento.Add(retornoToken);
                        }
                    }
                    else if (erroRemessa._errors != null && erroRemessa._errors.Any())
                    {
                        erroRemessa._errors.ForEach(erro =>
                        {
                            // For example _errorCode "400", code "E1", message "m" and field "f"
                            // give "400 - [E1- m: campo:f]". An entry with an empty code gives
                            // "[400 - ]".
                            var mensagemErroConcatenada = !string.IsNullOrEmpty(erro._code) ? (erroRemessa._errorCode + " - [" + erro._code + "- " + erro._message + ": campo:" + erro._field + "]") : ("[" + erroRemessa._errorCode + " - " + erro._code + "]");
                            documentoPagamento.ErrosPagamento.Add(mensagemErroConcatenada);
                        });
                    }
                    else
                    {
                        // For example "[400 - invalid] - details". A null _details leaves the text
                        // ending in "] - ".
                        var mensagemErro = "[" + erroRemessa._errorCode + " - " + erroRemessa._message + "] - " + erroRemessa._details;
                        documentoPagamento.ErrosPagamento.Add(mensagemErro);
                    }

                    break;
            }

        }

        private void PreencherDadosDaRespostaTributoSemCodigoDeBarras(DocumentoPagamento documentoTributoSemCodigoDeBarras, RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10 sucessoTributoSemCodigoDeBarras)
        {
            PreencherDadosSucessoTributoSemCodigoDeBarras(sucessoTributoSemCodigoDeBarras, documentoTributoSemCodigoDeBarras);
            // A payment the bank rejects on creation is not authorized.
            if (!string.IsNullOrEmpty(sucessoTributoSemCodigoDeBarras.rejectCode)) return;
            const string statusLiberado = "AUTHORIZED";
            // The debit account here has symbols removed from the stored branch and number, and no
            // separate check digit is appended. This differs from ObterNumeroDaContaComDigito.
            var objCorpo = new JsonObject
            {
                ["paymentValue"] = documentoTributoSemCodigoDeBarras.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["status"] = statusLiberado,
                ["debitAccount"] = new
                {
                    branch = documentoTributoSemCodigoDeBarras.ContaSacado.NumeroDaAgencia?.RemovaSimbolos().MaxLength(4),
                    number = documentoTributoSemCodigoDeBarras.ContaSacado.NumeroDaConta?.RemovaSimbolos().MaxLength(TamanhoMaximoDaContaWorkspace)
                }
            };

            // The protocol used in the path is the id just filled in from the create response.
            var complemento = "/taxes_by_fields_payments/" + documentoTributoSemCodigoDeBarras.ProtocoloPagamentoOnline;
            LiberarPagamentoCasoNecessario<RetornoSucessoPagSantanderTributoSemCodigoDeBarrasV10>(documentoTributoSemCodigoDeBarras, complemento, objCorpo);
        }

        private void PreencherDadosDaRespostaTed(DocumentoPagamento documentoTed, RetornoSucessoPagSantanderTed sucessoTransferenciaTed)
        {
            PreencherDadosSucessoTed(sucessoTransferenciaTed, documentoTed);
            // A TED rejected on creation is not authorized. The test is on rejectReason, matching
            // PreencherDadosSucessoTed.
            if (!string.IsNullOrEmpty(sucessoTransferenciaTed.rejectReason)) return;

            const string statusLiberado = "AUTHORIZED";
            // The authorization body names the source account again and carries no value, unlike
            // the boleto and tax authorization bodies.
            var objCorpo = new JsonObject
            {
                ["sourceAccount"] = ObterContaDeOrigemTed(documentoTed.ContaSacado),
                ["status"] = statusLiberado
            };

            var complemento = "/transfer/" + documentoTed.ProtocoloPagamentoOnline;
            LiberarPagamentoCasoNecessario<RetornoSucessoPagSantanderTed>(documentoTed, complemento, objCorpo);
        }

        private void PreencherDadosDaRespostaQrCodePix(DocumentoPagamento documentoQrCodePix, RetornoSucessoPagSantanderQrCodePixV10 sucessoQrCodePix)
        {
            PreencherDadosSucessoQrCodePix(sucessoQrCodePix, documentoQrCodePix);
            // A rejected QR code payment is not authorized. Otherwise the PATCH uses the default
            // value-and-status body.
            if (!string.IsNullOrEmpty(sucessoQrCodePix.rejectCode)) return;

            var complemento = "/pix_payments/" + documentoQrCodePix.ProtocoloPagamentoOnline;
            LiberarPagamentoCasoNecessario<RetornoSucessoPagSantanderQrCodePixV10>(documentoQrCodePix, complemento);
        }

        private void PreencherDadosSucessoQrCodePix(RetornoSucessoPagSantanderQrCodePixV10 sucessoQrCodePix, DocumentoPagamento documentoPagamento)
        {
            documentoPagamento.ProtocoloPagamentoOnline = sucessoQrCodePix.id;
            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamento(sucessoQrCodePix.status);
            // For Pix the authentication is the end-to-end id when present.
            documentoPagamento.AutenticacaoPagamento = ObterAutenticacaoPix(sucessoQrCodePix.transaction);
            if (string.IsNullOrEmpty(sucessoQrCodePix.rejectCode)) return;
            var mensagemErro = sucessoQrCodePix.rejectCode + " - " + sucessoQrCodePix.rejectReason;
            documentoPagamento.ErrosPagamento.Add(mensagemErro);
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;

        }

        private void PreencherDadosDaRespostaGuiasCodigoDeBrras(DocumentoPagamento documentoPagamento, RetornoSucessoPagSantanderTributoCodigoDeBarrasV10 sucessoGuiasCodigoDeBarras)
        {
            PreencherDadosSucessoGuiasCodigoDeBarras(sucessoGuiasCodigoDeBarras, documentoPagamento);
            if (!string.IsNullOrEmpty(sucessoGuiasCodigoDeBarras.rejectCode)) return;

            var complemento = "/barcode_payments/" + documentoPagamento.ProtocoloPagamentoOnline;
            const string statusLiberado = "AUTHORIZED";
            // finalPayer identifies the payer entity. Here documentNumber has no 14-character cap,
            // unlike the boleto body.
            var objCorpo = new JsonObject
            {
                ["paymentValue"] = documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["status"] = statusLiberado,
                ["finalPayer"] = new
                {
                    name = documentoPagamento.Sacado.Nome,
                    documentType = ObterTipoDeIncricao(documentoPagamento.Sacado.TipoDeInscricao),
                    documentNumber = documentoPagamento.Sacado.CnpjCpf.RemovaSimbolos()
                }
            };

            LiberarPagamentoCasoNecessario<RetornoSucessoPagSantanderTributoCodigoDeBarrasV10>(documentoPagamento, complemento, objCorpo);
        }

        private void PreencherDadosSucessoGuiasCodigoDeBarras(RetornoSucessoPagSantanderTributoCodigoDeBarrasV10 sucessoGuiasCodigoDeBarras, DocumentoPagamento documentoPagamento)
        {
            documentoPagamento.ProtocoloPagamentoOnline = sucessoGuiasCodigoDeBarras.id;
            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamento(sucessoGuiasCodigoDeBarras.status);
            documentoPagamento.AutenticacaoPagamento = sucessoGuiasCodigoDeBarras.transaction?.code ?? string.Empty;
            // Barcode guide fill. The error text joins code and reason with " - ".
            if (string.IsNullOrEmpty(sucessoGuiasCodigoDeBarras.rejectCode)) return;
            var mensagemErro = sucessoGuiasCodigoDeBarras.rejectCode + " - " + sucessoGuiasCodigoDeBarras.rejectReason;
            documentoPagamento.ErrosPagamento.Add(mensagemErro);
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
        }

        private void PreencherDadosDaRespostaBoleto(DocumentoPagamento documentosBoleto, RetornoSucessoPagSantanderBoletoV10 sucessoBoleto)
        {
            PreencherDadosSucessoBoleto(sucessoBoleto, documentosBoleto);
            // A rejected boleto is not authorized, and the document keeps the Rejeitado status set
            // by the fill.
            if (!string.IsNullOrEmpty(sucessoBoleto.rejectCode)) return;

            var complemento = "/bank_slip_payments/" + documentosBoleto.ProtocoloPagamentoOnline;
            const string statusLiberado = "AUTHORIZED";

            //O Campo status, indica que o pagamento será liberado imediatamente, e este campo é necessário apenas quando o workspace não está configurado para realizar a liberação apenas em lote no portal 
            var objCorpo = new JsonObject
            {
                ["paymentValue"] = documentosBoleto.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                ["status"] = statusLiberado,
                ["finalPayer"] = new
                {
                    name = documentosBoleto.Sacado.Nome,
                    documentType = ObterTipoDeIncricao(documentosBoleto.Sacado.TipoDeInscricao),
                    documentNumber = documentosBoleto.Sacado.CnpjCpf.RemovaSimbolos().MaxLength(14)
                }
            };

            LiberarPagamentoCasoNecessario<RetornoSucessoPagSantanderBoletoV10>(documentosBoleto, complemento, objCorpo);
        }

        /// <summary>
        /// Other registration types give null.
        /// </summary>
        private string ObterTipoDeIncricao(EnumTipoDeInscricaoGenerico tipoDeInscricaoGenerico)
        {
            // Used only for the finalPayer documentType in the boleto and barcode authorization
            // bodies.
            switch (tipoDeInscricaoGenerico)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "CNPJ";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "CPF";
            }

            return null;
        }

        /// <summary>
        /// Used by every fill method, so the same bank status text maps to the same
        /// SituacaoDaOcorrenciaEnum for creation, authorization and query responses.
        /// </summary>
        private SituacaoDaOcorrenciaEnum ObterSituacaoPagamento(string status)
        {
            // A status not found in the table maps to Nenhuma.
            var situacao = new TabelaStatusPgamentoSantanderApi().ObterStatusPor(status);
            return (SituacaoDaOcorrenciaEnum)(situacao?.Value ?? SituacaoDaOcorrenciaEnum.Nenhuma.To<int>());
        }

        private void PreencherDadosDaRespostaTrensferenciaPix(DocumentoPagamento documentoTransferencias, RetornoSucessoPagSantanderTranferenciaPixV10 sucessoTransferenciaPix)
        {
            PreencherDadosSucessoTransferenciaPix(sucessoTransferenciaPix, documentoTransferencias);
            // A rejected Pix transfer is not authorized. The protocol used in the PATCH path is
            // the one just filled from the create response.
            if (!string.IsNullOrEmpty(sucessoTransferenciaPix.rejectCode)) return;

            var complemento = "/pix_payments/" + documentoTransferencias.ProtocoloPagamentoOnline;
            LiberarPagamentoCasoNecessario<RetornoSucessoPagSantanderTranferenciaPixV10>(documentoTransferencias, complemento);
        }

        private void PreencherDadosSucessoTransferenciaPix(RetornoSucessoPagSantanderTranferenciaPixV10 sucessoTransferenciaPix, DocumentoPagamento documentoPagamento)
        {
            // Same fill rules as the QR code Pix, except that the rejection is tested with an if
            // block instead of an early return.
            documentoPagamento.ProtocoloPagamentoOnline = sucessoTransferenciaPix.id;
            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamento(sucessoTransferenciaPix.status);
            documentoPagamento.AutenticacaoPagamento = ObterAutenticacaoPix(sucessoTransferenciaPix.transaction);
            if (!string.IsNullOrEmpty(sucessoTransferenciaPix.rejectCode))
            {
                var mensagemErro = sucessoTransferenciaPix.rejectCode + " - " + sucessoTransferenciaPix.rejectReason;
                documentoPagamento.ErrosPagamento.Add(mensagemErro);
                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
            }
        }

        private static string ObterAutenticacaoPix(RetornoTransacaoSantanderV10 transacao)
        {
            // For Pix the end-to-end id is preferred, then the transaction code, then an empty
            // string.
            return !string.IsNullOrEmpty(transacao?.endToEnd) ? transacao.endToEnd : (transacao?.code ?? string.Empty);
        }

        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            // The cast assumes the communicator returned a RestSharp IRestResponse, and every
            // branch below reads StatusCode and Content from it.
            var retornoDoResponse = (IRestResponse)retorno;

            // Only 401 sets ErroToken, so only 401 leads callers to renew the token and resend.
            // 400 and 403 become plain errors, and any other code, including 2xx other than
            // 200/201, goes to the default branch as an error.
            switch ((int)retornoDoResponse.StatusCode)
            {
                case 200:
                case 201:
                    // A body sent as a quoted JSON string is unescaped before deserializing, so it
                    // parses as an object; any other body is kept as it is.
                    var retornoJson = LimparConteudo(retornoDoResponse.Content);
                    // If the body is empty, DeserializeObject returns null, and the callers' type
                    // switches then match no case and record nothing.
                    var descriptografarJson = JsonConvert.DeserializeObject<T>(retornoJson);
                    return descriptografarJson;
                case 400:
                case 403:
                    // A body is parsed as an error object only when it contains "{". Otherwise the
                    // status code and RestSharp's ErrorMessage are used.
                    var objRetornoErro400 = new RetornoSantanderErroV10();
                    if (!string.IsNullOrEmpty(retornoDoResponse.Content) && retornoDoResponse.Content.Contains("{"))
                    {
                        var retornoJsonErro = LimparConteudo(retornoDoResponse.Content);
                        objRetornoErro400 = JsonConvert.DeserializeObject<RetornoSantanderErroV10>(retornoJsonErro);
                        objRetornoErro400.JsonRetorno = retornoJsonErro;
                    }
                    else
                    {
                        objRetornoErro400._errorCode = ((int)retornoDoResponse.StatusCode).ToString();
                        objRetornoErro400._message = retornoDoResponse.ErrorMessage;
                    }

                    // _errorCode is always overwritten with the HTTP status, even when the body
                    // carried its own errorCode, so messages built from _errorCode always start
                    // with the numeric status.
                    objRetornoErro400._errorCode = ((int)retornoDoResponse.StatusCode).ToString();
                    return objRetornoErro400;
                case 401:
                    // Built the same way as 400/403, but flagged below as a token error.
                    var objRetornoErro401 = new RetornoSantanderErroV10();
                    if (!string.IsNullOrEmpty(retornoDoResponse.Content) && retornoDoResponse.Content.Contains("{"))
                    {
                        var retornoJsonErro = LimparConteudo(retornoDoResponse.Content);
                        objRetornoErro401 = JsonConvert.DeserializeObject<RetornoSantanderErroV10>(retornoJsonErro);
                        objRetornoErro401.JsonRetorno = retornoJsonErro;
                    }
                    else
                    {
                        objRetornoErro401._errorCode = ((int)retornoDoResponse.StatusCode).ToString();
                        objRetornoErro401._message = retornoDoResponse.ErrorMessage;
                    }

                    // Marks the error as a token failure. EnviarPagamentos,
                    // EnviarLiberacaoPagamento, PrenecherDadosRespostaConsulta and workspace
                    // creation check this flag to fetch a new token and repeat the same request.
                    objRetornoErro401.ErroToken = true;
                    objRetornoErro401._errorCode = ((int)retornoDoResponse.StatusCode).ToString();
                    return objRetornoErro401;
                default:
                    var objRetorno = new RetornoSantanderErroV10();
                    if (!string.IsNullOrEmpty(retornoDoResponse.Content) && retornoDoResponse.Content.Contains("{"))
                    {
                        var retornoJsonErro = LimparConteudo(retornoDoResponse.Content);
                        objRetorno = JsonConvert.DeserializeObject<RetornoSantanderErroV10>(retornoJsonErro);
                        objRetorno.JsonRetorno = retornoJsonErro;
                    }
                    else
                    {
                        // A non-JSON body has its surrounding quotes, "\n" sequences and
                        // backslashes removed. For example "\"Service unavailable\"" becomes
                        // Service unavailable. A null body leaves mensagem null, so the
                        // ErrorMessage and StatusDescription fallbacks apply.
                        var mensagem = retornoDoResponse.Content?.TrimStart('"').TrimEnd('"').Replace(@"\n", "").Replace(@"\", "");
                        objRetorno._message = mensagem ?? retornoDoResponse.ErrorMessage ?? retornoDoResponse.StatusDescription;
                    }

                    objRetorno._errorCode = ((int)retornoDoResponse.StatusCode).ToString();
                    // Falls back when the body had JSON without a message, or when the trimmed
                    // body was empty, so the recorded error text is not left blank if RestSharp
                    // has a description.
                    if (string.IsNullOrEmpty(objRetorno._message)) objRetorno._message = retornoDoResponse.ErrorMessage ?? retornoDoResponse.StatusDescription;
                    return objRetorno;
            }
        }

        /// <summary>
        /// Unwraps a JSON string literal into its contents. For example
        /// "\"{\\\"id\\\":\\\"1\\\"}\"" becomes {"id":"1"}. A single quote character, of length 1,
        /// is returned as it is, and null becomes empty.
        /// </summary>
        private static string LimparConteudo(string conteudo)
        {
            var texto = conteudo ?? string.Empty;
            var aparado = texto.Trim();
            if (aparado.Length > 1 && aparado.StartsWith("\"") && aparado.EndsWith("\""))
                return JsonConvert.DeserializeObject<string>(aparado) ?? string.Empty;

            return texto;
        }

        /// <summary>
        /// Copies token, keys, certificate, environment and parameters from PagamentoOnline into
        /// the communicator. It has to run after every token fetch and after a workspace id is
        /// stored, since both change what the communicator must send.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = PagamentoOnline.Token;
            // Once a workspace id exists, it becomes part of the path: base + "/workspaces/{id}".
            // Without one, the URI ends in "/workspaces", which is the address CriarWorkspace
            // posts to.
            var complementoUrlWorkspaceUriPorBanco = !string.IsNullOrEmpty(PagamentoOnline.ChaveAutenticacao3?.Trim()) ? ("/" + PagamentoOnline.ChaveAutenticacao3).Trim() : string.Empty;
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriRegistro + "/workspaces" + complementoUrlWorkspaceUriPorBanco;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)PagamentoOnline.Certificado;
            ComunicadorWebService.TipoDeAmbiente = PagamentoOnline.TipoDeAmbiente;
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;
        }

        /// <summary>
        /// Chooses the CNPJ or CPF routine by registration type. Any type other than Cnpj goes
        /// through the CPF path, and symbols are removed afterwards.
        /// </summary>
        private string ObterInscricao(IEntidadeBancaria entidadeBancaria)
        {
            return (entidadeBancaria.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj) ? entidadeBancaria.CnpjCpf.LimparCnpj().RemovaSimbolos() : entidadeBancaria.CnpjCpf.LimparCpf().RemovaSimbolos();
        }

        /// <summary>
        /// Same rule as ObterInscricao: anything other than Cnpj is described as Cpf.
        /// </summary>
        private string ObterTipoDeInscricao(IEntidadeBancaria entidadeBancaria)
        {
            return (entidadeBancaria.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj) ? EnumTipoDeInscricaoGenerico.Cnpj.GetDescription() : EnumTipoDeInscricaoGenerico.Cpf.GetDescription();
        }

        private string ObterBancoIspb(IIdentificacaoDaContaCorrente contaBancaria)
        {
            // Looks up the ISPB by the bank code before '-', for example "033-7" is looked up as
            // "033". A null code or an unknown bank gives null.
            return BancoIspb.ObterPor(contaBancaria.CodigoDoBanco?.Split('-')[0])?.CodigoIspb;
        }

        protected override object TestarComunicacaoComunicacao()
        {
            // Clears the cached token and sets its expiry to MinValue so the next step always
            // requests a fresh token instead of reusing one.
            PagamentoOnline.Token = string.Empty;
            PagamentoOnline.ValidadeToken = DateTime.MinValue;
            var erroToken = ObterEPreencherTokenSeNecessario();
            // On success the message includes the new token value, which starts with "Bearer ".
            return string.IsNullOrEmpty(erroToken) ? ("Teste de comunicação realizado com sucesso! Token Gerado:[" + PagamentoOnline.Token + "]") : erroToken;
        }

        private string ObterEPreencherTokenSeNecessario()
        {
            // Reuses the cached token while it is non-empty and not yet expired. Returns null on
            // success and the error text otherwise, and every caller treats a null or empty result
            // as "token ready".
            if (!string.IsNullOrEmpty(PagamentoOnline.Token) && PagamentoOnline.ValidadeToken > DateTime.Now) return null;
            // Points the communicator at the token endpoint and overwrites WsBaseUri. Callers must
            // run PreencherDadosParaComunicacao afterwards to restore the workspace base URI
            // before any payment request.
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)PagamentoOnline.Certificado;
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;
            // The result is either the token object or something else whose ToString() is returned
            // as the error.
            var obterToken = ComunicadorWebService.ObterToken(null);
            var tipoRetorno = obterToken.GetType();
            // Any result that is not a TokenSantanderApiDda is treated as a failure, and its
            // ToString() becomes the error text stored on each document.
            if (tipoRetorno != typeof(TokenSantanderApiDda)) return obterToken.ToString();

            var tokenSantanderApi = (TokenSantanderApiDda)obterToken;
            // The communicator receives the whole string as the token, so the "Bearer " prefix (7
            // characters) has to be kept here.
            PagamentoOnline.Token = "Bearer " + tokenSantanderApi.access_token; //Os primeiros 7 caracteres deverão ser Bearer
            // Expiry is computed from the local clock at receipt. For example, with expires_in =
            // 900, the token is treated as valid for 15 minutes from now.
            PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(tokenSantanderApi.expires_in);
            return null;
        }

        /// <summary>
        /// Returns the configuration object unchanged, since the documents inside it were already
        /// updated in place during processing.
        /// </summary>
        protected override IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return PagamentoOnline;
        }

        protected internal override object Credenciamento()
        {
            // This API has no accreditation step, so calling it always throws.
            throw new Exception("API não possuir credecimento!");
        }
    }

}
