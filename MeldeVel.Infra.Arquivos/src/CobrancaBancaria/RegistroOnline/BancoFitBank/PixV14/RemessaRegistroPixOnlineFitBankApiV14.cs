/*
 * Registers, queries, changes the due date of, or cancels Pix collection orders through the
 * FitBank REST API, working on each charge document held by RegistroOnlineCobranca.
 * ProcessarNoWebService picks the flow from ProcessoWebService. For every document it builds a
 * JSON body, stores that body on the document, copies the connection settings into the shared
 * communicator, posts to a path named after the API method, and writes the result back onto the
 * document's status, error list and returned JSON. Every response goes through
 * ConverteRetornoEmResposta, which deserializes 200/201 bodies into the flow's typed result and
 * turns any other status into an error object. That error object falls into each handler's default
 * branch. The fine and interest builders read ProcessoWebService, so they give different output
 * for registration and for a due-date change.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14
{
    /// <summary>
    /// FitBank Pix V14 handler; the base class supplies ProcessoWebService, RegistroOnlineCobranca,
    /// ComunicadorWebService and RegistroOnlineCobrancaApi used throughout.
    /// </summary>
    public class RemessaRegistroPixOnlineFitBankApiV14 : BaseRegistroOnlineCobranca
    {
        /// <summary>
        /// Name of the optional property on the typed result classes that receives, through
        /// reflection, the cleaned response text.
        /// </summary>
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
        private const string MetodoGerarPix = "GenerateCollectionOrder";
        private const string MetodoConsultaPix = "GetCollectionOrder";
        /// <summary>
        /// Success is compared as text against these two values, so any other value matches neither
        /// typed case and lands in the handler's default branch.
        /// </summary>
        private const string RetornoSucesso = "true";
        private const string RetornoErro = "false";


        /// <summary>
        /// The communicator created here is reused for every request; its connection fields stay
        /// empty until PreencherDadosParaComunicacao fills them.
        /// </summary>
        public RemessaRegistroPixOnlineFitBankApiV14()
        {
            ComunicadorWebService = new RegistroPixOnlineFitBankApiComunicadorV14();
            RegistroOnlineCobrancaApi = new RegistroPixOnlineFitBankApiV14();
        }

        /// <summary>
        /// Documents are changed in place, and the same DocumentosDeCobranca collection is returned
        /// for each supported flow; any other process type throws.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixCobranca:
                    {
                        var documentosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;

                        foreach (var documentoCobranca in documentosCobranca)
                        {
                            var objCorpo = ObterJsonCorpoApiRegistro(documentoCobranca);

                            // The body is saved on the document before the request is sent, so it
                            // stays available whatever the call returns.
                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                            // Connection settings are copied again before each document's request,
                            // so the communicator always carries the current
                            // RegistroOnlineCobranca values.
                            PreencherDadosParaComunicacao();

                            RegistrarBoleto(objCorpo, documentoCobranca);
                        }

                        return documentosCobranca;
                    }
                case EnumTipoProcessoWebService.ConsultarPixCobranca:
                    {
                        var documentosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;

                        foreach (var documentoCobranca in documentosCobranca)
                        {
                            var objCorpo = ObterJsonCorpoApiConsulta(documentoCobranca);

                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                            PreencherDadosParaComunicacao();

                            ConsultarBoleto(objCorpo, documentoCobranca);
                        }

                        return documentosCobranca;
                    }
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    {
                        // Due-date change and cancellation share one flow; this method name is
                        // used both as the body's Method field and as the URL path.
                        var alterarOuCancelarBoleto = ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento
                            ? "ChangeCollectionOrder"
                            : "CancelCollectionOrder";

                        var documentosCobranca = RegistroOnlineCobranca.DocumentosDeCobranca;

                        foreach (var documentoCobranca in documentosCobranca)
                        {
                            var objCorpo = ObterJsonCorpoApiAlteracao(documentoCobranca, alterarOuCancelarBoleto);

                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                            PreencherDadosParaComunicacao();

                            AlterarBoleto(objCorpo, documentoCobranca, alterarOuCancelarBoleto);
                        }

                        return documentosCobranca;
                    }
                default:
                    // Names the unsupported process by its enum description in the message.
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        private void AlterarBoleto(object objCorpo, DocumentoCobranca documentoCobranca, string alterarOuCancelarBoleto)
        {
            // For example, "ChangeCollectionOrder" gives the path "/ChangeCollectionOrder".
            var comando = $"/{alterarOuCancelarBoleto}";

            var respostaWebService = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, comando);

            PreencherDadosDaRespostaAlteracao(documentoCobranca, respostaWebService);
        }

        /// <summary>
        /// Maps a change or cancel response onto the document; on failure the status becomes
        /// NaoAlterar rather than Rejeitado.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracao(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoFitBankPixApiV14>(retorno);

            switch (resposta)
            {
                // The same success response becomes AlteracaoDeVencimento or Cancelado, depending
                // on which flow is running.
                case RetornoSucessoFitBankPixApiV14 registroSucesso when registroSucesso.Success == RetornoSucesso:
                    {
                        documentoCobranca.StatusRegistro =  ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento 
                            ? StatusDeBoletoEnum.AlteracaoDeVencimento
                            : StatusDeBoletoEnum.Cancelado;
                        documentoCobranca.JsonRetornoApi = registroSucesso.JsonRetorno;

                        break;
                    }
                case RetornoSucessoFitBankPixApiV14 registroErro when registroErro.Success == RetornoErro:
                    {
                        // Validation entries are appended to the message, e.g. Message "Invalid"
                        // with Validation ["DueDate", "FinePercent"] gives "Invalid - DueDate,
                        // FinePercent".
                        var mensagem = registroErro.Validation.Any() 
                            ? $"{registroErro.Message} - {string.Join(", ", registroErro.Validation)}"
                            : registroErro.Message;

                        documentoCobranca.ErrosRegistro.Add(mensagem);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.JsonRetornoApi = registroErro.JsonRetorno;
                        break;
                    }
                // Non-200/201 responses come back as RetornoErroFitBankPixApiV14, which matches
                // neither typed case; here the raw body is recorded as the error and
                // JsonRetornoApi is left unchanged.
                default:
                    {
                        var response = (IRestResponse)retorno;

                        documentoCobranca.ErrosRegistro.Add(response.Content);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        break;
                    }
            }
        }

        /// <summary>
        /// Both operations identify the order by the stored TxIdPix as DocumentNumber; cancellation
        /// sends only the base fields, while a due-date change adds a nested Changes object.
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca, string alterarOuCancelarBoleto)
        {
            var partnerId = ObterPartnerId();
            var businessUnitId = ObterBusinessUnitId();

            var objCorpo = new JsonObject
            {
                { "Method", alterarOuCancelarBoleto },
                { "PartnerId", partnerId },
                { "BusinessUnitId", businessUnitId },
                { "DocumentNumber", documentoCobranca.TxIdPix }
            };

            if (ProcessoWebService != EnumTipoProcessoWebService.AlteracaoCobrancaVencimento)
            {
                return objCorpo;
            }

            var alterarBoleto = new JsonObject();
            alterarBoleto.Add("DueDate", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
            // ExpirationDate is the due date plus DiaLimitePagamento days; with 10 it falls ten
            // days after DueDate, and both use yyyy-MM-dd.
            alterarBoleto.Add("ExpirationDate", documentoCobranca.DataVencimento.AddDays(documentoCobranca.DiaLimitePagamento).ToString("yyyy-MM-dd"));

            var jsonObjectAlterarBoleto = alterarBoleto;
            // Because ProcessoWebService is AlteracaoCobrancaVencimento here, these helpers add
            // only InterestDate and FineDate, and only when a matching message exists.
            PreencherJuros(jsonObjectAlterarBoleto, documentoCobranca);
            PreencherMulta(jsonObjectAlterarBoleto, documentoCobranca);

            // Adicionado o objeto "Changes" dentro do objeto principal
            objCorpo.Add("Changes", (object)jsonObjectAlterarBoleto);

            return objCorpo;
        }

        /// <summary>
        /// The query always posts to the fixed GetCollectionOrder path, whatever the document.
        /// </summary>
        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            const string comando = "/GetCollectionOrder";

            var respostaWebService = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, comando);

            PreencherDadosDaRespostaConsulta(documentoCobranca, respostaWebService);
        }

        /// <summary>
        /// Maps a query response onto the document; the order's StatusDescription decides which
        /// extra data is filled.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoConsultaFitBankPixApiV14>(retorno);

            switch (resposta)
            {
                case RetornoSucessoConsultaFitBankPixApiV14 registroSucesso when registroSucesso.Success == RetornoSucesso:
                    {
                        documentoCobranca.JsonRetornoApi = registroSucesso.JsonRetorno;
                        var registroPix = registroSucesso.CollectionOrder;

                        // Sets the internal status from the API's status text; the switch below
                        // depends on this value.
                        documentoCobranca.StatusRegistro = ObterStatusRetornoPix(registroPix.StatusDescription);

                        // Cancelado and NaoAlterar record the API status as an error; Baixado
                        // builds the payment occurrence; Confirmado refreshes the QR code and
                        // TxId; other statuses need no more work.
                        switch (documentoCobranca.StatusRegistro)
                        {
                            case StatusDeBoletoEnum.Cancelado:
                            case StatusDeBoletoEnum.NaoAlterar:
                                documentoCobranca.ErrosRegistro.Add($"Pix: {registroPix.StatusDescription}");
                                break;
                            case StatusDeBoletoEnum.Baixado:
                                PreencherDadosConsultaBaixado(documentoCobranca, registroPix);
                                break;
                            case StatusDeBoletoEnum.Confirmado:
                                PreencherDadosConsultaConfirmado(documentoCobranca, registroPix);
                                break;
                        }                                             

                        break;
                    }
                // Unlike the change handler, only Message is recorded here; Validation details are
                // not appended.
                case RetornoSucessoConsultaFitBankPixApiV14 registroErro when registroErro.Success == RetornoErro:
                    {
                        documentoCobranca.ErrosRegistro.Add(registroErro.Message);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.JsonRetornoApi = registroErro.JsonRetorno;
                        break;
                    }                
                default:
                    {
                        var response = (IRestResponse)retorno;

                        documentoCobranca.ErrosRegistro.Add(response.Content);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        break;
                    }
            }
        }

        /// <summary>
        /// Replaces the stored QR code and TxId only when the API returns a non-empty value that
        /// differs, so an empty field never erases what the document already holds.
        /// </summary>
        private static void PreencherDadosConsultaConfirmado(DocumentoCobranca documentoCobranca, CollectionOrder registroPix)
        {
            if (documentoCobranca.QrCodePix != registroPix.QrCode.HashCode &&
                !string.IsNullOrEmpty(registroPix.QrCode.HashCode))
                documentoCobranca.QrCodePix = registroPix.QrCode.HashCode;
            
            var txidPix = registroPix.DocumentNumber.ToString();
            if (documentoCobranca.TxIdPix != txidPix && !string.IsNullOrEmpty(txidPix))
                documentoCobranca.TxIdPix = txidPix;

            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
        }

        /// <summary>
        /// Fills the settlement occurrence: it marks the payment, takes credit and occurrence dates
        /// from PaymentDate, and copies the document's identifiers; a missing amount becomes zero
        /// through GetValueOrDefault.
        /// </summary>
        private void PreencherDadosConsultaBaixado(DocumentoCobranca documentoCobranca, CollectionOrder registroPix)
        {
            documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;          

            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
            documentoCobranca.OcorrenciaCobranca.Pagamento = true;
            documentoCobranca.OcorrenciaCobranca.DataCredito = ConverterData(registroPix.PaymentDate);
            documentoCobranca.OcorrenciaCobranca.DataOcorrencia = ConverterData(registroPix.PaymentDate);
            documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
            documentoCobranca.OcorrenciaCobranca.ValorPago = registroPix.PaymentValue.GetValueOrDefault();
            documentoCobranca.OcorrenciaCobranca.ValorJurosPago = registroPix.Rate.InterestValue.GetValueOrDefault();
            documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = registroPix.Rate.FineValue.GetValueOrDefault();
            // The credited value is the full PaymentValue, the same figure as ValorPago.
            documentoCobranca.OcorrenciaCobranca.ValorCredito = registroPix.PaymentValue.GetValueOrDefault();
            documentoCobranca.OcorrenciaCobranca.ValorAbatimento = registroPix.Rebate.RebateValue.GetValueOrDefault();
            documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
            documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
            documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
            documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
            documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
            documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
            documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
            // Ledger history text is built from NossoNumero, e.g. "Liquidação Cobrança 123".
            documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação Cobrança " + documentoCobranca.NossoNumero;
        }

        /// <summary>
        /// Parses the API date string with the ConverteStringParaData extension and rewrites it as
        /// dd/MM/yyyy.
        /// </summary>
        private static string ConverterData(string data)
        {
            return data.ConverteStringParaData().ConverteDataParaString("dd/MM/yyyy");
        }

        /// <summary>
        /// Settled maps to Baixado; Canceled and Canceled-Refund map to Cancelado; Registered,
        /// Authorized and AwaitingPayment map to Confirmado; Created, Analysing, Error and any
        /// unknown text map to NaoAlterar.
        /// </summary>
        private static StatusDeBoletoEnum ObterStatusRetornoPix(string status)
        {
            switch (status)
            {
                case StatusFitBankPixApiV14.Pago:
                    return StatusDeBoletoEnum.Baixado;
                case StatusFitBankPixApiV14.Cancelado:
                case StatusFitBankPixApiV14.Estornado:
                    return StatusDeBoletoEnum.Cancelado;
                case StatusFitBankPixApiV14.Registrado:
                case StatusFitBankPixApiV14.Autorizado:
                case StatusFitBankPixApiV14.AguardandoPagamento:
                    return StatusDeBoletoEnum.Confirmado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// The query identifies the order by both the stored TxIdPix and NossoNumero.
        /// </summary>
        private object ObterJsonCorpoApiConsulta(DocumentoCobranca documentoCobranca)
        {
            var partnerId = ObterPartnerId();
            var businessUnitId = ObterBusinessUnitId();

            var objCorpo = new JsonObject
            {
                { "Method", MetodoConsultaPix },
                { "PartnerId", partnerId },
                { "BusinessUnitId", businessUnitId },
                { "DocumentNumber", documentoCobranca.TxIdPix },
                { "Identifier", documentoCobranca.NossoNumero }
            };

            return objCorpo;
        }

        /// <summary>
        /// Registration always posts to the fixed GenerateCollectionOrder path, whatever the
        /// document.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            const string comando = "/GenerateCollectionOrder";

            var respostaWebService = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, comando);

            PreencherDadosDaResposta(documentoCobranca, respostaWebService);
        }

        /// <summary>
        /// On success the document becomes Confirmado and stores the returned DocumentNumber as
        /// TxIdPix and the QR hash, which is null when QRCodeInfo is missing; any failure marks it
        /// Rejeitado.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta<RetornoSucessoRegistroFitBankPixApiV14>(retorno);

            switch (resposta)
            {
                case RetornoSucessoRegistroFitBankPixApiV14 registroSucesso when registroSucesso.Success == RetornoSucesso:
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                        documentoCobranca.TxIdPix = registroSucesso.DocumentNumber.ToString();
                        documentoCobranca.QrCodePix = registroSucesso.QRCodeInfo?.HashCode;
                        documentoCobranca.JsonRetornoApi = registroSucesso.JsonRetorno;
                        break;
                    }
                case RetornoSucessoRegistroFitBankPixApiV14 registroErro when registroErro.Success == RetornoErro:
                    {
                        documentoCobranca.ErrosRegistro.Add(registroErro.Message);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        documentoCobranca.JsonRetornoApi = registroErro.JsonRetorno;
                        break;
                    }
                
                default:
                    {
                        var response = (IRestResponse)retorno;

                        documentoCobranca.ErrosRegistro.Add(response.Content);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                        break;
                    }
            }
        }

        /// <summary>
        /// CollectionOrderType is always 0 and InstructionsToPayer is cut with MaxLength(1000); the
        /// optional sections are then added in order: discount, fine, interest, payer, customer.
        /// </summary>
        private object ObterJsonCorpoApiRegistro(DocumentoCobranca documentoCobranca)
        {
            var partnerId = ObterPartnerId();
            var businessUnitId = ObterBusinessUnitId();

            var objCorpo = new JsonObject
            {
                { "Method", MetodoGerarPix },
                { "PartnerId", partnerId },
                { "BusinessUnitId", businessUnitId },
                { "Identifier", documentoCobranca.NossoNumero },
                { "CollectionOrderType", 0 },
                { "PrincipalValue", documentoCobranca.ValorDocumento },
                { "RebateValue", documentoCobranca.ValorAbatimento },
                { "DueDate", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd") },
                { "ExpirationDate", documentoCobranca.DataVencimento.AddDays(documentoCobranca.DiaLimitePagamento).ToString("yyyy-MM-dd") },
                { "InstructionsToPayer", documentoCobranca.Demonstrativo.MaxLength(1000) }
            };

            PreencherDesconto(objCorpo, documentoCobranca);
            PreencherMulta(objCorpo, documentoCobranca);
            PreencherJuros(objCorpo, documentoCobranca);
            PreencherPagador(objCorpo, documentoCobranca);
            PreencherCedente(objCorpo, documentoCobranca);

            return objCorpo;
        }

        /// <summary>
        /// The receiving party's Pix key, mapped key type and tax number sit under
        /// CustomerAccountInfo, and the name sits one level up in Customer.
        /// </summary>
        private static void PreencherCedente(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var customer = new JsonObject
            {
                { "PixKey", documentoCobranca.ChavePix },
                { "PixKeyType", ObterTipoDeChavePixFitBank(documentoCobranca.TipoChavePix) },
                { "TaxNumber", documentoCobranca.Cedente.CnpjCpf },
            };

            var customerAccountInfo = new JsonObject()
            {
                {"Name", documentoCobranca.Cedente.Nome},
                {"CustomerAccountInfo", customer }
            };

            objCorpo.Add("Customer", customerAccountInfo);
        }

        /// <summary>
        /// Translates the internal key type to the FitBank code: CpfCnpj gives 1, Telefone 3,
        /// DadosBancarios 0; random and e-mail keys pass their own enum value as an int, and
        /// unknown values fall back to the random-key value.
        /// </summary>
        private static int ObterTipoDeChavePixFitBank(int tipoChavePix)
        {
            switch ((TipoChavePixEnum)tipoChavePix)
            {               
                
                case TipoChavePixEnum.ChaveAleatoria:
                    return TipoChavePixEnum.ChaveAleatoria.To<int>();
                case TipoChavePixEnum.ChaveEmail:
                    return TipoChavePixEnum.ChaveEmail.To<int>();
                case TipoChavePixEnum.ChaveCpfCnpj:
                    return 1;
                case TipoChavePixEnum.ChaveTelefone:
                    return 3;
                case TipoChavePixEnum.ChaveDadosBancarios:
                    return 0;
                default:
                    return TipoChavePixEnum.ChaveAleatoria.To<int>();
            }
        }

        /// <summary>
        /// The payer tax number has symbols and spaces removed before sending; ConstitutionDate
        /// uses the document's generation date in yyyy/MM/dd, with slashes, unlike the other dates
        /// here.
        /// </summary>
        private static void PreencherPagador(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var payerContactInfo = new JsonObject()
            {
                {"Mail", documentoCobranca.Sacado.EnderecoDeEmail},
                {"Phone", documentoCobranca.Sacado.Celular}
            };

            var payeraAccountInfo = new JsonObject()
            {
                {"TaxNumber", documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos()}
            };

            var payer = new JsonObject()
            {
                {"Name", documentoCobranca.Sacado.Nome},
                {"City", documentoCobranca.Sacado.Cidade},
                {"State", documentoCobranca.Sacado.Uf},
                {"ZipCode", documentoCobranca.Sacado.Cep},
                {"ConstitutionDate", documentoCobranca.DataGeracaoBoleto.ToString("yyyy/MM/dd")},
                { "PayerContactInfo", payerContactInfo },
                { "PayerAccountInfo", payeraAccountInfo }
            };

            objCorpo.Add("Payer", payer);
        }

        /// <summary>
        /// Uses only Desconto messages aimed at BoletoERemessa or Remessa; when there are none, no
        /// Discount key is added.
        /// </summary>
        private static void PreencherDesconto(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var descontos = documentoCobranca.Mensagens
                .Where(x => destinos.Contains(x.DestinoEnum) && x.TipoEnum == TipoMensagemEnum.Desconto)
                .ToList();
            
            // The first matching message is always the first range, whatever its Codigo; messages
            // with Codigo 2 and 3 follow when present, so messages coded 1 and 3 give two ranges.
            var primeiroDesconto = descontos.FirstOrDefault();

            if (primeiroDesconto is null) return;

            var discountRange = new JsonArray();

            var discount1 = new JsonObject()
            {
                {"DiscountDate", primeiroDesconto.Data.ToString("yyyy-MM-dd") },
                {"DiscountValue", primeiroDesconto.Valor}
            };

            discountRange.Add(discount1);

            var segundoDesconto = descontos.FirstOrDefault(x => x.Codigo == 2);

            if (segundoDesconto != null)
            {
                var discount2 = new JsonObject()
                {
                    {"DiscountDate", segundoDesconto.Data.ToString("yyyy-MM-dd") },
                    {"DiscountValue", segundoDesconto.Valor}
                };

                discountRange.Add(discount2);
            }

            var terceiroDesconto = descontos.FirstOrDefault(x => x.Codigo == 3);

            if (terceiroDesconto != null)
            {
                var discount3 = new JsonObject()
                {
                    {"DiscountDate", terceiroDesconto.Data.ToString("yyyy-MM-dd") },
                    {"DiscountValue", terceiroDesconto.Valor}
                };

                discountRange.Add(discount3);
            }

            var desconto = new JsonObject()
            {
                { "Type", 1 },
                { "DiscountRange", discountRange }
            };

            objCorpo.Add("Discount", desconto);
        }

        /// <summary>
        /// Picks the first Multa message aimed at BoletoERemessa or Remessa. Registration always
        /// sends FinePercent, which is zero without a message, and adds FineDate when there is one;
        /// a due-date change sends FineDate only, and only when a message exists.
        /// </summary>
        private void PreencherMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var alterarBoleto = ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento;

            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var multa = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinos.Contains(x.DestinoEnum));

            if (multa is null)
            {
                if (alterarBoleto)
                    return;

                objCorpo.Add("FinePercent", decimal.Zero);
            }
            else
            {
                objCorpo.Add("FineDate", multa.Data.ToString("yyyy-MM-dd"));

                if (alterarBoleto)
                    return;

                objCorpo.Add("FinePercent", multa.Percentual);
            }
        }

        /// <summary>
        /// Same rules as PreencherMulta for the Juros message: registration always sends
        /// InterestPercent, zero when absent, plus InterestDate when present; a due-date change
        /// sends only InterestDate.
        /// </summary>
        private void PreencherJuros(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var alterarBoleto = ProcessoWebService == EnumTipoProcessoWebService.AlteracaoCobrancaVencimento;

            var destinos = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var juros = documentoCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinos.Contains(x.DestinoEnum));

            if (juros is null)
            {
                if (alterarBoleto)
                    return;

                objCorpo.Add("InterestPercent", decimal.Zero);
            }
            else
            {
                objCorpo.Add("InterestDate", juros.Data.ToString("yyyy-MM-dd"));

                if (alterarBoleto)
                    return;

                objCorpo.Add("InterestPercent", juros.Percentual);
            }
        }

        /// <summary>
        /// Matches parameter names after uppercasing and removing spaces, so "Partner Id" matches;
        /// returns null when the parameter is absent, and the body then carries null.
        /// </summary>
        private string ObterPartnerId()
        {
            var parametro = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome.EmMaiusculo().RemovaEspacos() == "PARTNERID");
            return parametro?.Valor;
        }

        /// <summary>
        /// Same lookup rule as ObterPartnerId, for the business unit parameter.
        /// </summary>
        private string ObterBusinessUnitId()
        {
            var parametro = RegistroOnlineCobranca.ParametrosApi.FirstOrDefault(p => p.Nome.EmMaiusculo().RemovaEspacos() == "BUSINESSUNITID");
            return parametro?.Valor;
        }

        /// <summary>
        /// Callers switch on the result type and its Success text; non-success statuses are handed
        /// to cod, whose error object matches none of the typed cases.
        /// </summary>
        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    {
                        // The body arrives as a quoted JSON string; removing the outer quotes,
                        // literal \n sequences and backslashes turns "{\"Success\":\"true\"}" into
                        // {"Success":"true"} before deserializing.
                        var observacao = restResponse.Content.TrimStart('\"').TrimEnd('\"').Replace("\\n", "").Replace("\\", "");
                        var retornoDeserializado = JsonConvert.DeserializeObject<T>(observacao);
                        var property = retornoDeserializado.GetType().GetProperty(PropriedadeJsonRetornoConsulta);

                        // Only result types that declare JsonRetorno receive the cleaned text; for
                        // others this step does nothing.
                        property?.SetValue(retornoDeserializado, observacao);
                        return retornoDeserializado;
                    }
                default:
                    return cod<T>(restResponse);
            }
        }

        /// <summary>
        /// Copies the token, base URI, three authentication keys and environment type into the
        /// communicator.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
        }

        /// <summary>
        /// Connection testing is not offered for this API; calling it always throws.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Erro: Teste de comunicação não implementado para esse banco!");
        }

        /// <summary>
        /// Credential registration is not offered for this API; calling it always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
        /// <summary>
        /// Returns the registration object unchanged, since results are already written onto its
        /// documents during processing.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object respostaDoWebService)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// A non-empty body is deserialized with RestSharp and kept as raw JSON; an empty one gets
        /// Code from the numeric status and Message from ErrorMessage or, if null,
        /// StatusDescription, e.g. an empty 404 gives Code "404".
        /// </summary>
        internal static RetornoErroFitBankPixApiV14 cod<T>(IRestResponse restResponse)
        {
            var jsonRetornoErro = new RetornoErroFitBankPixApiV14();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                jsonRetornoErro = new RestSharp.Deserializers.JsonDeserializer().Deserialize<RetornoErroFitBankPixApiV14>(restResponse);
                jsonRetornoErro.JsonRetorno = restResponse.Content;
                return jsonRetornoErro;
            }

            jsonRetornoErro.Code = restResponse.StatusCode.To<int>().ToString();
            jsonRetornoErro.Message = restResponse.ErrorMessage ??
                                      restResponse.StatusDescription;
            return jsonRetornoErro;
        }
    }
}
