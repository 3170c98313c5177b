/*
 * Registers payment links on a remote billing API for each charge document held by the shared
 * registration object, queries them back, and writes the outcome onto those same documents.
 * ProcessarNoWebService chooses by process type. Registration first creates a customer when the
 * payer has no credential id, then posts a bill built from the document and the configured API
 * parameters. Lookup fetches each bill by its stored id. Before every request the communicator's
 * URI, key and parameters are refreshed from RegistroOnlineCobranca, and each response goes
 * through ConverteRetornoEmResposta before the Preencher methods set status, errors, link data
 * and, for paid bills, a card settlement occurrence.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using Method = RestSharp.Method;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi
{
    public class RemessaRegistroVindiLinkPagamento : BaseRegistroOnlineCobranca
    {
        public RemessaRegistroVindiLinkPagamento()
        {
            // The communicator and API objects are created once here.
            // PreencherDadosParaComunicacao only updates the communicator's settings, so this same
            // instance serves every request this class makes.
            ComunicadorWebService = new RegistroOnlineVindiComunicadorLinkPagamento();
            RegistroOnlineCobrancaApi = new RegistroOnlineVindiApiLinkPagamento();
        }

        /// <summary>
        /// No connectivity check is made, and the caller receives this message text as the result
        /// object.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            return "Erro: Teste de comunicação não implementado para esse banco!";
        }

        /// <summary>
        /// Both branches return the list they processed, so results are read from each document's
        /// status, errors and link fields rather than from a separate response. Any other process
        /// type makes no request and returns DocumentosDeCobranca.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            if (ProcessoWebService == EnumTipoProcessoWebService.RegistroLink)
            {
                var docs = RegistroOnlineCobranca.DocumentosDeCobranca;

                foreach (var documentoCobranca in docs)
                {
                    // A payer with no credential id must be created on the API first, because the
                    // bill body sends that id as customer_id. A successful creation stores the id
                    // on the Sacado, so another document sharing the same Sacado instance skips
                    // this step.
                    if (string.IsNullOrEmpty(documentoCobranca.Sacado.IdCredenciamento))
                    {
                        var jsonObjCorpoCredencia = ObterJsonCorpoCredenciar(documentoCobranca);

                        PreencherDadosParaComunicacao();
                        CredenciarEstabelecimento(jsonObjCorpoCredencia, documentoCobranca);
                        // Any error on the document stops the loop and returns at once, so the
                        // remaining documents get no request. Errors the document already carried
                        // before this run also trigger the stop.
                        if (documentoCobranca.ErrosRegistro.Any())
                            return docs;
                    }

                    var objCorpo = ObterJsonCorpoApi(documentoCobranca);
                    // The body is stored on the document before sending, so it is available even
                    // when the request fails.
                    documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                    // Settings are copied again before each request because the communicator holds
                    // them as mutable state between calls.
                    PreencherDadosParaComunicacao();
                    RegistrarBoleto(objCorpo, documentoCobranca);
                }

                return docs;
            }
            // Lookup has no early exit: one GET is made per document, and errors are recorded on
            // each document separately.
            if (ProcessoWebService == EnumTipoProcessoWebService.ConsultarLink)
            {
                var docs = RegistroOnlineCobranca.DocumentosDeCobranca;

                foreach (var documentoCobranca in docs)
                {
                    PreencherDadosParaComunicacao();
                    ConsultarBoletoLink(documentoCobranca);
                }
                
                return docs;
            }

            return DocumentosDeCobranca;
        }

        /// <summary>
        /// Copies the endpoint, authentication key and API parameters from the shared registration
        /// object onto the communicator. It must run before every ExecutarRequisicao call in this
        /// class.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ParametrosApi = RegistroOnlineCobranca.ParametrosApi;
        }

        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var action = "bills";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, action);

            // The raw response body is stored on the document whatever the status, before any
            // parsing.
            var retornoContent = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = retornoContent;

            PreencherDadosDaResposta(documentoCobranca, retorno, objCorpo);
        }
        
        private void ConsultarBoletoLink(DocumentoCobranca documentoCobranca)
        {
            // The bill id written to TxIdPix by a successful registration becomes the path segment
            // of the lookup.
            var idLink = documentoCobranca.TxIdPix;
            var action = "bills/" + idLink;
            // A GET carries no payload, so an empty object is passed in the body position.
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, new object(), action);

            var retornoContent = ((IRestResponse)retorno)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = retornoContent;

            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }
        
        /// <summary>
        /// Creates the payer as a customer on the API. The outcome only updates the Sacado id or
        /// the document's error list, and ProcessarNoWebService checks that list right after.
        /// </summary>
        private void CredenciarEstabelecimento(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var action = "customers";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, action);
            PreencherDadosDaRespostaCredenciar(retorno, documentoCobranca, objCorpo);
        }

        /// <summary>
        /// On success, the url and id of the first bill in the list become LinkUrlPix and TxIdPix,
        /// which later lookups use. On error, only the first entry is reported as id - parameter -
        /// message, and its id is the HTTP status. A 422 naming parameter due_at therefore becomes
        /// "422 - due_at - " followed by the message.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno, object objCorpo)
        {
            var retornoConvertido = ConverteRetornoEmResposta(retorno);
            switch (retornoConvertido)
            {
                case List<RetornoSucessoVindiLinkPagamento> sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.LinkUrlPix = sucesso.FirstOrDefault()?.bill.url;
                    documentoCobranca.TxIdPix = sucesso.FirstOrDefault()?.bill.id;
                    break;
                case RetornoErroVindiLinkPagamento erro:
                    documentoCobranca.ErrosRegistro.Add(erro.errors?.FirstOrDefault()?.id + " - " + erro.errors?.FirstOrDefault()?.parameter + " - " + erro.errors?.FirstOrDefault()?.message);
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    break;
            }
        }
        
        /// <summary>
        /// Maps the bill status to a document status. For a paid bill it also fills the card
        /// settlement occurrence from the first charge and that charge's last transaction.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var retornoConvertido = ConverteRetornoEmResposta(retorno);
            switch (retornoConvertido)
            {
                case List<RetornoSucessoVindiLinkPagamento> sucesso:
                    var retConv = sucesso.FirstOrDefault();
                    documentoCobranca.StatusRegistro = ObterStatusRetorno(sucesso);
                    // A canceled link is also reported as an error, carrying the raw status text
                    // from the response.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                        documentoCobranca.ErrosRegistro.Add("Link de Pagamento com Status: [" + retConv?.bill.status + "]");
                    
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.BaixaNoCartao)
                    {
                        // Parameters are matched by their upper-cased name. A missing parameter
                        // leaves null, which is then passed to To<int>.
                        var idMetodoPagamentoCartao = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome.EmMaiusculo() == "ID DO METODO DE PAGAMENTO CARTAO")?.Valor;
                        
                        // paid_at is cut to its date part: dots are removed, T becomes a space,
                        // and the text before the first space is kept. A value shaped
                        // yyyy-MM-ddTHH:mm:ss.fff-03:00 becomes its yyyy-MM-dd part. The credit
                        // date and the occurrence date take the same value.
                        var dataCredito = retConv?.bill.charges.FirstOrDefault()?.paid_at.Replace(".", "").Replace("T", " ").Split(' ')[0];
                        var dataOcorrencia = retConv?.bill.charges.FirstOrDefault()?.paid_at.Replace(".", "").Replace("T", " ").Split(' ')[0];
                        var cartaoValidade = retConv?.bill.payment_profile.card_expiration.Replace(".", "").Replace("T", " ").Split(' ')[0];
                        var valorTotal = retConv?.bill.charges.FirstOrDefault()?.last_transaction.amount;
                        var valorPago = retConv?.bill.amount;
                        // Discount and interest compare the bill amount with the last transaction
                        // amount. With a bill of 100.00 and a transaction of 95.00, the discount
                        // is 5.00 and the interest 0. With a transaction of 102.50, the interest
                        // is 2.50 and the discount 0. If either amount is null, both comparisons
                        // are false and both values are zero.
                        decimal? valorDescontadoConcedido = valorPago > valorTotal ? valorPago - valorTotal : decimal.Zero;
                        decimal? valorJuros = valorPago < valorTotal ? (valorTotal - valorPago) : decimal.Zero;
                        
                        // ValorCredito takes the transaction amount, while ValorTotalTransacao
                        // further down takes the bill amount.
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = valorTotal ?? 0;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = retConv?.bill.url ?? "";
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = retConv?.bill.id ?? "";
                        // Dates are parsed as yyyy-MM-dd and rewritten as dd/MM/yyyy.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = dataCredito.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataOcorrencia.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = valorJuros.Value;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = valorDescontadoConcedido.Value;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.OcorrenciaCobranca.DataVencimentoTitulo = documentoCobranca.DataVencimento.ConverteDataParaString("dd/MM/yyy");
                        documentoCobranca.OcorrenciaCobranca.EhCartao = true;
                        
                        // Link and id are filled only when empty, so values set at registration
                        // are kept.
                        if (string.IsNullOrEmpty(documentoCobranca.LinkUrlPix))
                            documentoCobranca.LinkUrlPix = retConv?.bill.url;
                        
                        if (string.IsNullOrEmpty(documentoCobranca.TxIdPix))
                            documentoCobranca.TxIdPix = retConv?.bill.id;

                        // The receipt prefers the gateway transaction_id and falls back to the
                        // gateway authorization, each passed through MaxLength(20). The fallback
                        // applies only when the first chain yields null.
                        var comprovanteFormatado = retConv?.bill.charges.FirstOrDefault()?.last_transaction.gateway_response_fields.transaction_id
                                      ?.MaxLength(20)
                                  ?? retConv?.bill.charges.FirstOrDefault()?.last_transaction.gateway_authorization
                                      ?.MaxLength(20);
                        
                        // Card expiration is cut to its date part in the same way as paid_at, then
                        // rewritten as MM/yy.
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.ValidadeCartao = cartaoValidade.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("MM/yy");
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.NumeroDoCartao = retConv?.bill.payment_profile.card_number_last_four;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.Comprovante = comprovanteFormatado;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.ValorTotalTransacao = valorPago ?? 0;
                        // Installments default to 1 when the bill carries none.
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.Parcelas = retConv?.bill.installments ?? 1;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.IdMetodoPagamentoCartao = idMetodoPagamentoCartao.To<int>();
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.Bandeira = retConv?.bill.payment_profile.payment_company?.code;
                        
                        // The status is set again after the occurrence is filled, and Pagamento
                        // marks the occurrence as a payment.
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.BaixaNoCartao;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"Pagamento do Link [{retConv?.bill.id}] Aprovado";
                    }
                    break;
                // Lookup errors report every entry, not only the first, and set NaoAlterar rather
                // than Rejeitado.
                case RetornoErroVindiLinkPagamento erro:
                    if (erro.errors.Any())
                    {
                        erro.errors.ForEach(erro =>
                        {
                            var msgErro = erro.id + " - " + erro.parameter + " - " + erro.message;
                            documentoCobranca.ErrosRegistro.Add(msgErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        });
                    }
                    else
                    {
                        var msgErro = erro.errors?.FirstOrDefault()?.id + " - " + erro.errors?.FirstOrDefault()?.parameter + " - " + erro.errors?.FirstOrDefault()?.message;
                        documentoCobranca.ErrosRegistro.Add(msgErro);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// On success, the new customer id becomes the Sacado's IdCredenciamento, which
        /// ObterJsonCorpoApi sends as customer_id. On error, the body is stored and the first entry
        /// is wrapped in a message naming the credentialing step. The non-empty error list then
        /// makes the registration loop return.
        /// </summary>
        private void PreencherDadosDaRespostaCredenciar(object retorno, DocumentoCobranca documentoCobranca, object objCorpo)
        {
            var retornoConvertido = ConverteRetornoEmResposta(retorno, true);
            
            switch (retornoConvertido)
            {
                case RetornoSucessoCredenciarVindi sucesso:
                    documentoCobranca.Sacado.IdCredenciamento = sucesso.customer.id;
                    break;
                case RetornoErroVindiLinkPagamento erro:
                    var msgErro = erro.errors?.FirstOrDefault()?.message ?? "";
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    documentoCobranca.ErrosRegistro.Add("Erro: [" + erro.errors?.FirstOrDefault()?.id + " - " + erro.errors?.FirstOrDefault()?.parameter + " - " + msgErro + "] ao credenciar o estabelecimento");
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    break;
            }
        }

        /// <summary>
        /// Only 200 and 201 count as success. The success type depends on ehCredenciar: a customer
        /// object for creation, and a bill list otherwise. Every other status code takes the error
        /// path below.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno, bool ehCredenciar = false)
        {
            var restResponse = (IRestResponse)retorno;
            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    if (ehCredenciar)
                        return new JsonDeserializer().Deserialize<RetornoSucessoCredenciarVindi>(restResponse);

                    return new JsonDeserializer().Deserialize<List<RetornoSucessoVindiLinkPagamento>>(restResponse);
            }
            
            // This fallback object is used only when the body yields no error entries.
            var retornoErro = new RetornoErroVindiLinkPagamento {errors = new List<ErroVindiLinkPagamento>()};
                
            // An error with a body is deserialized from that body, and the first entry's id is
            // replaced by the HTTP status code when the body holds at least one error.
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                var retornoErroCorpo = new JsonDeserializer().Deserialize<RetornoErroVindiLinkPagamento>(restResponse);
                if (retornoErroCorpo?.errors != null && retornoErroCorpo.errors.Any())
                {
                    retornoErroCorpo.errors[0].id = ((int)restResponse.StatusCode).ToString();
                    return retornoErroCorpo;
                }
            }
            
            // With no body or no error entries, as on a transport failure, a single error is built
            // from the status code and the client's error message, so callers always get at least
            // one entry to report.
            retornoErro.errors.Add(new ErroVindiLinkPagamento
            {
                id = ((int)restResponse.StatusCode).ToString(),
                message = restResponse.ErrorMessage
            });
            return retornoErro;
        }
        
        /// <summary>
        /// Reads the status text of the first bill. paid maps to BaixaNoCartao; pending, review and
        /// the scheduled entry map to Confirmado; canceled maps to Cancelado. Any other text, or an
        /// empty or null list, maps to NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetorno(List<RetornoSucessoVindiLinkPagamento> sucesso)
        {
            switch (sucesso?.FirstOrDefault()?.bill.status)
            {
                case "paid":
                    return StatusDeBoletoEnum.BaixaNoCartao;
                case "pending":
                case "scheduled ":
                case "review":
                    return StatusDeBoletoEnum.Confirmado;
                case "canceled":
                    return StatusDeBoletoEnum.Cancelado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }
        
        /// <summary>
        /// Builds the customer creation body: the name without accents, the email, the document
        /// number without symbols, a fresh random code, empty notes, an address and a mobile phone.
        /// It throws before any request when the phone parameter is missing.
        /// </summary>
        public object ObterJsonCorpoCredenciar(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                {"name", documentoCobranca.Sacado?.Nome?.RemoverAcentos() },
                {"email", documentoCobranca.Sacado?.EnderecoDeEmail},
                {"registry_code", documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()},
                {"code", ObterCode()},
                {"notes", ""},
            };

            PreencherEnderecoCredenciar(objCorpo, documentoCobranca);
            PreencherTelefoneCredenciar(objCorpo);

            return objCorpo;
        }
        
        /// <summary>
        /// The street goes through MaxLength(50), and the country is fixed to BR.
        /// </summary>
        private void PreencherEnderecoCredenciar(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var addr = new JsonObject
            {
                {"street", documentoCobranca.Sacado?.Endereco?.MaxLength(50)},
                {"number", documentoCobranca.Sacado?.NumeroDoEndereco},
                {"additional_details", documentoCobranca.Sacado?.ComplementoDoEndereco},
                {"zipcode", documentoCobranca.Sacado?.Cep?.RemovaSimbolos()},
                {"neighborhood", documentoCobranca.Sacado?.BairroDoFavorecido},
                {"city", documentoCobranca.Sacado?.Cidade},
                {"state", documentoCobranca.Sacado?.Uf},
                {"country", "BR"},
            };
            objCorpo.Add("address", addr);
        }
        
        /// <summary>
        /// The phone comes from the API parameters, not from the payer, so every customer created
        /// with the same parameters gets the same number. It is sent as a one-element phones array
        /// of type mobile.
        /// </summary>
        private void PreencherTelefoneCredenciar(JsonObject objCorpo)
        {
            var telefone = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome.EmMaiusculo() == "TELEFONE CELULAR")?.Valor;
            if (string.IsNullOrEmpty(telefone))
                throw new Exception($"O parametro Api [{"TELEFONE CELULAR"}] não pode ser nulo ou em branco no {ProcessoWebService.ToString()}");

            var item = new JsonObject
            {
                {"phone_type", "mobile"}, 
                {"number", telefone.RemovaSimbolos().RemovaEspacos()},
                {"extension", ""}
            };
            var item1 = new List<object> {item};
            objCorpo.Add("phones", item1);
        }
        
        /// <summary>
        /// Builds the bill body: the customer id from credentialing, a new random code,
        /// installments as text, the payment method, the billing and due dates as stored on the
        /// document, one bill item and the payment conditions. A missing required parameter throws,
        /// and the exception propagates out of the registration loop, so later documents are not
        /// processed.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject
            {
                { "customer_id", documentoCobranca.Sacado.IdCredenciamento},
                { "code", ObterCode()},
                { "installments", documentoCobranca.ParcelamentoCartao.ToString()},
            };
            
            PreencherMetodoPagamento(objCorpo);
            
            objCorpo.Add("billing_at", documentoCobranca.DataGeracaoBoleto);
            objCorpo.Add("due_at", documentoCobranca.DataVencimento);

            PreencherItensDaFatura(objCorpo, documentoCobranca);
            PreencherJurosMultaDesconto(objCorpo, documentoCobranca);

            return objCorpo;
        }

        private void PreencherMetodoPagamento(JsonObject objCorpo)
        {
            // Names are compared after EmMaiusculo, so the stored case of a parameter name does
            // not matter as long as it upper-cases to this text.
            var metodoPagamento = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome.EmMaiusculo() == "METODO DE PAGAMENTO")?.Valor;
            if (string.IsNullOrEmpty(metodoPagamento))
                throw new Exception($"O parametro Api [{"METODO DE PAGAMENTO"}] não pode ser nulo ou em branco no {ProcessoWebService.ToString()}");
            
            objCorpo.Add("payment_method_code", metodoPagamento);
        }
        
        /// <summary>
        /// The whole document value is sent as a single item of the configured product.
        /// </summary>
        private void PreencherItensDaFatura(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var codigoProduto = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome.EmMaiusculo() == "CODIGO DO PRODUTO")?.Valor;
            if (string.IsNullOrEmpty(codigoProduto))
                throw new Exception($"O parametro Api [{"CODIGO DO PRODUTO"}] não pode ser nulo ou em branco no {ProcessoWebService.ToString()}");
            
            var item = new JsonObject
            {
                { "product_id", codigoProduto}, 
                { "amount", documentoCobranca.ValorDocumento},
            };
            
            var item1 = new List<object> { item };
            objCorpo.Add("bill_items", item1);
        }
        
        /// <summary>
        /// Collects penalty, daily interest and a discount into payment_condition. Only messages
        /// aimed at Remessa or BoletoERemessa are considered. The object is added to the body even
        /// when none of the three applies.
        /// </summary>
        private void PreencherJurosMultaDesconto(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var jurosMulta = new JsonObject();

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // multa
            IMensagem multa = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && 
                                     destinoMensagenm.Contains(x.DestinoEnum));
            // Only the first matching penalty message is examined, and only when its instruction
            // code converts to 1; any other code adds nothing. A Valor of 2.5 is sent as "2.50"
            // with type amount.
            if (multa?.CodigoInstrucao?.To<int>() == 1)
            {
                // The value is formatted with the invariant culture, so the sent value uses a dot
                // decimal separator and no group separators.
                var multaDescontoValor = multa.Valor.ToString("F2", CultureInfo.InvariantCulture);
                // The formatted result is never empty, so this check always passes.
                if (!string.IsNullOrEmpty(multaDescontoValor))
                {
                    jurosMulta.Add("penalty_fee_value", multaDescontoValor);
                    jurosMulta.Add("penalty_fee_type", "amount");
                }
            }

            // juros
            IMensagem juros = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && 
                                     destinoMensagenm.Contains(x.DestinoEnum));
            // Interest follows the same rule as the penalty. after_due_days comes from the
            // document's setting, not from the message.
            if (juros?.CodigoInstrucao?.To<int>() == 1)
            {
                var valor = juros.Valor.ToString("F2", CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(valor))
                {
                    jurosMulta.Add("daily_fee_value", valor);
                    jurosMulta.Add("daily_fee_type", "amount");
                    jurosMulta.Add("after_due_days", documentoCobranca.AplicarJurosAposDiaDoVencimento);
                }
            }
            
            // desconto
            IEnumerable<IMensagem> lstDescontos = documentoCobranca.Mensagens.Where(x => destinoMensagenm.Contains(x.DestinoEnum)
                                                                                         && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
            // Only the first matching discount is sent even when several exist, and unlike penalty
            // and interest no instruction code is checked. With Valor 10 and DiasAplicar 5, the
            // condition is 10.00 of type amount, applied 5 days before due.
            IMensagem desconto = lstDescontos.FirstOrDefault();
            if (desconto is not null)
            {
                var descontoValores = new JsonObject
                {
                    { "value", desconto.Valor.ToString("F2", CultureInfo.InvariantCulture) }, 
                    { "value_type", "amount"}, 
                    { "days_before_due", desconto.DiasAplicar}
                };
                
                jurosMulta.Add("payment_condition_discounts", descontoValores);
            }

            objCorpo.Add("payment_condition", jurosMulta);
        }
        
        /// <summary>
        /// Each call yields a new GUID, so the customer and the bill get different codes, and
        /// registering the same document again sends a new code.
        /// </summary>
        private string ObterCode()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns the shared registration object itself, since results are already written onto
        /// its documents.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This entry point always throws. Customer creation happens inside ProcessarNoWebService
        /// instead.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
