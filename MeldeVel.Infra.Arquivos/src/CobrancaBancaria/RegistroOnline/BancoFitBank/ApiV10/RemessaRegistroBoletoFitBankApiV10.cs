/*
 * Sends bank collection slip (boleto) operations to the bank's HTTP API and writes the results
 * back onto each slip. The value of ProcessoWebService selects registration, status query, due
 * date change or write-off. For each document in RegistroOnlineCobranca.DocumentosDeCobranca, a
 * JSON body is built, the shared communicator is pointed at the configured URI and keys, and the
 * body is POSTed. The response is deserialized into RetornoFitBankApiV10 and mapped onto the
 * document's status, errors and bank data. Query, change and cancel calls identify the slip by
 * TxIdPix, which the registration response fills.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.ApiV10
{
    /// <summary>
    /// Holds no per-document state: everything read or written lives on RegistroOnlineCobranca and
    /// its documents, and a single communicator instance is reused for every request.
    /// </summary>
    public class RemessaRegistroBoletoFitBankApiV10 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Both names are matched exactly against ParametrosApi entries by Nome; their values are
        /// converted with To&lt;int&gt;() and sent on every request body.
        /// </summary>
        private const string ParametroPartnerId = "PARTNERID";
        private const string ParametroBusinessUnitId = "BUSINESSUNITID";

        /// <summary>
        /// DocumentNumber sent when the document has no TxIdPix; only null triggers it, so an empty
        /// TxIdPix is sent as is.
        /// </summary>
        private const string NumeroZero = "0";
        /// <summary>
        /// Occurrence code written on every slip that the query reports as paid (Baixado).
        /// </summary>
        private const string CodigoOcorrencia = "00";


        /// <summary>
        /// The communicator and API objects are created once and kept for the object's lifetime;
        /// their endpoint and keys are set later, per request, by PreencherDadosParaComunicacao.
        /// </summary>
        public RemessaRegistroBoletoFitBankApiV10()
        {
            ComunicadorWebService = new RegistroBoletoOnlineFitBankApiComunicadorV10();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineFitBankApiV10();
        }
        /// <summary>
        /// Performs no network call; the message string itself is handed back as the result.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            return "Erro: Teste de comunicação não implementado para esse banco!";
        }

        /// <summary>
        /// Each branch mutates the documents in place and returns the same list instance it
        /// iterated, so callers read results from the documents rather than from a separate result
        /// object.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    var lstDocs = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documento in lstDocs)
                    {
                        // The body is built before the communicator is configured; building
                        // depends only on the document and ParametrosApi, so this order has no
                        // effect on the request.
                        var chamadaWebService = ObterJsonCorpoApiRegistro(documento);
                        documento.JsonEnviadoNaApi = chamadaWebService?.ToString();

                        // Re-applied before each POST so the request always uses the current URI
                        // and keys of RegistroOnlineCobranca.
                        PreencherDadosParaComunicacao();
                        RegistrarBoleto(chamadaWebService, documento);
                    }
                    return lstDocs;
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    var lstDocs2 = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documento in lstDocs2)
                    {
                        // The body carries only Method, PartnerId, BusinessUnitId and
                        // DocumentNumber, because ObterJsonCorpoApi adds extra blocks only for
                        // change and cancel.
                        var chamadaWebService = ObterJsonCorpoApi(documento, "GetCollectionOrder");
                        PreencherDadosParaComunicacao();
                        ConsultarBoleto(chamadaWebService, documento);
                    }
                    return lstDocs2;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    // Both processes share one loop; the operation name is the only difference in
                    // the call itself, and ObterJsonCorpoApi adds the change or cancel block
                    // according to ProcessoWebService.
                    var operacaoMetodo = ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento
                        ? "ChangeCollectionOrder"
                        : "CancelCollectionOrder";
                    var lstDocs3 = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documento in lstDocs3)
                    {
                        var chamadaWebService = ObterJsonCorpoApi(documento, operacaoMetodo);
                        documento.JsonEnviadoNaApi = chamadaWebService?.ToString();
                        PreencherDadosParaComunicacao();
                        AlterarBoleto(chamadaWebService, documento);
                    }
                    return lstDocs3;
                default:
                    // Any other process type stops the whole batch with the process description in
                    // the message, e.g. "Erro: [<description>] não implementada para esse banco!".
                    throw new Exception("Erro: [" + ProcessoWebService.GetDescription() + "] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// The raw response body is kept on the document before parsing, so it is available even
        /// when parsing leaves the document otherwise untouched; a non-RestSharp result or null
        /// content is stored as an empty string.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, null);
            string contentRetorno = (retorno as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = contentRetorno;
            PreencherDadosDaResposta(documentoCobranca, retorno);
        }
        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, null);
            string contentRetorno = (retorno as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = contentRetorno;
            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }
        /// <summary>
        /// Unlike registration and query, the raw response body is not copied to JsonRetornoApi
        /// here.
        /// </summary>
        private void AlterarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, null);
            PreencherDadosDaRespostaAlteracaoCancelamento(documentoCobranca, retorno);
        }
        /// <summary>
        /// When deserialization yields nothing of the expected type, the method returns and the
        /// document keeps its previous status.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            object sucesso = ConverteRetornoEmRespostaConsulta(retorno, true);
            if (!(sucesso is RetornoFitBankApiV10 conv)) return;

            const int tamanhoTruncagemNossoNumero = 8;

            // A rejected registration keeps only the API message; no bank identifiers are copied.
            if (!conv.Success)
            {
                documentoCobranca.ErrosRegistro.Add(conv.Message);
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
            }
            else
            {
                //captura do nosso numero reduzindo pra 8
                string nossoNumero = conv.BoletoInfo.BoletoInfomacao.NossoNumero;
                // DocumentNumber is stored as TxIdPix, and ObterJsonCorpoApi later sends this
                // value as DocumentNumber to query, change or cancel the same slip.
                documentoCobranca.TxIdPix = conv.DocumentNumber.ToString();
                documentoCobranca.LinkUrlPix = conv.BoletoInfo.URL;
                documentoCobranca.ChaveBoletoApi = conv.BoletoInfo.BoletoInfomacao.NumeroDocumento;
                documentoCobranca.DataVencimento = conv.BoletoInfo.BoletoInfomacao.DataVencimento;
                documentoCobranca.CodigoDeBarras = conv.BoletoInfo.BoletoInfomacao.CodigoBarra.Code;
                documentoCobranca.LinhaDigitavel = conv.BoletoInfo.BoletoInfomacao.CodigoBarra.TypefulLine;
                documentoCobranca.NossoNumero = nossoNumero.Substring(nossoNumero.Length - tamanhoTruncagemNossoNumero);
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
            }

        }
        /// <summary>
        /// Used for both due date changes and write-offs; ProcessoWebService decides the final
        /// status.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracaoCancelamento(DocumentoCobranca documentoCobranca, object retorno)
        {
            object sucesso = ConverteRetornoEmRespostaConsulta(retorno);
            if (!(sucesso is RetornoFitBankApiV10 conv)) return;

            // A failed change or cancel is marked NaoAlterar rather than Rejeitado, together with
            // the API message.
            if (!conv.Success)
            {
                documentoCobranca.ErrosRegistro.Add(conv.Message);
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
            }
            else
            {
                // On success the API message is still appended to ErrosRegistro, so that list also
                // carries informational text here.
                documentoCobranca.ErrosRegistro.Add(conv.Message);
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                // A successful write-off overrides the Confirmado set just above with Cancelado.
                if (ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca)
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
            }

        }
        /// <summary>
        /// Maps a status query onto the document: failures leave it NaoAlterar with error text, and
        /// successes derive the status from CollectionOrder.Status and then fill data per status.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            object sucesso = ConverteRetornoEmRespostaConsulta(retorno);
            if (!(sucesso is RetornoFitBankApiV10 convRetorno)) return;
            if (!convRetorno.Success)
            {
                // Without a CollectionOrder, errors come from Validation, each entry written as
                // "key - value"; otherwise the single Message is used.
                if (convRetorno.CollectionOrder == null)
                {
                    convRetorno.Validation.ForEach(err => documentoCobranca.ErrosRegistro.Add(err.Key + " - " + err.Value));
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                }
                else
                {
                    documentoCobranca.ErrosRegistro.Add(convRetorno.Message);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                }
                // Returning here skips status mapping, so a failed query never changes barcode,
                // due date or payment data.
                return;
            }
            documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(convRetorno);
            switch (documentoCobranca.StatusRegistro)
            {
                case StatusDeBoletoEnum.Cancelado:
                    // The status name is written into ErrosRegistro, e.g. "Boleto: Cancelado".
                    documentoCobranca.ErrosRegistro.Add($@"Boleto: {documentoCobranca.StatusRegistro}");
                    break;
                case StatusDeBoletoEnum.Confirmado:
                    //varia o código se efetuar o pagamento via pix
                    if (documentoCobranca.CodigoDeBarras != convRetorno.CollectionOrder.Boleto.BarCode && !string.IsNullOrEmpty(convRetorno.CollectionOrder.Boleto.BarCode))
                        documentoCobranca.CodigoDeBarras = convRetorno.CollectionOrder.Boleto.BarCode;
                    documentoCobranca.DataVencimento = convRetorno.CollectionOrder.ChargeDate.DueDate;
                    break;
                case StatusDeBoletoEnum.Baixado:
                    // Paid slips fill OcorrenciaCobranca with the bank code and payment values,
                    // marking Pagamento true.
                    documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                    documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                    documentoCobranca.CodigoDeBarras = convRetorno.CollectionOrder.Boleto.BarCode;
                    // PaymentDate is turned to a string and parsed with pattern yyyy-MM-dd, then
                    // rewritten as dd/MM/yyyy; the string form of PaymentDate must match that
                    // pattern for the conversion to work.
                    var dataCredito = convRetorno.CollectionOrder.PaymentDate.ToString();
                    documentoCobranca.OcorrenciaCobranca.DataCredito = dataCredito
                    .ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
                    documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = CodigoOcorrencia;
                    // Occurrence date and credit date both come from the same PaymentDate.
                    var dataOcorrencia = convRetorno.CollectionOrder.PaymentDate.ToString();
                    documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataOcorrencia
                    .ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");

                    var valorPago = convRetorno.CollectionOrder.PaymentValue;
                    var valorbruto = convRetorno.CollectionOrder.PrincipalValue;

                    documentoCobranca.OcorrenciaCobranca.ValorPago = valorPago;
                    // Discount is the shortfall of the paid amount against the principal, never
                    // negative: principal 100.00 and paid 95.00 give 5.00; paid 102.00 gives 0.
                    var valorDesconto = valorbruto > valorPago ? valorbruto - valorPago : 0;
                    // Credit equals the paid amount; IOF and rebate are fixed at zero below, and
                    // interest and fine come from the Rate block.
                    documentoCobranca.OcorrenciaCobranca.ValorCredito = valorPago;
                    documentoCobranca.OcorrenciaCobranca.ValorJurosPago = convRetorno.CollectionOrder.Rate.InterestValue;
                    documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = convRetorno.CollectionOrder.Rate.FineValue;
                    documentoCobranca.OcorrenciaCobranca.ValorDesconto = valorDesconto;
                    documentoCobranca.OcorrenciaCobranca.ValorIof = 0;
                    documentoCobranca.OcorrenciaCobranca.ValorAbatimento = 0;
                    // Identifiers are copied from the document so the occurrence record can be
                    // consumed without the document itself.
                    documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                    documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                    documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                    documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                    documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                    documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                    documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                    // History text combines a fixed prefix with the truncated NossoNumero, e.g.
                    // "CR Boleto API 45678901".
                    documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "CR Boleto API " + documentoCobranca.NossoNumero;
                    break;

            }
        }
        /// <summary>
        /// Builds the body shared by query, change and cancel; a missing ParametrosApi list or
        /// parameter yields a null value before the To&lt;int&gt;() conversion.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca, string metodo)
        {
            string partnerApiConfig = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroPartnerId)?.Valor;
            string businessApiConfig = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroBusinessUnitId)?.Valor;
            var objCorpo = new SimpleJson.JsonObject
            {
                {"Method", metodo},
                {"PartnerId", partnerApiConfig.To<int>()},
                {"BusinessUnitId", businessApiConfig.To<int>()},
                {"DocumentNumber", documentoCobranca.TxIdPix?? NumeroZero},
            };

            // Due date changes send a Changes block with the new due date, principal and discount
            // taken from the document.
            if (ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento)
            {
                var tiposMultaAceitos = new List<DestinoMensagenEnum>
                {
                    DestinoMensagenEnum.BoletoERemessa,
                    DestinoMensagenEnum.Remessa,
                };
                // Only the first Multa message whose destination is Remessa or BoletoERemessa is
                // considered; messages meant only for other destinations are ignored.
                var multa = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && tiposMultaAceitos.Contains(x.DestinoEnum));
                var change = new SimpleJson.JsonObject
                {
                        {"DueDate", documentoCobranca.DataVencimento.ToString("yyyy/MM/dd")},
                        {"PrincipalValue", documentoCobranca.ValorDocumento},
                        {"RebateValue", documentoCobranca.ValorDesconto},
                };
                if (multa != null)
                    change.Add("FineDate", multa.Data.ConverteDataParaString("yyyy/MM/dd"));
                objCorpo.Add("Changes", change);
            }
            if (ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca)
            {
                // The cancel request always sends Sent = 1 with the configured fee.
                const int sent = 1; //1-sim, 2-não
                // The fee comes from the "TAXA DO BOLETO" parameter and falls back to 0 when the
                // list or the parameter is absent.
                decimal taxaBoleto = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "TAXA DO BOLETO")?.Valor.To<decimal>() ?? 0.0M;
                var rate = new SimpleJson.JsonObject
                {
                        {"Sent", sent},
                        {"Value", taxaBoleto}
                };
                objCorpo.Add("Rate", rate);
            }
            return objCorpo;
        }
        /// <summary>
        /// Builds the registration body: fixed fields first, then discount, fine and interest,
        /// dates, payer, customer, fee and optional instructions.
        /// </summary>
        private object ObterJsonCorpoApiRegistro(DocumentoCobranca documentoCobranca)
        {
            string marketPlaceApiConfig = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "MKTPLACEID")?.Valor;
            string partnerApiConfig = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroPartnerId)?.Valor;
            string businessApiConfig = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroBusinessUnitId)?.Valor;

            var objCorpo = new SimpleJson.JsonObject
            {
                {"Method", "GenerateCollectionOrder"},
                {"PartnerId", partnerApiConfig.To<int>()},//Parceiro ID tem que ser infomado   
                {"BusinessUnitId", businessApiConfig.To<int>()},//BusinessUnitId tem que ser infomado
                {"Identifier", documentoCobranca.NumeroControle},
                {"CollectionOrderType", 1},//COBRANÇA
                {"PrincipalValue", documentoCobranca.ValorDocumento},
                {"RebateValue", documentoCobranca.ValorDesconto},
            };

            // The helpers add distinct keys; JsonObject.Add rejects a key already present, so a
            // helper adding an existing key would throw.
            PreencherDesconto(objCorpo, documentoCobranca);

            PreencherJurosMulta(objCorpo, documentoCobranca);

            objCorpo.Add("DueDate", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy/MM/dd"));
            // ExpirationDate is the due date plus DiaLimitePagamento days; with 30 days, a slip
            // due on day X expires 30 days after X.
            objCorpo.Add("ExpirationDate", documentoCobranca.DataVencimento.AddDays(documentoCobranca.DiaLimitePagamento).ConverteDataParaString("yyyy/MM/dd"));

            PreencherPagador(objCorpo, documentoCobranca);
            PreencherCliente(objCorpo, documentoCobranca);



            // Same fee lookup as for cancellation, with 0 when the parameter is absent.
            decimal taxaBoleto = RegistroOnlineCobranca.ParametrosApi?.FirstOrDefault(p => p.Nome == "TAXA DO BOLETO")?
                                                                        .Valor.To<decimal>() ?? 0.0M;
            var rate = new SimpleJson.JsonObject
            {
                {"Sent", 1 },
                {"Value", taxaBoleto }
            };
            objCorpo.Add("Rate", rate);
            // Instructions are sent only when Demonstrativo has text; null or empty omits the key.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo)) objCorpo.Add("InstructionsToPayer", documentoCobranca.Demonstrativo);


            return objCorpo;
        }
        /// <summary>
        /// Sends the beneficiary as Customer with its name and tax number, stripping symbols and
        /// spaces from the number.
        /// </summary>
        private void PreencherCliente(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var cedente = documentoCobranca.Cedente;
            string telefone = cedente.Telefone ?? cedente.Telefone2 ?? cedente.Celular;

            var client = new SimpleJson.JsonObject
            {
                {"Name", cedente.Nome},
            };
            var ccCedente = documentoCobranca.ContaCorrenteCedente;
            var customerAccountInfo = new SimpleJson.JsonObject
            {
                {"TaxNumber", cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos()}
            };
            client.Add("CustomerAccountInfo", customerAccountInfo);


            objCorpo.Add("Customer", client);


        }
        /// <summary>
        /// Sends the payer's name, location, contact and bank account; the indexer assignments
        /// below replace any existing key instead of throwing.
        /// </summary>
        private void PreencherPagador(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var sacado = documentoCobranca.Sacado;
            // The phone falls back from Telefone to Telefone2 to Celular only on null; an empty
            // Telefone is kept and sent.
            string telefone = sacado.Telefone ?? sacado.Telefone2 ?? sacado.Celular;
            var payer = new SimpleJson.JsonObject
            {
                {"Name", sacado.Nome},
                {"City", sacado.Cidade},
                {"State", sacado.Uf},
                {"ZipCode", sacado.Cep.RemovaSimbolos()},
                {"BirthCity" , sacado.Cidade},
                {"BirthState", sacado.Uf }
            };

            var payerContactInfo = new SimpleJson.JsonObject
            {
                {"Mail", sacado.EnderecoDeEmail},
                {"Phone", telefone.RemovaSimbolos().RemovaEspacos()}
            };
            payer["PayerContactInfo"] = payerContactInfo;
            // Bank data comes from the payer's current account and is sent without reformatting.
            var ccSacado = documentoCobranca.ContaCorrenteSacado;
            var payerAccountInfo = new SimpleJson.JsonObject
            {
                {"TaxNumber", sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos()},
                {"Bank", ccSacado.CodigoDoBanco},
                {"BankBranch", ccSacado.NumeroDaAgencia},
                {"BankAccount", ccSacado.NumeroDaConta},
                {"BankAccountDigit",ccSacado.DigitoVerificadorDaConta}
            };
            payer["PayerAccountInfo"] = payerAccountInfo;


            objCorpo["Payer"] = payer;

        }
        /// <summary>
        /// Sends up to three discount ranges built from Desconto messages destined to Remessa or
        /// BoletoERemessa.
        /// </summary>
        private void PreencherDesconto(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var tiposMultaAceitos = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var discountRange = new List<SimpleJson.JsonObject>();
            var desconto = documentoCobranca.Mensagens.Where(x => tiposMultaAceitos.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
            // The first range takes the first matching message whatever its Codigo; the second and
            // third take the messages with Codigo 2 and 3. With messages coded 1, 2 and 3 the
            // ranges follow that order.
            var item1 = desconto.FirstOrDefault();
            if (item1 != null)
            {
                var discount1 = new SimpleJson.JsonObject
        {
            {"DiscountDate", item1.Data.ConverteDataParaString("yyyy/MM/dd")},
            {"DiscountValue", item1.Valor}
        };
                discountRange.Add(discount1);
            }
            var item2 = desconto.FirstOrDefault(x => x.Codigo == 2);
            if (item2 != null)
            {
                var discount2 = new SimpleJson.JsonObject
        {
            {"DiscountDate", item2.Data.ConverteDataParaString("yyyy/MM/dd")},
            {"DiscountValue", item2.Valor}
        };
                discountRange.Add(discount2);
            }
            var item3 = desconto.FirstOrDefault(x => x.Codigo == 3);
            if (item3 != null)
            {
                var discount3 = new SimpleJson.JsonObject
        {
            {"DiscountDate", item3.Data.ConverteDataParaString("yyyy/MM/dd")},
            {"DiscountValue", item3.Valor}
        };
                discountRange.Add(discount3);
            }

            // The Discount block is omitted entirely when no range was built, so slips without
            // discount messages send no Discount key.
            if (discountRange.Any())
            {
                var discount = new SimpleJson.JsonObject
        {
            {"Type", 1},//Valor Fixo
            {"DiscountRange", discountRange}
        };
                objCorpo.Add("Discount", discount);
            }

        }
        /// <summary>
        /// Fine and interest are independent: each is added only when its first matching message
        /// exists, with value, percent and start date.
        /// </summary>
        private void PreencherJurosMulta(SimpleJson.JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var tiposMultaAceitos = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            // The destination filter is the same as for discounts and for the fine in due date
            // changes.
            var multa = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && tiposMultaAceitos.Contains(x.DestinoEnum));
            if (multa != null)
            {
                objCorpo.Add("FineDate", multa.Data.ConverteDataParaString("yyyy/MM/dd"));
                objCorpo.Add("FineValue", multa.Valor);
                objCorpo.Add("FinePercent", multa.Percentual);
            }


            var juros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && tiposMultaAceitos.Contains(x.DestinoEnum));
            if (juros != null)
            {
                objCorpo.Add("InterestValue", juros.Valor);
                objCorpo.Add("InterestPercent", juros.Percentual);
                objCorpo.Add("InterestDate", juros.Data.ConverteDataParaString("yyyy/MM/dd"));
            }

        }

        /// <summary>
        /// The cast requires an IRestResponse and throws for any other object type; every branch
        /// deserializes the body into RetornoFitBankApiV10 with RestSharp's JSON deserializer.
        /// </summary>
        private object ConverteRetornoEmRespostaConsulta(object retorno, bool ehRegistro = false)
        {
            IRestResponse response = (IRestResponse)retorno;

            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    return new JsonDeserializer().Deserialize<RetornoFitBankApiV10>(response);

                case EnumTipoProcessoWebService.ConsultarBoleto:
                    return new JsonDeserializer().Deserialize<RetornoFitBankApiV10>(response);

            }

            return new JsonDeserializer().Deserialize<RetornoFitBankApiV10>(response);
        }

        /// <summary>
        /// Maps the numeric CollectionOrder.Status: 0, 2, 3 and 6 give Confirmado, 12 gives
        /// Rejeitado, 9 gives Baixado, and 8 and 15 give Cancelado.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoFitBankApiV10 sucesso)
        {
            switch (sucesso.CollectionOrder.Status)
            {
                case 0:
                case 2:
                case 3:
                case 6:
                    return StatusDeBoletoEnum.Confirmado;
                case 12:
                    return StatusDeBoletoEnum.Rejeitado;
                case 9:
                    return StatusDeBoletoEnum.Baixado;
                case 8:
                case 15:
                    return StatusDeBoletoEnum.Cancelado;
            }

            // Any code not listed, e.g. 1, leaves the slip as NaoAlterar, so new API codes do not
            // change its status.
            return StatusDeBoletoEnum.NaoAlterar;
        }


        /// <summary>
        /// Copies the registration URI and both authentication keys from RegistroOnlineCobranca
        /// onto the shared communicator used for the next request.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
        }

        /// <summary>
        /// The documents were already updated in place during processing, so the current
        /// registration object is returned as the converted result.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// Credentialing is not available for this bank; any call fails with an exception.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
