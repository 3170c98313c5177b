/*
 * Registers, queries, changes and cancels boleto-with-Pix collection slips through a JSON web API,
 * one document at a time. ProcessarNoWebService picks the operation from ProcessoWebService and
 * walks RegistroOnlineCobranca.DocumentosDeCobranca. For each document it builds a JsonObject body
 * from the account parameters and the document's own data, copies endpoint and keys onto the
 * shared communicator, and posts the body. The response is deserialized into
 * RetornoSucessoFitBankApiV14BolePix, and a handler writes status, errors, Pix data and, for paid
 * slips, the settlement occurrence back onto the same document. Query and change bodies find the
 * slip by the DocumentNumber that registration saved into TxIdPix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFitBank.ApiV14BolePix;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV14BolePix.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV14BolePix
{
    public class RemessaRegistroBoletoFitBankApiV14BolePix : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Names looked up by exact match against Nome in RegistroOnlineCobranca.ParametrosApi; the
        /// matching Valor is converted to int for the request header fields.
        /// </summary>
        private const string ParametroPartnerId = "PARTNERID";
        private const string ParametroBusinessUnitId = "BUSINESSUNITID";
        private const string ParametroMktPlaceId = "MKTPLACEID";
        /// <summary>
        /// Sent as DocumentNumber in query, change and cancel bodies when the document has no
        /// TxIdPix yet, e.g. a slip that was never registered through this class.
        /// </summary>
        private const string NumeroZero = "0";
        /// <summary>
        /// Occurrence code written only on slips whose query result maps to Baixado, together with
        /// the payment values.
        /// </summary>
        private const string CodigoOcorrencia = "00";

        /// <summary>
        /// Both collaborators are created here, so every instance posts through its own
        /// communicator; endpoint and keys are filled in later, per document, by
        /// PreencherDadosParaComunicacao.
        /// </summary>
        public RemessaRegistroBoletoFitBankApiV14BolePix()
        {
            ComunicadorWebService = new RegistroBoletoOnlineFitBankApiComunicadorV14BolePix();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineFitBankApiV14BolePix();
        }

        /// <summary>
        /// Returns a message string rather than throwing, so a connection test reports text instead
        /// of failing.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            return "Erro: Teste de comunicação não implementado para esse banco!";
        }

        /// <summary>
        /// Dispatches on ProcessoWebService; every supported branch mutates the documents in place
        /// and returns the same list it iterated, so results travel on the DocumentoCobranca
        /// objects.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                {
                    List<DocumentoCobranca> documentosDeCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentosDeCobranca)
                    {
                        var requisicao = ObterJsonCorpoApiRegistro(documentoCobranca);
                        // The request JSON is stored before posting, so it stays on the document
                        // even when the post or the response handling returns early or throws.
                        documentoCobranca.JsonEnviadoNaApi = requisicao?.ToString();

                        // Re-copied for every document, because the communicator is shared state
                        // and must carry the current URI and keys before ExecutarRequisicao runs.
                        PreencherDadosParaComunicacao();
                        RegistrarBoleto(requisicao, documentoCobranca);
                    }

                    return documentosDeCobranca;
                }
                case EnumTipoProcessoWebService.ConsultarBoleto:
                {
                    List<DocumentoCobranca> documentosDeCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentosDeCobranca)
                    {
                        var requisicao = ObterJsonCorpoConsultaOuAlteracaoApi(documentoCobranca, "GetCollectionOrder");
                        documentoCobranca.JsonEnviadoNaApi = requisicao?.ToString();

                        PreencherDadosParaComunicacao();
                        ConsultarBoleto(requisicao, documentoCobranca);
                    }

                    return documentosDeCobranca;
                }
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                {
                    // Cancel and due-date change share one body builder and one response handler;
                    // only the Method value differs, and PreencherObjetoAlteracaoCasoNecessario
                    // adds the Changes block for the due-date case.
                    var metodoUrl = ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento ? "ChangeCollectionOrder" : "CancelCollectionOrder";

                    List<DocumentoCobranca> documentosDeCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentosDeCobranca)
                    {
                        var requisicao = ObterJsonCorpoConsultaOuAlteracaoApi(documentoCobranca, metodoUrl);
                        documentoCobranca.JsonEnviadoNaApi = requisicao?.ToString();

                        PreencherDadosParaComunicacao();
                        AlterarBoleto(requisicao, documentoCobranca);
                    }

                    return documentosDeCobranca;
                }
                default:
                    // Any other process type, e.g. credentialing or a connection test routed here,
                    // stops the whole batch with an exception naming the process description.
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo);

            // A null response gives an empty JsonRetornoApi; a response object that is not an
            // IRestResponse makes the cast throw before anything is stored.
            string contentDoRetorno = ((RestSharp.IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = contentDoRetorno;

            // Registration, query and change each post the same way and differ only in which
            // PreencherDados handler reads the response.
            PreencherDadosDaResposta(documentoCobranca, retorno);
        }

        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo);

            string contentDoRetorno = ((RestSharp.IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = contentDoRetorno;

            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }

        private void AlterarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo);

            string contentDoRetorno = ((RestSharp.IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = contentDoRetorno;
            PreencherDadosDaRespostaAlteracaoCancelamento(documentoCobranca, retorno);
        }

        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            // When deserialization gives null or another type, the handler returns without
            // touching the document, so its StatusRegistro keeps whatever value it had before.
            object resultado = (ConverteRetornoEmResposta(retorno));
            if (!(resultado is RetornoSucessoFitBankApiV14BolePix sucesso))
                return;

            // A rejected registration records only Message, unlike query and change handlers,
            // which prefer the Validation key/value list.
            if (!sucesso.Success)
            {
                documentoCobranca.ErrosRegistro.Add(sucesso.Message);
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                return;
            }

            // On success the slip's due date, document key and nosso número are overwritten with
            // the values the API returned.
            var boleto = sucesso.BoletoInfo.BoletoInfomcao;
            documentoCobranca.DataVencimento = boleto.DataVencimento;
            documentoCobranca.ChaveBoletoApi = boleto.NumeroDocumento;
            // The nosso número is cut out of the longer value the API returns; see
            // ObterNossoNumero for how the slice is taken.
            documentoCobranca.NossoNumero = ObterNossoNumero(boleto, documentoCobranca);
            // DocumentNumber is saved as TxIdPix; later query, change and cancel bodies send it
            // back as DocumentNumber to identify this slip.
            documentoCobranca.TxIdPix = sucesso.DocumentNumber;
            documentoCobranca.QrCodePix = sucesso.QRCodeInfo.HashCode;

            CodigoBarra codigoBarras = sucesso.BoletoInfo.BoletoInfomcao.CodigoBarra;
            // Digitable line and URL replace existing values only when the API returned non-empty
            // text.
            if (!string.IsNullOrEmpty(codigoBarras?.TypefulLine)) documentoCobranca.LinhaDigitavel = codigoBarras.TypefulLine;
            if (!string.IsNullOrEmpty(sucesso.BoletoInfo.URL)) documentoCobranca.LinkUrlPix = sucesso.BoletoInfo.URL;
            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
        }

        /// <summary>
        /// Takes the nosso número out of a value laid out as carteira (3) + convênio + nosso
        /// número. With a 7-character convênio mask and a 10-character nosso número mask, the total
        /// is 20: a 15-character value is left-padded with spaces to 20 and Substring(10, 10)
        /// returns its last 10 characters. A value longer than the total is not trimmed, so the
        /// slice then counts from its left end.
        /// </summary>
        private string ObterNossoNumero(Boleto boleto, DocumentoCobranca documentoCobranca)
        {
            var propriedadeCnab = new BancoFitBankCobApiBolePixPropriedadeDaLicenca();
            var tamanhoConvenioMascara = propriedadeCnab.ConvenioMascara.Length;
            var tamanhoNossoNumeroMascara = propriedadeCnab.NossoNumeroMascara.Length;
            var tamanhoCarteira = 3;
            var tamanhoTotalNossoNumero = tamanhoConvenioMascara + tamanhoCarteira + tamanhoNossoNumeroMascara;
            return boleto.NossoNumero.PadLeft(tamanhoTotalNossoNumero).Substring(tamanhoCarteira + tamanhoConvenioMascara, tamanhoNossoNumeroMascara);
        }

        /// <summary>
        /// Shared by cancel and due-date change; a failure marks the document NaoAlterar, while a
        /// success marks it Confirmado, or Cancelado for a cancel request.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracaoCancelamento(DocumentoCobranca documentoCobranca, object retorno)
        {
            object resultado = (ConverteRetornoEmResposta(retorno));
            if (!(resultado is RetornoSucessoFitBankApiV14BolePix sucesso))
                return;

            if (!sucesso.Success)
            {
                // Field-level validation messages take precedence and are added as "Key - Value";
                // Message is used only when that list is null or empty.
                if (sucesso.Validation?.Any() == true)
                {
                    sucesso.Validation.ForEach(x => documentoCobranca.ErrosRegistro.Add(x.Key + " - " + x.Value));
                }
                else
                {
                    documentoCobranca.ErrosRegistro.Add(sucesso.Message);
                }

                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                return;
            }

            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
            if (ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca)
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
        }

        /// <summary>
        /// Applies a query result: API failure gives NaoAlterar with errors, otherwise the
        /// CollectionOrder status is mapped and handled case by case.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            object resultado = (ConverteRetornoEmResposta(retorno));
            if (!(resultado is RetornoSucessoFitBankApiV14BolePix sucesso))
                return;

            var collectionOrder = sucesso.CollectionOrder;
            if (!sucesso.Success)
            {
                if (sucesso.Validation?.Any() == true)
                {
                    sucesso.Validation.ForEach(x => documentoCobranca.ErrosRegistro.Add(x.Key + " - " + x.Value));
                }
                else
                {
                    documentoCobranca.ErrosRegistro.Add(sucesso.Message);
                }

                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                return;
            }

            // Only Cancelado, Confirmado and Baixado get extra handling below; Rejeitado and
            // NaoAlterar just set the status.
            documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(collectionOrder);
            switch (documentoCobranca.StatusRegistro)
            {
                case StatusDeBoletoEnum.Cancelado:
                {
                    // Trim drops the trailing space when Reason is null or empty, e.g. "Boleto:
                    // Cancelado" instead of "Boleto: Cancelado ".
                    documentoCobranca.ErrosRegistro.Add($"Boleto: {documentoCobranca.StatusRegistro} {collectionOrder.Reason}".Trim());
                    break;
                }
                case StatusDeBoletoEnum.Confirmado:
                {
                    Boleto boleto = collectionOrder.Boleto;
                    // The QR code on the boleto wins; the order-level QR code is the fallback, and
                    // an existing QrCodePix is kept when both are null.
                    QrCodeFitBank qrCode = boleto?.QRCode ?? collectionOrder.QrCode;
                    if (qrCode != null) documentoCobranca.QrCodePix = qrCode.HashCode;
                    // The PDF link fills LinkUrlPix only when registration left it empty, so a URL
                    // stored at registration is never replaced here.
                    if (string.IsNullOrEmpty(documentoCobranca.LinkUrlPix)) documentoCobranca.LinkUrlPix = boleto?.Pdf;
                    break;
                }
                case StatusDeBoletoEnum.Baixado:
                {
                    // From here on the paid slip is copied into OcorrenciaCobranca with the bank
                    // code and Pagamento set, so the settlement can be processed like a returned
                    // occurrence.
                    documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                    documentoCobranca.OcorrenciaCobranca.Pagamento = true;

                    DateTime? dataPagamento = collectionOrder.PaymentDate;
                    documentoCobranca.OcorrenciaCobranca.DataCredito = dataPagamento?.ConverteDataParaString("dd/MM/yyyy");

                    DateTime? dataEstorno = collectionOrder.RefundDate;
                    // Occurrence date falls back to the refund date when there is no payment date;
                    // both null leaves DataOcorrencia null.
                    documentoCobranca.OcorrenciaCobranca.DataOcorrencia = (dataPagamento ?? dataEstorno)?.ConverteDataParaString("dd/MM/yyyy");

                    documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = CodigoOcorrencia;
                    var valorPago = collectionOrder.PaymentValue;
                    var valorPrincipal = collectionOrder.PrincipalValue;

                    documentoCobranca.OcorrenciaCobranca.ValorPago = valorPago;
                    documentoCobranca.OcorrenciaCobranca.ValorCredito = valorPago;
                    documentoCobranca.OcorrenciaCobranca.ValorJurosPago = collectionOrder.Rate?.InterestValue ?? decimal.Zero;
                    // The fine and the order's RateValue are added together, e.g. a fine of 2.00
                    // plus a rate of 1.50 gives ValorMultaPaga 3.50; a missing Rate counts as
                    // zero.
                    documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = (collectionOrder.Rate?.FineValue ?? decimal.Zero) + collectionOrder.RateValue;
                    documentoCobranca.OcorrenciaCobranca.ValorDesconto = collectionOrder.RebateValue;
                    documentoCobranca.OcorrenciaCobranca.ValorIof = decimal.Zero;
                    documentoCobranca.OcorrenciaCobranca.ValorAbatimento = decimal.Zero;

                    // Identifiers and Pix data are copied from the document, so the occurrence
                    // carries values set at registration or earlier in this query.
                    documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                    documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                    documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;

                    documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                    documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                    documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                    documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                    documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;

                    break;
                }
            }
        }

        /// <summary>
        /// Builds the body for query, cancel and change: identification by partner, business unit,
        /// DocumentNumber and the document's NumeroControle, plus Changes only for a due-date
        /// change.
        /// </summary>
        private object ObterJsonCorpoConsultaOuAlteracaoApi(DocumentoCobranca documentoCobranca, string metodo)
        {
            string partnerId = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroPartnerId)?.Valor;
            string businessUnitId = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroBusinessUnitId)?.Valor;

            var objCorpo = new JsonObject
            {
                { "Method", metodo },
                { "PartnerId", partnerId.To<int>() },
                { "BusinessUnitId", businessUnitId.To<int>() },
                { "DocumentNumber", documentoCobranca.TxIdPix ?? NumeroZero },
                { "Identifier", documentoCobranca.NumeroControle },
            };

            // Must run after the base object exists because it appends the Changes key to it.
            PreencherObjetoAlteracaoCasoNecessario(documentoCobranca, objCorpo);

            return objCorpo;
        }

        private void PreencherObjetoAlteracaoCasoNecessario(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            // Cancel and query bodies leave here unchanged; only a due-date change gets the
            // Changes block.
            if (ProcessoWebService != EnumTipoProcessoWebService.AlteracaoCobrancaVencimento) return;

            // The expiration date is the due date plus DiaLimitePagamento, e.g. due on the 10th
            // with 5 days gives the 15th; both are sent as yyyy-MM-dd.
            var expirationDate = documentoCobranca.DataVencimento.AddDays(documentoCobranca.DiaLimitePagamento);

            var objetoAltercao = new JsonObject
            {
                { "DueDate", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd") },
                { "ExpirationDate", expirationDate.ToString("yyyy-MM-dd") },
                { "PrincipalValue", documentoCobranca.ValorDocumento.FormatarValorEmFormatoCulturaEnUsComDecimais(2) },
                { "RebateValue", decimal.Zero.FormatarValorEmFormatoCulturaEnUsComDecimais(2) }
            };

            // On a change only the fine and interest dates are sent; the fine amount and interest
            // percentage are not part of the Changes block.
            PreencherJurosEMultaAlteracao(objetoAltercao, documentoCobranca);

            objCorpo.Add("Changes", objetoAltercao);
        }

        private void PreencherJurosEMultaAlteracao(JsonObject objetoALtercao, DocumentoCobranca documentoCobranca)
        {
            // Only messages aimed at the remittance, alone or together with the boleto, are
            // considered for fine and interest.
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            PreencherMultaAlteracaoCasoNecessario(objetoALtercao, documentoCobranca, destinoMensagenm);
            PreencherJurosAlteracaoCasoNecessario(objetoALtercao, documentoCobranca, destinoMensagenm);
        }

        private void PreencherJurosAlteracaoCasoNecessario(JsonObject objetoAltercao, DocumentoCobranca documentoCobranca, List<DestinoMensagenEnum> destinoMensagenm)
        {
            // Only the first matching interest message is used; with none, no InterestDate key is
            // added.
            IMensagem mensagem = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null) return;

            var jurosDate = mensagem.Data.ConverteDataParaString("yyyy-MM-dd");

            objetoAltercao.Add("InterestDate", jurosDate);
        }

        /// <summary>
        /// Only the first matching fine message counts; with none, FineDate is omitted.
        /// </summary>
        private static void PreencherMultaAlteracaoCasoNecessario(JsonObject objCorpo, DocumentoCobranca documentoCobranca, List<DestinoMensagenEnum> destinoMensagenm)
        {
            IMensagem mensagem = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null) return;

            objCorpo.Add("FineDate", mensagem.Data.ConverteDataParaString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Builds the registration body in a fixed sequence of additions: header ids, payer,
        /// beneficiary, optional fee, identifier and instructions, dates, principal, then fine,
        /// interest and discounts.
        /// </summary>
        private object ObterJsonCorpoApiRegistro(DocumentoCobranca documentoCobranca)
        {
            string partnerId = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroPartnerId)?.Valor;
            string businessUnitId = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroBusinessUnitId)?.Valor;
            string marketPlaceId = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroMktPlaceId)?.Valor;

            var requisicao = new JsonObject
            {
                { "Method", "GenerateCollectionOrder" },
                { "PartnerId", partnerId.To<int>() },
                { "MktPlaceId", marketPlaceId.To<int>() },
                { "BusinessUnitId", businessUnitId.To<int>() },
                { "CollectionOrderType", "2" },
            };

            PreencherPagador(requisicao, documentoCobranca);
            PreencherBeneficiario(requisicao, documentoCobranca);

            // The fee is read from an account parameter named "TAXA DO BOLETO"; see
            // PreencherValorDaTaxaCasoNecessario for when it is skipped.
            PreencherValorDaTaxaCasoNecessario("TAXA DO BOLETO", requisicao);

            requisicao.Add("Identifier", documentoCobranca.NumeroControle);
            // Instructions to the payer are sent only when the document's Demonstrativo text is
            // not empty.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo)) requisicao.Add("InstructionsToPayer", documentoCobranca.Demonstrativo);

            // Expiration is the due date plus DiaLimitePagamento days, e.g. due on the 10th with 3
            // days gives the 13th.
            DateTime expirationDate = documentoCobranca.DataVencimento.AddDays(documentoCobranca.DiaLimitePagamento);

            requisicao.Add("DueDate", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd"));
            // The expiration date is added as a DateTime, unlike DueDate, which is added as a
            // yyyy-MM-dd string.
            requisicao.Add("ExpirationDate", expirationDate);
            requisicao.Add("PrincipalValue", documentoCobranca.ValorDocumento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));

            PreencherJurosMultaDesconto(requisicao, documentoCobranca);

            return requisicao;
        }

        /// <summary>
        /// Adds a Rate block only for a positive fee; a missing parameter yields 0, and 0 or a
        /// negative value adds nothing.
        /// </summary>
        private void PreencherValorDaTaxaCasoNecessario(string parametroValorTaxa, JsonObject objCorpo)
        {
            var parametroTaxa = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == parametroValorTaxa);
            var valorTaxa = parametroTaxa?.Valor.To<decimal>() ?? 0;
            if (valorTaxa <= decimal.Zero) return;


            var rate = new JsonObject
            {
                { "Value", valorTaxa.FormatarValorEmFormatoCulturaEnUsComDecimais(2) },
                { "Sent", true }
            };

            objCorpo.Add("Rate", rate);
        }

        /// <summary>
        /// Payer data comes from Sacado; the tax number has symbols and spaces stripped before it
        /// is sent, while the other fields go as stored.
        /// </summary>
        private void PreencherPagador(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var payerAccountInfo = new JsonObject
            {
                {"TaxNumber", documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos()}
            };

            var payer = new JsonObject
            {
                { "Name", documentoCobranca.Sacado.Nome},
                { "City", documentoCobranca.Sacado.Cidade},
                { "State", documentoCobranca.Sacado.Uf},
                { "ZipCode", documentoCobranca.Sacado.Cep},
                { "AddressLine1", documentoCobranca.Sacado.Endereco},
                { "PayerContactInfo", new JsonObject{ { "Mail", documentoCobranca.Sacado.EnderecoDeEmail } }},
                {"PayerAccountInfo", payerAccountInfo}
            };

            objCorpo.Add("Payer", payer);
        }

        /// <summary>
        /// Beneficiary name comes from Cedente; account identification is delegated to
        /// ObterDadosBeneficiario.
        /// </summary>
        private void PreencherBeneficiario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var customer = new JsonObject
            {
                { "Name", documentoCobranca.Cedente.Nome },
                { "CustomerAccountInfo",  ObterDadosBeneficiario(documentoCobranca) },
            };

            objCorpo.Add("Customer", customer);
        }

        /// <summary>
        /// PixKeyType is always sent, derived from TipoChavePix, even when bank account fields are
        /// sent instead of a Pix key.
        /// </summary>
        private JsonObject ObterDadosBeneficiario(DocumentoCobranca documentoCobranca)
        {
            var dadosDoBeneficiario = new JsonObject
            {
                { "TaxNumber", documentoCobranca.Cedente.CnpjCpf?.RemovaSimbolos().RemovaEspacos() },
                { "PixKeyType", ObterTipoDeChave(documentoCobranca.TipoChavePix) }

            };

            PreecnherDadosPixOuContaBeneficiario(dadosDoBeneficiario, documentoCobranca);

            return dadosDoBeneficiario;
        }

        /// <summary>
        /// A non-empty Pix key takes precedence; the bank, branch and account fields are sent only
        /// when there is no key.
        /// </summary>
        private void PreecnherDadosPixOuContaBeneficiario(JsonObject jsonBeneficiario, DocumentoCobranca documentoCobranca)
        {
            if (!string.IsNullOrEmpty(documentoCobranca.ChavePix))
            {
                jsonBeneficiario.Add("PixKey", ObterChavePixSemFomatcao(documentoCobranca));
                return;
            }

            var identificacaoDaContaCorrente = documentoCobranca.ContaCorrenteCedente;
            // Only the part before the first hyphen is sent, e.g. "12345-6" becomes "12345"; the
            // branch goes as stored and the check digit is sent separately.
            jsonBeneficiario.Add("Bank", identificacaoDaContaCorrente.CodigoDoBanco.Split('-')[0]);
            jsonBeneficiario.Add("BankBranch", identificacaoDaContaCorrente.NumeroDaAgencia);
            jsonBeneficiario.Add("BankAccount", identificacaoDaContaCorrente.NumeroDaConta.Split('-')[0]);
            jsonBeneficiario.Add("BankAccountDigit", identificacaoDaContaCorrente.DigitoVerificadorDaConta);
        }

        /// <summary>
        /// Normalizes the key by type: phone keys get a leading "+" after stripping, email and
        /// random keys go unchanged, and any other type is stripped of symbols and spaces.
        /// </summary>
        private string ObterChavePixSemFomatcao(DocumentoCobranca documentoCobranca)
        {
            string chavePix = documentoCobranca.ChavePix;
            switch (documentoCobranca.TipoChavePix)
            {
                case 1:
                    return "+" + chavePix?.RemovaSimbolos().RemovaEspacos(); //Telefone
                case 2:
                    return chavePix; //Email
                case 4:
                    return chavePix; //Código Aleatório
                default:
                    return chavePix?.RemovaSimbolos().RemovaEspacos();
            }
        }

        /// <summary>
        /// Maps the document's key type codes 1 to 4 to the API's key type values.
        /// </summary>
        private int ObterTipoDeChave(int tipoChavePix)
        {
            switch (tipoChavePix)
            {
                case 1: return TipoDeChavePixApiFitBankEnum.NumeroDeTelefone.To<int>();
                case 2: return TipoDeChavePixApiFitBankEnum.Email.To<int>();
                case 4: return TipoDeChavePixApiFitBankEnum.CodigoAleatorio.To<int>();
                case 3: return TipoDeChavePixApiFitBankEnum.NumeroFiscal.To<int>();
                // Any code outside 1 to 4, including 0, is sent as the social security number
                // type.
                default: return TipoDeChavePixApiFitBankEnum.NumeroDeSegurancaSocial.To<int>();
            }
        }

        /// <summary>
        /// Fine, interest and discounts read the same message list, filtered to messages aimed at
        /// the remittance.
        /// </summary>
        private void PreencherJurosMultaDesconto(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            PreencherMultaCasoNecessario(objCorpo, documentoCobranca, destinoMensagenm);
            PreencherJurosCasoNecessario(objCorpo, documentoCobranca, destinoMensagenm);
            PreencherDescontoCasoNecessario(objCorpo, documentoCobranca, destinoMensagenm);
        }

        private static void PreencherDescontoCasoNecessario(JsonObject objCorpo, DocumentoCobranca documentoCobranca, List<DestinoMensagenEnum> destinoMensagenm)
        {
            // All matching discounts are sent, each as its own array entry with value and date,
            // unlike fine and interest, which use only the first match.
            var listaDescontos = documentoCobranca.Mensagens.Where(x => destinoMensagenm.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
            if (!listaDescontos.Any()) return;

            var discountValue = listaDescontos.Select(desconto => new JsonObject
            {
                { "DiscountValue", desconto.Valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2) },
                { "DiscountDate", desconto.Data.ConverteDataParaString("yyyy-MM-dd") }
            }).ToArray();

            objCorpo.Add("DiscountValue", discountValue);
        }

        private static void PreencherJurosCasoNecessario(JsonObject objCorpo, DocumentoCobranca documentoCobranca, List<DestinoMensagenEnum> destinoMensagenm)
        {
            IMensagem mensagem = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null) return;

            // Instruction code 2 sends the percentage as is; any other code multiplies it by 30,
            // e.g. 0.033 becomes 0.99, formatted with six decimals.
            bool isSameDaysOnCode = mensagem.CodigoInstrucao.To<int>() == 2;

            objCorpo.Add("InterestPercent", isSameDaysOnCode ? mensagem.Percentual.FormatarValorEmFormatoCulturaEnUsComDecimais(6) : (mensagem.Percentual * 30).FormatarValorEmFormatoCulturaEnUsComDecimais(6));
            objCorpo.Add("InterestDate", mensagem.Data.ConverteDataParaString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Sends the fine date and amount from the first matching fine message; with none, neither
        /// key is added.
        /// </summary>
        private static void PreencherMultaCasoNecessario(JsonObject objCorpo, DocumentoCobranca documentoCobranca, List<DestinoMensagenEnum> destinoMensagenm)
        {
            IMensagem mensagem = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null) return;

            objCorpo.Add("FineDate", mensagem.Data.ConverteDataParaString("yyyy-MM-dd"));
            objCorpo.Add("FineValue", mensagem.Valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
        }

        /// <summary>
        /// The response is cast to IRestResponse and its content deserialized into the shared
        /// response type used by all three handlers.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            IRestResponse resposta = (RestSharp.IRestResponse)retorno;
            var jsonDeserializer = new RestSharp.Deserializers.JsonDeserializer();
            return jsonDeserializer.Deserialize<RetornoSucessoFitBankApiV14BolePix>(resposta);
        }

        /// <summary>
        /// Maps the API's numeric order status to the local status; the comments give the API's
        /// name for each code.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(CollectionOrder sucesso)
        {
            switch (sucesso.Status)
            {
                case 0://Created
                case 2://PartialPaid
                case 3://Paid
                case 6://Fractioned
                    return StatusDeBoletoEnum.Confirmado;
                case 12://RegistrationFailed
                    return StatusDeBoletoEnum.Rejeitado;
                case 9://Written
                    return StatusDeBoletoEnum.Baixado;
                case 8://Closed
                case 15://Refunded
                    return StatusDeBoletoEnum.Cancelado;

                case 1://WaitingPayment
                case 4://Overpaid
                case 5://Unpayable
                case 7://Expired
                case 10://Rejected
                case 11://Protested
                // Codes listed here and any unknown code give NaoAlterar, so the query leaves the
                // document without further handling.
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }


        /// <summary>
        /// Copies endpoint and both authentication keys from the account onto the shared
        /// communicator; ProcessarNoWebService calls it before each post.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
        }

        /// <summary>
        /// Results were already written into RegistroOnlineCobranca's documents during processing,
        /// so the same object is returned unchanged.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// Credentialing has no path here and always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
