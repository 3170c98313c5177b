/*
 * Creates, queries and cancels payment links over REST, one collection document at a time,
 * choosing the operation from ProcessoWebService. Each request goes through ComunicadorWebService,
 * whose credentials and base URI are copied from RegistroOnlineCobranca right before the call.
 * ConverteRetornoEmResposta turns each HTTP response into a success or error object. The matching
 * PreencherDadosDaResposta method then writes status, link URL and id, returned JSON and messages
 * back onto the DocumentoCobranca, and for a paid link it also writes a card-payment occurrence.
 * For creation, the request body is a JsonObject built from the document and from named entries in
 * ParametrosApi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.LinkPagamentoPagarMeV5.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Newtonsoft.Json;
using SimpleJson; 

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.LinkPagamentoPagarMeV5
{
    /// <summary>
    /// The constructor fixes which communicator and API object the base class uses; no credentials
    /// are set here, because they are copied for each request.
    /// </summary>
    public class RemessaLinkPagamentoPagarMeV5 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Name of the response property that receives the cleaned JSON text after deserialization;
        /// it is found by reflection, so a response type without it simply leaves the text unset.
        /// </summary>
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
        /// <summary>
        /// Payment method token that, when present in the configured list, makes the request body
        /// carry credit-card settings.
        /// </summary>
        private const string MetodoPagamentoCreditoCartao = "credit_card";
        public RemessaLinkPagamentoPagarMeV5()
        {
            ComunicadorWebService = new RegistroOnlineLinkPagamentoPagarMeV5Comunicador();
            RegistroOnlineCobrancaApi = new RegistroOnlineLinkPagamentoPagarMeV5();
        }

        /// <summary>
        /// Each branch walks every document in list order and changes it in place. An exception
        /// thrown for one document, such as a query that finds no link, ends the loop and leaves
        /// the later documents untouched. Any other process type throws before any request is sent.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroLink:
                    foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // The body is stored on the document before the request, so the sent JSON
                        // is kept even when registration fails.
                        var jsonEnvado = ObterJsonCorpoApi(documentoCobranca);
                        documentoCobranca.JsonEnviadoNaApi = jsonEnvado.ToString();
                        // Communication data is refreshed before every request; querying and
                        // cancelling rely on the link id that registration stored in TxIdPix.
                        PreencherDadosParaComunicacao();
                        RegistrarCobranca(jsonEnvado, documentoCobranca);
                    }
                    return RegistroOnlineCobranca.DocumentosDeCobranca;

                case
                    EnumTipoProcessoWebService.ConsultarLink:
                {
                    foreach (var documento in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        PreencherDadosParaComunicacao();
                        ConsultarCobranca(documento);
                    }

                    break;
                }
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    {
                        foreach (var documento in RegistroOnlineCobranca.DocumentosDeCobranca)
                        {
                            PreencherDadosParaComunicacao();
                            CancelarCobranca(documento);
                        }

                        break;
                    }

                default:
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }

            return RegistroOnlineCobranca.DocumentosDeCobranca;
        }

        private void CancelarCobranca(DocumentoCobranca documentoCobranca)
        {
            // Cancelling is a PATCH with no body, addressed by the link id held in TxIdPix.
            var metodo = $"/paymentlinks/{documentoCobranca.TxIdPix}/cancel";
            var respostaCancelamento = ComunicadorWebService.ExecutarRequisicao(Method.PATCH, null, metodo);
            PreencherDadosDaRespostaCancelar(documentoCobranca, respostaCancelamento);
        }

        private void PreencherDadosDaRespostaCancelar(DocumentoCobranca documentoCobranca, object retorno)
        {
            // A 204 response also arrives here as an empty success object, so an empty-bodied
            // reply still marks the document as cancelled.
            var respostaConvertida = ConverteRetornoEmResposta<RetornoSucessoPagarMeLinkDePagamento>(retorno);
            switch (respostaConvertida)
            {
                case RetornoSucessoPagarMeLinkDePagamento sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                    // The confirmation goes into ErrosRegistro, the document's only message list,
                    // stamped with the current local time.
                    documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                    documentoCobranca.JsonRetornoApi = sucesso.JsonRetorno;
                    break;
                case RetornoErroPagarmeLinkPagamento erro:
                    {
                        // Only the error values are kept, not their keys: status 422 with errors
                        // {a: "x", b: "y"} is recorded as "422 - x, y".
                        var errorValues = erro.errors.Values;
                        documentoCobranca.ErrosRegistro.Add($"{erro.status} - {string.Join(", ", errorValues)}");
                        documentoCobranca.JsonRetornoApi = erro.JsonRetorno;
                        break;
                    }

                // Any other object is recorded by its ToString, and the document's status is left
                // as it was.
                default:
                    documentoCobranca.ErrosRegistro.Add(respostaConvertida.ToString());

                    break;
            }
        }

        private void ConsultarCobranca(DocumentoCobranca documentoCobranca)
        {
            // The query is a GET on charges, filtered by a code equal to the stored TxIdPix.
            string metodo = $"/charges?code={documentoCobranca.TxIdPix}";
            var respostaConsulta = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, metodo);
            PreencherDadosDaRespostaConsulta(documentoCobranca, respostaConsulta);
        }

        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var respostaConvertida = ConverteRetornoEmResposta<RetornoSucessoConsultaPagarMeLinkDePagamento>(retorno);
            switch (respostaConvertida)
            {
                case RetornoSucessoConsultaPagarMeLinkDePagamento sucesso:
                    // Only the first entry of data is used; an empty list throws, which ends the
                    // loop in ProcessarNoWebService.
                    var linkMetodo = sucesso.data.FirstOrDefault() ?? throw new Exception($"Nenhum Link de Pagamento encontrado com o id [{documentoCobranca.TxIdPix}] ou o Link foi cancelado");
                    documentoCobranca.JsonRetornoApi = sucesso.JsonRetorno;
                    documentoCobranca.StatusRegistro = ObterStatusRetorno(linkMetodo.status);
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado)
                    {
                        documentoCobranca.ErrosRegistro.Add($"Link de Pagamento com Status: [{linkMetodo.status}]");
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                    }

                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        // Dots are removed, the T separator becomes a space and only the first
                        // token is kept, leaving the date part of paid_at; it is then parsed as
                        // yyyy-MM-dd and written as dd/MM/yyyy.
                        var dataPagamento = linkMetodo.paid_at.Replace(".", "").Replace("T", " ").Split(' ')[0];
                        var valorPago = Math.Abs(linkMetodo.paid_amount.ConvertTo2Decimal());
                        var valorEsperado = Math.Abs(linkMetodo.amount.ConvertTo2Decimal());
                        // The gap between the expected and paid values becomes a discount or an
                        // interest amount: with an expected 100.00, paying 95.00 gives a discount
                        // of 5.00 and interest 0, paying 102.50 gives interest 2.50 and discount
                        // 0, and an equal value gives 0 for both.
                        var valorDesconto = valorEsperado > valorPago ? valorEsperado - valorPago : decimal.Zero;
                        var valorMultaps = valorEsperado < valorPago ? valorPago - valorEsperado : decimal.Zero;

                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = valorPago;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix ?? string.Empty;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = linkMetodo.code ?? string.Empty;
                        documentoCobranca.OcorrenciaCobranca.DataCredito = dataPagamento.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataPagamento.ConverteStringParaData("yyyy-MM-dd").ConverteDataParaString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.ValorJurosPago = valorMultaps;
                        documentoCobranca.OcorrenciaCobranca.ValorDesconto = valorDesconto;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.OcorrenciaCobranca.DataVencimentoTitulo = documentoCobranca.DataVencimento.ConverteDataParaString("dd/MM/yyy");

                        documentoCobranca.OcorrenciaCobranca.EhCartao = true;
                        // This parameter name is only upper-cased before the comparison, so its
                        // spaces must match exactly, unlike the other lookups, which also strip
                        // spaces and symbols.
                        var parametroIdMetodo = RegistroOnlineCobranca
                            .ParametrosApi
                            .FirstOrDefault(p => p.Nome.EmMaiusculo() == "ID DO METODO DE PAGAMENTO CARTAO");

                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.IdMetodoPagamentoCartao = (parametroIdMetodo?.Valor).To<int>();
                        var cartao = linkMetodo.last_transaction.card;
                        // The status moves from Baixado to BaixaNoCartao, marking the payment as a
                        // card settlement.
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.BaixaNoCartao;
                        // The validity is written as month/two-digit year: exp_month 7 with
                        // exp_year 2031 gives "7/31". Without card data it falls back to November
                        // of the current year plus five, in the same form.
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.ValidadeCartao = cartao != null ? $"{cartao.exp_month}/{cartao.exp_year % 100}" : $"11/{(DateTime.Now.Year + 5) % 100}";
                        // Without card data the card number defaults to "9999".
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.NumeroDoCartao = cartao?.last_four_digits ?? "9999";
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.ValorTotalTransacao = valorPago;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.Comprovante = linkMetodo.last_transaction.id;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.Parcelas = linkMetodo.last_transaction.installments;
                        // TxIdPix is filled from the link code only when registration left it
                        // empty.
                        if (string.IsNullOrEmpty(documentoCobranca.TxIdPix))
                            documentoCobranca.TxIdPix = linkMetodo.code;

                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = $"Pagamento do Link [{linkMetodo.id}] Aprovado";
                           
                    }

                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Confirmado)
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                   
                    
                    break;
                // A query error records the message but leaves the status and the returned JSON
                // unchanged.
                case RetornoErroPagarmeLinkPagamento erro:
                    {
                        var errorValues = erro.errors.Values;
                        documentoCobranca.ErrosRegistro.Add($"{erro.status} - {string.Join(", ", errorValues)}");

                        break;
                    }

                default:
                    documentoCobranca.ErrosRegistro.Add(respostaConvertida.ToString());

                    break;
            }
        }

        /// <summary>
        /// Maps the provider's link status to the document status. Any status not listed, including
        /// null, is treated as Confirmado.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetorno(string status)
        {
            switch (status)
            {
                case "cancelled":
                case "deleted":
                case "expired":
                    return StatusDeBoletoEnum.Cancelado;
                case "paid":
                case "finished":
                    return StatusDeBoletoEnum.Baixado;
                case "active":
                    return StatusDeBoletoEnum.Confirmado;
                default:
                    return StatusDeBoletoEnum.Confirmado;
            }
        }

        private void RegistrarCobranca(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // Registration is a POST of the built body to the links endpoint; the response fills
            // the document, and the sent JSON is stored again afterwards.
            string metodoPost = "/paymentlinks";
            var respostaDoPost = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, metodoPost);
            PreencherDadosDaRespostaRegistro(documentoCobranca, respostaDoPost);
            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
        }

        private void PreencherDadosDaRespostaRegistro(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoPagarMeLinkDePagamento>(retorno);
            switch (resposta)
            {
                // The returned id goes into TxIdPix, where the query and cancel calls later read
                // it; the url goes into LinkUrlPix.
                case RetornoSucessoPagarMeLinkDePagamento sucesso:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    documentoCobranca.LinkUrlPix = sucesso.url;
                    documentoCobranca.TxIdPix = sucesso.id;
                    documentoCobranca.JsonRetornoApi = sucesso.JsonRetorno;
                    break;
                case RetornoErroPagarmeLinkPagamento erro:
                    {
                        var errorValues = erro.errors.Values;
                        documentoCobranca.ErrosRegistro.Add($"{erro.status} - {string.Join(", ", errorValues)}");
                        // A rejected registration keeps both the error text and the raw error JSON
                        // on the document.
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.JsonRetornoApi = erro.JsonRetorno;
                        break;
                    }

                // An unrecognised response is recorded by its ToString, and the status is left as
                // it was.
                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());

                    break;
            }
        }

        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {
            // The link is named after NossoNumero and expires on the due date. The payment,
            // customer and cart blocks are then added in that order.
            var objCorpo = new JsonObject
            {
                { "is_building", false },
                { "name", "Link_" + documentoCobranca.NossoNumero },
                { "type", "order" },
                { "expires_at", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd") },
            };

            PreencherConfiguracoesDePagamento(objCorpo, documentoCobranca);
            PreencherBeneficiario(objCorpo, documentoCobranca);
            PreencherDadosDoCarrinho(objCorpo, documentoCobranca);

            return objCorpo;
        }

        /// <summary>
        /// The cart holds one item whose amount is the full document value in cents. Its name and
        /// default quantity come from parameters matched after upper-casing and removing spaces and
        /// symbols, so "Nome do item" matches NOMEDOITEM. A missing parameter leaves a null value
        /// in the entry.
        /// </summary>
        private void PreencherDadosDoCarrinho(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            const string chaveNomeDoItem = "NOMEDOITEM";
            const string chaveQuantidadeDoItem = "QUANTIDADEDOITEM";
            var itemName = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(x => x.Nome.EmMaiusculo().RemovaEspacos().RemovaSimbolos() == chaveNomeDoItem);
            var quantidadeDoItens = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(x => x.Nome.EmMaiusculo().RemovaEspacos().RemovaSimbolos() ==  chaveQuantidadeDoItem);

            var itens = new JsonArray
            {
                new JsonObject
                {
                    { "name", itemName?.Valor },
                    { "amount", ObterValorEmCentavos(documentoCobranca.ValorDocumento) },
                    { "default_quantity", quantidadeDoItens?.Valor }
                }
            };

            var cart = new JsonObject
            {
                { "items", itens }
            };

            objCorpo.Add("cart_settings", cart);
        }

        /// <summary>
        /// Builds the customer from the Cedente, with name and e-mail cut to at most 64 characters,
        /// and attaches the address before wrapping it in customer_settings.
        /// </summary>
        private void PreencherBeneficiario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The document is reduced to digits. When it is not 11 digits long, it is left-padded
            // with zeros to 14 characters after the type is chosen.
            var documento = documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos();
            var isCpf = documento.Length == 11;
            if (!isCpf)
                documento = documento.PadLeft(14,'0');
            // The person type and the document type are chosen together: an 11-digit document is
            // sent as an individual with CPF, and any other length as a company with CNPJ.
            var customer = new JsonObject
            {
                { "name", documentoCobranca.Cedente.Nome.MaxLength(64) },
                { "type", isCpf ? "individual" : "company" },
                { "email", documentoCobranca.Cedente.EnderecoDeEmail.MaxLength(64) },
                { "document", documento },
                { "document_type", isCpf? "CPF" : "CNPJ"},
            };

            PreencherEndereco(customer, documentoCobranca);
            var customerSettings = new JsonObject
            {
                { "customer", customer }
            };

            objCorpo.Add("customer_settings", customerSettings);
        }
        /// <summary>
        /// The country is fixed as BR and the zip code is reduced to its bare digits. line_1 joins
        /// number, street and neighbourhood with commas and no spaces.
        /// </summary>
        private void PreencherEndereco(JsonObject customer, DocumentoCobranca documentoCobranca)
        {
            var address = new JsonObject();
            address.Add("country", "BR");
            address.Add("state", documentoCobranca.Cedente.Uf);
            address.Add("city", documentoCobranca.Cedente.Cidade);
            address.Add("zip_code", documentoCobranca.Cedente.Cep.RemovaSimbolos().RemovaEspacos());
            address.Add("line_1", $"{documentoCobranca.Cedente.NumeroDoEndereco},{documentoCobranca.Cedente.Endereco},{documentoCobranca.Cedente.BairroDoFavorecido}");
            address.Add("line_2", documentoCobranca.Cedente.ComplementoDoEndereco);
            customer.Add("address", address);
        }

        /// <summary>
        /// A MEIOSDEPAGAMENTO parameter is required, and its absence throws before any request is
        /// made. Its value has its spaces removed and is split on commas, so "credit_card, pix"
        /// becomes ["credit_card", "pix"]. NossoNumero, cut to 13 characters, becomes the statement
        /// descriptor.
        /// </summary>
        private void PreencherConfiguracoesDePagamento(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            const string meiosDePagamentoDescricao = "MEIOSDEPAGAMENTO";
            var meiosDePagamentos = RegistroOnlineCobranca
                .ParametrosApi.FirstOrDefault(x => x.Nome.ToUpper().RemovaEspacos().RemovaSimbolos() == meiosDePagamentoDescricao);

            if (meiosDePagamentos == null)
                throw new Exception($"Nenhum meio de pagamento configurado para o registro do link");

            var meios = meiosDePagamentos.Valor?.RemovaEspacos()?.Split(',').ToList();
            var paymentSettings = new JsonObject
            {
                { "accepted_payment_methods", meios },
                { "statement_descriptor", documentoCobranca.NossoNumero.MaxLength(13) }
            };

            // Each helper adds its block only when its token appears exactly, case included, in
            // the configured list.
            PreencherDadosParaCartaoDeCredito(paymentSettings, documentoCobranca, meios);
            PreencherDadosParaBoleto(paymentSettings, documentoCobranca, meios);
            PreencherDadosParaPix(paymentSettings, documentoCobranca, meios);

            objCorpo.Add("payment_settings", paymentSettings);
        }

        /// <summary>
        /// Card settings take the operation type from the TIPODEOPERACAOCARTAO parameter, or null
        /// when it is absent.
        /// </summary>
        private void PreencherDadosParaCartaoDeCredito(JsonObject paymentSettings, DocumentoCobranca documentoCobranca, List<string> meiosDePagamento)
        {
            if (!meiosDePagamento.Contains(MetodoPagamentoCreditoCartao))
                return;

            const string chaveTipoDoCartao = "TIPODEOPERACAOCARTAO";
            var operationType = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(x => x.Nome.ToUpper().RemovaEspacos().RemovaSimbolos() == chaveTipoDoCartao);
            var creditCardSettings = new JsonObject
            {
                { "operation_type", operationType?.Valor }
            };
            // The installment limit comes from the document, and the amount is the full document
            // value in cents.
            var installmentsSetup = new JsonObject
            {
                { "max_installments", documentoCobranca.ParcelamentoCartao },
                {"amount", ObterValorEmCentavos(documentoCobranca.ValorDocumento)}
            };
            PreencherJuros(installmentsSetup, documentoCobranca);

            creditCardSettings.Add("installments_setup", installmentsSetup);
            paymentSettings.Add("credit_card_settings", creditCardSettings);
        }

        /// <summary>
        /// Multiplies by 100 and truncates: 12.34 becomes 1234 and 10.999 becomes 1099. Percentages
        /// go through the same path, so 2.5 becomes 250.
        /// </summary>
        private int ObterValorEmCentavos(decimal valor)
        {
            return (int)(valor * 100);
        }

        private void PreencherJuros(JsonObject configuracaoDeParcelas, DocumentoCobranca documentoCobranca)
        {
            // Only messages aimed at the remittance, alone or together with the boleto, are
            // considered.
            var origemMensagens = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa
            };
            var mensagemJuros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && origemMensagens.Contains(x.DestinoEnum));

            // Interest applies only when the first such Juros message has CodigoInstrucao 2;
            // otherwise the rate is zero. A rate of 1.5 is sent as 150.
            var porcentagemJurosAoMes = mensagemJuros != null && mensagemJuros.CodigoInstrucao?.To<int>() == 2 ? mensagemJuros.Percentual : decimal.Zero;
            
            configuracaoDeParcelas.Add("interest_type", "simple");
            configuracaoDeParcelas.Add("interest_rate", ObterValorEmCentavos(porcentagemJurosAoMes));
        }

        private void PreencherDadosParaBoleto(JsonObject paymentSettings, DocumentoCobranca documentoCobranca, List<string> meiosDePagamento)
        {
            if (!meiosDePagamento.Contains("boleto"))
                return;
            // Boleto settings use the due date and up to 255 characters of Demonstrativo as
            // instructions, followed by any discount.
            var boletoSettings = new JsonObject
            {
                {"due_at", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd")},
                {"instructions", documentoCobranca.Demonstrativo.MaxLength(255)}
            };
            PreencherDescontos(boletoSettings, documentoCobranca);

            paymentSettings.Add("boleto_settings", boletoSettings);
        }

        private void PreencherDadosParaPix(JsonObject paymentSettings, DocumentoCobranca documentoCobranca, List<string> meiosDePagamento)
        {
            if (!meiosDePagamento.Contains("pix"))
                return;
            // Pix settings expire on the due date and carry the same discount as the boleto.
            var pixSettings = new JsonObject
            {
                {"expires_at", documentoCobranca.DataVencimento.ConverteDataParaString("yyyy-MM-dd")}
            };

            PreencherDescontos(pixSettings, documentoCobranca);

            paymentSettings.Add("pix_settings", pixSettings);
        }

        /// <summary>
        /// Uses the first Desconto message aimed at the remittance; when there is none, no discount
        /// key is added. The percentage is sent times 100, so 5 becomes 500.
        /// </summary>
        private void PreencherDescontos(JsonObject jsonObject, DocumentoCobranca documentoCobranca)
        {
            var origemMensagens = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa
            };
            var _mensagens = documentoCobranca.Mensagens
                .Where(x => origemMensagens.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
            var mensagemDesconto = _mensagens.FirstOrDefault(c => c.TipoEnum == TipoMensagemEnum.Desconto);
            if (mensagemDesconto == null) return;
            jsonObject.Add("discount_percentage", ObterValorEmCentavos(mensagemDesconto.Percentual));
        }

        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            var resposta = (IRestResponse)retorno;
            switch ((int)resposta.StatusCode)
            {
                case 200:
                case 201:
                    // Strips surrounding quotes, literal \n sequences and backslashes, turning a
                    // body sent as an escaped string such as "{\"id\":\"x\"}" into {"id":"x"}
                    // before it is deserialized into T.
                    var jsonDeserealizado = resposta.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace("\\", "");
                    var pagarmeResponse = JsonConvert.DeserializeObject<T>(jsonDeserealizado);
                    var p = pagarmeResponse.GetType().GetProperty(PropriedadeJsonRetornoConsulta);
                    // The cleaned text, not the raw body, is stored in JsonRetorno whenever T
                    // declares that property.
                    p?.SetValue(pagarmeResponse, jsonDeserealizado);
                    return pagarmeResponse;

                // A 204 has no body, so an empty link success object stands in as the result.
                case 204:
                    return new RetornoSucessoPagarMeLinkDePagamento();

                default:
                    // Every other status code is turned into an error object.
                    return mapped<T>(resposta);
            }
        }

        /// <summary>
        /// Copies token, base URI, the three authentication keys, environment and certificate. The
        /// certificate is cast to X509Certificate2, so an object of another type throws.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
        }

        /// <summary>
        /// Returns a message without contacting the service.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            return "Erro: Teste de comunicação não implementado para esse banco!";
        }

        /// <summary>
        /// Always throws, because this API has no credentialing step.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// The batch itself is returned, since the results have already been written onto its
        /// documents.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }
        /// <summary>
        /// A non-empty body is deserialized with RestSharp's JSON deserializer and kept raw in
        /// JsonRetorno. An empty body yields the numeric status as text and a single error under an
        /// empty key, holding ErrorMessage or else StatusDescription; a response with status 0, for
        /// example, gives status "0".
        /// </summary>
        internal static RetornoErroPagarmeLinkPagamento mapped<T>(IRestResponse restResponse)
        {
            var response = new RetornoErroPagarmeLinkPagamento();

            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                response = new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoErroPagarmeLinkPagamento>(restResponse);
                response.JsonRetorno = restResponse.Content;

                return response;
            }

            response.status = restResponse.StatusCode.To<int>().ToString();
            response.errors = new Dictionary<string, string> { { string.Empty, restResponse.ErrorMessage ?? restResponse.StatusDescription } };

            return response;
        }
    }
}
