/*
 * Registers and queries bank slips through a REST payment API, one document at a time, and writes
 * each result back onto that document. ProcessarNoWebService chooses the operation from
 * ProcessoWebService. For each DocumentoCobranca it builds a JSON body with ObterJsonCorpoApi and
 * its Preencher helpers, then loads the shared ComunicadorWebService with credentials, base URI,
 * certificate and the payee's tax id. Registration sends a POST; a query sends a GET keyed by
 * TxIdPix. Every response goes through ConverteRetornoEmRespostaConsulta, where status 200 or 201
 * becomes a success object and any other status an error object, which then sets the document's
 * status, errors, nosso número, barcode line, link and, for paid slips, the payment occurrence.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PagarMeV1.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.PagarMeV1
{
    public class RemessaRegistroBoletoBradescoPagarMeV1 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Installs the communicator and API objects used by the base class; their connection
        /// settings stay empty until PreencherDadosParaComunicacao fills them before each request.
        /// </summary>
        public RemessaRegistroBoletoBradescoPagarMeV1()
        {
            ComunicadorWebService = new RegistroBoletoOnlineBradescoPagarMeComunicadorV1();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineBradescoPagarMeApiV1();
        }

        #region ProcessarNoWebService

        /// <summary>
        /// Returns the same DocumentosDeCobranca collection it iterates, with each item changed in
        /// place; failures from the API are recorded on the documents, and only an unsupported
        /// process type throws.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    var documentos = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentos)
                    {
                        var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                        // Only the registration path stores the JSON it sends, and it does so
                        // before the request, so the body is kept even when the call fails.
                        documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        // The communicator is shared across documents, so it is reconfigured
                        // before every request; the Identificador in particular comes from this
                        // document's cedente.
                        PreencherDadosParaComunicacao(documentoCobranca);
                        RegistrarBoleto(objCorpo, documentoCobranca);
                    }
                    return documentos;
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    var documentosParaConsulta = RegistroOnlineCobranca.DocumentosDeCobranca;
                    foreach (var documentoCobranca in documentosParaConsulta)
                    {
                        var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                        PreencherDadosParaComunicacao(documentoCobranca);
                        ConsultarBoleto(objCorpo, documentoCobranca);
                    }
                    return documentosParaConsulta;
            }

            throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
        }

        /// <summary>
        /// Sends a GET to the base URI plus "/{TxIdPix}?api_key=...", so a TxIdPix of "123" gives
        /// "/123?api_key=..."; an empty object is passed as the body.
        /// </summary>
        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var endPoint = $"/{documentoCobranca.TxIdPix}?api_key={RegistroOnlineCobranca.ChaveAutenticacao1}";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, new object(), endPoint);
            // The raw content is stored before parsing, so error bodies are kept as well; a null
            // response stores an empty string.
            var json = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = json;

            PreencherDadosDaRespostaConsulta(objCorpo, documentoCobranca, retorno);
        }

        private void PreencherDadosDaRespostaConsulta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var result = ConverteRetornoEmRespostaConsulta(retorno);
            switch (result)
            {
                case RetornoSucessoBradescoPagarMeApiV1 sucesso:
                    // The API status is mapped first; Rejeitado and NaoAlterar only set the status
                    // and add nothing else.
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(sucesso);
                    switch (documentoCobranca.StatusRegistro)
                    {
                        case StatusDeBoletoEnum.Confirmado:
                            // AtualizarNossoNumeroSeNecessario also sets the status to Confirmado
                            // itself.
                            AtualizarNossoNumeroSeNecessario(documentoCobranca, sucesso);
                            break;
                        case StatusDeBoletoEnum.Cancelado:
                            documentoCobranca.ErrosRegistro.Add($"Boleto: {sucesso.status}");
                            break;
                        case StatusDeBoletoEnum.Baixado:
                            // This call resets the status to Confirmado, so Baixado has to be set
                            // again afterwards.
                            AtualizarNossoNumeroSeNecessario(documentoCobranca, sucesso);
                            documentoCobranca.OcorrenciaCobranca.Banco = this.RegistroOnlineCobranca.BancoCodigo;

                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                            documentoCobranca.OcorrenciaCobranca.Pagamento = true;

                            // Keeps only the date part of date_updated: for
                            // "YYYY-MM-DDThh:mm:ss.fff", dots are removed and T becomes a space,
                            // then the text before the first space, "YYYY-MM-DD", is reformatted
                            // as dd/MM/yyyy. The credit date and the occurrence date get the same
                            // value.
                            var dataCredito = sucesso.date_updated.Replace(".", "").Replace("T", " ").Split(' ')[0];
                            documentoCobranca.OcorrenciaCobranca.DataCredito = dataCredito.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");

                            var dataPagamento = sucesso.date_updated.Replace(".", "").Replace("T", " ").Split(' ')[0];
                            documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataPagamento.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
                            documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";

                            var vlrPago = sucesso.paid_amount.ConvertTo2Decimal();
                            var vlrAutorizado = sucesso.authorized_amount.ConvertTo2Decimal();

                            documentoCobranca.OcorrenciaCobranca.ValorPago = vlrPago;
                            // The gap between the authorized and the paid amount counts as either
                            // a discount or interest. For example, authorized 100.00 and paid
                            // 102.50 gives interest 2.50 and discount 0; paid 95.00 gives discount
                            // 5.00 and interest 0.
                            var vlrDesconto = vlrAutorizado > vlrPago ? vlrAutorizado - vlrPago : 0;
                            var vlrJurosPago = vlrAutorizado < vlrPago ? vlrPago - vlrAutorizado : 0;
                            documentoCobranca.OcorrenciaCobranca.ValorCredito = vlrPago;
                            documentoCobranca.OcorrenciaCobranca.ValorJurosPago = vlrJurosPago;
                            documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = 0;
                            documentoCobranca.OcorrenciaCobranca.ValorDesconto = vlrDesconto;
                            documentoCobranca.OcorrenciaCobranca.ValorIof = 0;
                            documentoCobranca.OcorrenciaCobranca.ValorAbatimento = 0;

                            // The fee comes from the first split rule flagged
                            // charge_processing_fee, which is the first recipient in the body
                            // built by ObterJsonCorpoApi; with no such rule, "000" is converted
                            // instead.
                            var vlrTarifaCobranca = (sucesso.split_rules.FirstOrDefault(x => x.charge_processing_fee)?.amount ?? "000").ConvertTo2Decimal();
                            documentoCobranca.OcorrenciaCobranca.ValorTaxaCobranca = vlrTarifaCobranca;

                            // Copies the document's identifying fields onto the occurrence;
                            // LinkUrlPix may be replaced just below.
                            documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                            documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                            documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                            documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                            documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                            documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                            documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;

                            // A returned boleto_url always replaces the occurrence link, but it
                            // fills the document's own link only when that link is empty.
                            if (!string.IsNullOrEmpty(sucesso.boleto_url))
                            {
                                documentoCobranca.OcorrenciaCobranca.LinkUrlPix = sucesso.boleto_url;

                                if (string.IsNullOrEmpty(documentoCobranca.LinkUrlPix))
                                {
                                    documentoCobranca.LinkUrlPix = sucesso.boleto_url;
                                }
                            }

                            if (!string.IsNullOrEmpty(sucesso.boleto_barcode))
                            {
                                documentoCobranca.LinhaDigitavel = sucesso.boleto_barcode;
                            }

                            documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"CR Boleto API {documentoCobranca.NossoNumero}";

                            break;
                        default: break;
                    }
                    break;
                // Each nested error adds a "type - message[parameter]" entry and sets NaoAlterar.
                // With no nested errors, the top-level fields of the error object are used
                // instead.
                case RetornoErroBradescoPagarMeApiV1 erros:
                    if (erros.errors.Any())
                    {
                        erros.errors.ForEach(erro =>
                        {
                            var msgErro = $"{erro.type} - {erro.message}[{erro.parameter_name}]";
                            documentoCobranca.ErrosRegistro.Add(msgErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    }
                    else
                    {
                        var msgErro = $"{erros.type} - {erros.message}[{erros.parameter_name}]";
                        documentoCobranca.ErrosRegistro.Add(msgErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only 200 and 201 are parsed as success. Every other code, including the listed 400, 401
        /// and 403, goes to ObterRetornoErro.
        /// </summary>
        private object ConverteRetornoEmRespostaConsulta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;
            var responseStatus = restResponse.StatusCode;

            switch ((int)responseStatus)
            {
                case 200:
                case 201:
                    var jsonResult = new JsonDeserializer().Deserialize<RetornoSucessoBradescoPagarMeApiV1>(restResponse);
                    return jsonResult;
                case 400:
                case 401:
                case 403:
                default:
                    var erro = ObterRetornoErro(restResponse);
                    // The error type is overwritten with the numeric HTTP status, so a 422
                    // response reports "422" even if the body had its own type; nested errors keep
                    // their own types.
                    erro.type = ((int)restResponse.StatusCode).ToString();
                    return erro;
            }
        }

        /// <summary>
        /// waiting_payment maps to Confirmado, refused to Rejeitado, paid to Baixado, and any other
        /// text, including null, to NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(RetornoSucessoBradescoPagarMeApiV1 sucesso)
        {
            switch (sucesso.status)
            {
                case "waiting_payment":
                    return StatusDeBoletoEnum.Confirmado;
                case "refused":
                    return StatusDeBoletoEnum.Rejeitado;
                case "paid":
                    return StatusDeBoletoEnum.Baixado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Reports the lack of a connectivity test as a returned message instead of throwing.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            return "Erro: Teste de comunicação não implementado para esse banco!";
        }

        /// <summary>
        /// The POST goes to the base URI with no extra path, and the JSON object is the request
        /// body.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo);
            PreencherDadosDaResposta(documentoCobranca, retorno);
        }

        /// <summary>
        /// Stores the raw response, then on success refreshes nosso número and the slip data.
        /// Errors are formatted as "Tipo: ..., Parametro: ..., Mensagem: ...", which differs from
        /// the format used by the query path.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var json = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = json;

            var result = ConverteRetornoEmRespostaConsulta(retorno);
            switch (result)
            {
                case RetornoSucessoBradescoPagarMeApiV1 sucesso:
                    AtualizarNossoNumeroSeNecessario(documentoCobranca, sucesso);
                    break;
                case RetornoErroBradescoPagarMeApiV1 erros:
                    if (erros.errors.Any())
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        erros.errors.ForEach(r => documentoCobranca.ErrosRegistro.Add($"Tipo: {r.type}, Parametro: {r.parameter_name}, Mensagem: {r.message}"));
                    }
                    else
                    {
                        documentoCobranca.ErrosRegistro.Add($"Tipo: {erros.type}, Parametro: {erros.parameter_name}, Mensagem: {erros.message}");
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }

                    break;
            }
        }

        private void AtualizarNossoNumeroSeNecessario(DocumentoCobranca documentoCobranca, RetornoSucessoBradescoPagarMeApiV1 sucesso)
        {
            // When the barcode line is missing or shorter than 30 characters, only the tid is
            // kept, the status is still Confirmado, and a warning goes into ErrosRegistro. A
            // document can therefore be confirmed and carry an error message at the same time.
            if (sucesso.boleto_barcode == null || sucesso.boleto_barcode.Length < 30)
            {
                documentoCobranca.TxIdPix = sucesso.tid;
                documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                documentoCobranca.ErrosRegistro.Add("Não foi retornardo o código de barras no registro do boleto!");
                return;
            }

            // Requires at least three space-separated groups, and a second group at least as long
            // as the first; otherwise indexing or Substring throws.
            var codigoBarras = sucesso.boleto_barcode.Split(' ');
            // Takes the second group without its first character, with a length of first-group
            // length minus 1, then adds the first two characters of the third group. For example,
            // with an 11-character first group, 10 characters are taken from the second group.
            var bloco1 = codigoBarras[1].Substring(1, codigoBarras[0].Length - 1);
            var bloco2 = codigoBarras[2].Substring(0, 2);
            var nossoNumeroAtualizado = (bloco1 + bloco2).RemovaSimbolos().Trim();

            // Carteira is set to "00" on the document itself before the calculation, so that
            // change remains after this method; hyphens are stripped from the calculated value
            // before it is compared.
            var processarBoleto = new BancoBradescoProcessarBoleto() { ContaCorrenteCobranca = this.RegistroOnlineCobranca.ContaCorrenteCobranca };
            documentoCobranca.Carteira = "00";
            var nossoNumeroCalculado = processarBoleto.CalcularNossoNumero(documentoCobranca, nossoNumeroAtualizado).Replace("-", "");
            if (nossoNumeroCalculado != documentoCobranca.NossoNumero)
            {
                documentoCobranca.NossoNumero = nossoNumeroCalculado;
            }

            // Stores the tid as TxIdPix along with the barcode line and URL, so later queries use
            // this tid in their endpoint.
            documentoCobranca.TxIdPix = sucesso.tid;
            documentoCobranca.LinhaDigitavel = sucesso.boleto_barcode;
            documentoCobranca.LinkUrlPix = sucesso.boleto_url;
            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
        }

        /// <summary>
        /// Copies the collection's settings onto the shared communicator. The certificate cast
        /// throws InvalidCastException if the stored object is a different certificate type.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            // Keeps the cedente's CNPJ/CPF after RemovaSimbolos and left-pads it with zeros to 14
            // characters, so an 11-digit CPF gets three leading zeros.
            ComunicadorWebService.Identificador = documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0');
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
        }

        /// <summary>
        /// Builds the request body from the document: the soft_descriptor is the first
        /// space-separated token of NumeroDocumento ("ABC 01" gives "ABC"), and the amount is the
        /// n2 text of ValorDocumento after RemovaSimbolos.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                { "api_key", RegistroOnlineCobranca.ChaveAutenticacao1 },
                { "soft_descriptor", documentoCobranca.NumeroDocumento.Split(' ')[0] },
            };

            objCorpo.Add("payment_method", "boleto");
            objCorpo.Add("amount", documentoCobranca.ValorDocumento.ToString("n2").RemovaSimbolos());
            objCorpo.Add("boleto_expiration_date", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
            objCorpo.Add("boleto_instructions", documentoCobranca.InstrucoesCaixa?.RemovaQuebraDeLinha().RemoverTagHtml().Replace("\n", "") ?? "");

            // The first recipient's share comes from the account's OutrasInformacoes1; when that
            // is null the share is 0.
            var vlrRepasseOriginal = RegistroOnlineCobranca.ContaCorrenteCobranca.OutrasInformacoes1?.ConvertTo2Decimal() ?? 0;

            PreencherJuros(objCorpo, documentoCobranca);
            PreencherMulta(objCorpo, documentoCobranca);

            // Runs after PreencherJuros and PreencherMulta because it looks for their keys in the
            // serialized text; the no_strict rule is added only when interest or a fine is
            // present.
            if (objCorpo.ToString().Contains("boleto_interest") || objCorpo.ToString().Contains("boleto_fine"))
            {
                var rules = new JsonArray { "no_strict" };
                objCorpo.Add("boleto_rules", rules);
            }

            PreencherPagador(objCorpo, documentoCobranca);

            // Splits the charge between two recipients. The ChaveAutenticacao2 recipient gets the
            // fixed share and pays the processing fee; the ChaveAutenticacao3 recipient gets the
            // rest, so a 150.00 document with a 20.00 share sends 130.00 to the second.
            var userSplitOriginal = new JsonObject
            {
                { "recipient_id", RegistroOnlineCobranca.ChaveAutenticacao2 },
                { "amount", vlrRepasseOriginal.ToString("N2").RemovaSimbolos() },
                { "liable", true },
                { "charge_processing_fee", true }
            };

            var vlrRepasseMexe = documentoCobranca.ValorDocumento - vlrRepasseOriginal;
            var userSplitMexe = new JsonObject
            {
                { "recipient_id", RegistroOnlineCobranca.ChaveAutenticacao3 },
                { "amount", vlrRepasseMexe.ToString("N2").RemovaSimbolos() },
                { "liable", true },
                { "charge_processing_fee", false }
            };

            var splitRules = new JsonArray { userSplitOriginal, userSplitMexe };
            objCorpo.Add("split_rules", splitRules);
            return objCorpo;
        }

        /// <summary>
        /// Uses the first Juros message aimed at Remessa or BoletoERemessa; with none, no
        /// boleto_interest is sent.
        /// </summary>
        private void PreencherJuros(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinosMessagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensalgemJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinosMessagem.Contains(x.DestinoEnum));

            if (mensalgemJuros == null) { return; }
            // Instruction code 1 sends a fixed amount from Valor, and any other code sends
            // Percentual with four decimals and commas turned into dots (1.5 formatted as "1,5000"
            // becomes "1.5000"); the day count from DiasAplicar is always included.
            var percentualJuros = mensalgemJuros.CodigoInstrucao.To<int>() != 1 ? mensalgemJuros.Percentual.ToString("N4").Replace(",", ".") : string.Empty;
            var valorJuros = mensalgemJuros.CodigoInstrucao.To<int>() == 1 ? mensalgemJuros.Valor.ToString("N2").RemovaSimbolos() : string.Empty;

            var boletoInterest = new JsonObject { { "days", mensalgemJuros.DiasAplicar.ToString() } };

            if (!string.IsNullOrEmpty(valorJuros))
                boletoInterest.Add("amount", valorJuros);

            if (!string.IsNullOrEmpty(percentualJuros))
                boletoInterest.Add("percentage", percentualJuros);

            objCorpo.Add("boleto_interest", boletoInterest);
        }

        /// <summary>
        /// Works like PreencherJuros but for Multa messages, with one difference in the codes: code
        /// 2 sends a percentage, code 1 a fixed amount, and any other code sends only the day
        /// count.
        /// </summary>
        private void PreencherMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinosMessagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensalgemMulta = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinosMessagem.Contains(x.DestinoEnum));
            if (mensalgemMulta == null) { return; }
            var percentualMulta = mensalgemMulta.CodigoInstrucao.To<int>() == 2 ? mensalgemMulta.Percentual.ToString("N4").Replace(",", ".") : string.Empty;
            var valorMulta = mensalgemMulta.CodigoInstrucao.To<int>() == 1 ? mensalgemMulta.Valor.ToString("N2").RemovaSimbolos() : string.Empty;

            var boletoFine = new JsonObject { { "days", mensalgemMulta.DiasAplicar.ToString() } };

            if (!string.IsNullOrEmpty(valorMulta))
                boletoFine.Add("amount", valorMulta);

            if (!string.IsNullOrEmpty(percentualMulta))
                boletoFine.Add("percentage", percentualMulta);

            objCorpo.Add("boleto_fine", boletoFine);
        }

        /// <summary>
        /// Adds the customer and billing blocks. The name is the first token of NumeroDocumento, "
        /// - " and the payer's name, passed through MaxLength(70). Any inscription type other than
        /// Cnpj is sent as individual with a cpf document.
        /// </summary>
        private void PreencherPagador(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var customer = new JsonObject();

            customer.Add("name", (documentoCobranca.NumeroDocumento.Split(' ')[0] + " - " + documentoCobranca.Sacado.Nome).MaxLength(70));
            var tipoPessoa = documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? "corporation" : "individual";
            customer.Add("type", tipoPessoa);
            customer.Add("country", "br");

            var tipoDoc = documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? "cnpj" : "cpf";

            customer.Add("email", documentoCobranca.Sacado.EnderecoDeEmail);

            var documents = new JsonArray();
            var cpfCnpjjsonObject = new JsonObject
            {
                {"type", tipoDoc},
                {"number", documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos()}
            };

            documents.Add(cpfCnpjjsonObject);

            customer.Add("documents", documents);
            // Phone numbers are sent only when Telefone is not empty, and Telefone and Telefone2
            // are joined into one entry.
            if (!string.IsNullOrEmpty(documentoCobranca.Sacado.Telefone))
            {
                var phoneNumbers = new JsonArray();
                phoneNumbers.Add(documentoCobranca.Sacado.Telefone + documentoCobranca.Sacado.Telefone2);
                customer.Add("phone_numbers", phoneNumbers);
            }

            objCorpo.Add("customer", customer);

            var billing = new JsonObject();
            billing.Add("name", (documentoCobranca.NumeroDocumento.Split(' ')[0] + " - " + documentoCobranca.Sacado.Nome).MaxLength(70));
            // Street and complement are joined with no separator, and an empty street number is
            // sent as "0".
            var address = new JsonObject
            {
                { "country", "br" },
                {"state", documentoCobranca.Sacado.Uf},
                {"city", documentoCobranca.Sacado.Cidade},
                {"neighborhood", documentoCobranca.Sacado.BairroDoFavorecido},
                {"street", documentoCobranca.Sacado.Endereco + documentoCobranca.Sacado.ComplementoDoEndereco},
                {"street_number", (string.IsNullOrEmpty(documentoCobranca.Sacado.NumeroDoEndereco) ? "0" : documentoCobranca.Sacado.NumeroDoEndereco)}
            };

            // The zip code keeps its text after RemovaSimbolos and is left-padded with zeros to 8
            // characters.
            var cep = documentoCobranca.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0');

            address.Add("zipcode", cep);

            billing.Add("address", address);
            objCorpo.Add("billing", billing);
        }

        /// <summary>
        /// Ignores the response and returns the current registro unchanged.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object response)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// A non-empty body is deserialized as is. An empty body gives an error whose type is the
        /// status code and whose parameter_name is the transport ErrorMessage, and whose errors
        /// list stays empty, so callers take the single-error path.
        /// </summary>
        internal static RetornoErroBradescoPagarMeApiV1 ObterRetornoErro(IRestResponse restResponse)
        {
            var retornos = new RetornoErroBradescoPagarMeApiV1();

            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                retornos = new JsonDeserializer().Deserialize<RetornoErroBradescoPagarMeApiV1>(restResponse);
            }
            else
            {
                retornos.type = restResponse.StatusCode.To<int>().ToString();
                retornos.parameter_name = restResponse.ErrorMessage;
            }

            return retornos;
        }

        #endregion

        /// <summary>
        /// Throws whenever accreditation is requested.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
