/*
 * Sends payment orders to a bank's REST payments API and queries their status, one document at a
 * time, and writes each outcome back onto its DocumentoPagamento. ProcessarNoWebService first
 * makes sure an access token exists. For registration it builds a JSON body for each payment type,
 * POSTs it, stores the returned batch id and at once queries that batch to replace the id with the
 * payment id and status; for consultation it GETs each payment by its stored id.
 * ConverteRetornoEmResposta picks the result shape by HTTP status and PreencherDadosDaResposta
 * applies it by runtime type. A 401 forces a new token and repeats the same call, with
 * NumeroTentativa bounding the repeats.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14.Retorno;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14.Retornos;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBtg.V14
{
    public class RemessaPagamentoOnlineBtgV14 : BasePagamentoOnline
    {
        /// <summary>
        /// Counts 401 responses for the current send or query; ConverteRetornoEmResposta increments
        /// it, and each sender and each consulted document resets it to zero before its first
        /// request.
        /// </summary>
        private int NumeroTentativa = 0;
        /// <summary>
        /// Token retries continue while NumeroTentativa is at most this value, so a request that
        /// keeps getting 401 goes out 4 times: the counter reaches 1, 2 and 3 with a retry each
        /// time, and at 4 the document is rejected.
        /// </summary>
        private int MaximoTentativa = 3;


        /// <summary>
        /// Pairs this layout with its own communicator and API description; every request and token
        /// call in this class goes through ComunicadorWebService.
        /// </summary>
        public RemessaPagamentoOnlineBtgV14()
        {
            ComunicadorWebService = new PagamentoOnlineBtgComunicadorV14();
            PagamentoOnlineApi = new PagamentoOnlineBtgApiV14();
        }

        /// <summary>
        /// Dispatches on ProcessoWebService; both the plain and the Pix variants share one path for
        /// registration and one for consultation, and any other process throws, naming the process
        /// and the bank code.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPagamento:
                case EnumTipoProcessoWebService.RegistroPixPagamento:
                    // A token failure is reported on every document in the batch and nothing is
                    // sent; the documents' SituacaoPagamento is left as it was.
                    var errorToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(errorToken))
                    {
                        PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(errorToken));
                        return PagamentoOnline.DocumentosPagamento;
                    }

                    var docsPagamento = PagamentoOnline.DocumentosPagamento;
                    // Runs before any request, so one unsupported type aborts the whole batch with
                    // an exception and no payment is sent.
                    ValidaFormaDePagamento(docsPagamento);

                    foreach (var docPagamento in docsPagamento)
                    {
                        // Must follow the token step: ObterEPreencherTokenSeNecessario points the
                        // communicator at the token URI, and this call points it back at the
                        // registration URI and gives the document a new GUID for its externalId
                        // tag.
                        PreencherDadosParaComunicacao(docPagamento);
                        // Each sender returns at once unless the document's TipoPagamento is one
                        // it handles, so at most one of these five calls sends anything for a
                        // given document.
                        EnviarLoteTransferencia(docPagamento);
                        EnviarLoteTransferenciaPix(docPagamento);
                        EnviarLotePagamentoQrCodePix(docPagamento);
                        EnviarLoteBoletos(docPagamento);
                        EnviarLoteDarfNormal(docPagamento);
                    }

                    return docsPagamento;

                case EnumTipoProcessoWebService.ConsultarPagamento:
                case EnumTipoProcessoWebService.ConsultarPixPagamento:
                    errorToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(errorToken))
                    {
                        PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(errorToken));
                        return PagamentoOnline.DocumentosPagamento;
                    }

                    var docsConsulta = PagamentoOnline.DocumentosPagamento;
                    foreach (var docPagamento in docsConsulta)
                    {
                        // Resets the 401 counter per document so that one document's token retries
                        // do not use up the next one's allowance.
                        NumeroTentativa = 0;
                        PreencherDadosParaComunicacao(docPagamento);
                        ConsultarPagamento(docPagamento);
                    }

                    return docsConsulta;
                default:
                    throw new Exception(
                        $"Processo [{ProcessoWebService.GetDescription()}] não implementado para o banco [{PagamentoOnlineApi.BancoCodigo}]!");
            }
        }

        /// <summary>
        /// Collects the descriptions of unsupported payment types, grouped so each appears once,
        /// and throws a single exception listing them with the current process; an empty list
        /// passes silently.
        /// </summary>
        private void ValidaFormaDePagamento(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentosImplementados = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoPixQrCode,
                EnumTipoPagamentoOnline.PagamentoTed,
                EnumTipoPagamentoOnline.PagamentoTransferencia,
                EnumTipoPagamentoOnline.TransferenciaPix,
                EnumTipoPagamentoOnline.PagamentoBoleto,
                EnumTipoPagamentoOnline.PagamentoArrecadacao,
                EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
            };

            var tipoPagamentosNaoImplementados = docsPagamento
                .Where(c => !tipoPagamentosImplementados.Contains(c.TipoPagamento))
                .GroupBy(x => x.TipoPagamento.GetDescription())
                .Select(x => x.Key).ToList();

            if (tipoPagamentosNaoImplementados.Any())
                throw new Exception($"Tipo de pagamento [{string.Join(",", tipoPagamentosNaoImplementados)}] não" +
                                    $" implementado para o processo [{ProcessoWebService.GetDescription()}] nesse banco");
        }

        /// <summary>
        /// Handles TED and plain transfers. The body is {"items":[item]}, where the item's detail
        /// holds the credited party with its full account data.
        /// </summary>
        private void EnviarLoteTransferencia(DocumentoPagamento docPagamento)
        {
            var TiposTransferenciaImplementados = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoTed,
                EnumTipoPagamentoOnline.PagamentoTransferencia,
            };
            if (!TiposTransferenciaImplementados.Contains(docPagamento.TipoPagamento)) return;

            var jsonBody = new JsonObject();
            var transactionDetail = new JsonObject();
            // docTransferencia ends up the same object as docPagamento, because docPagamento was
            // already dereferenced in the type check above.
            var docTransferencia = docPagamento ?? new DocumentoPagamento();
            jsonBody.Add("creditParty", ObterDadosParteCreditada(docTransferencia));
            // The names are swapped in use here: jsonBody becomes the item's detail, and
            // transactionDetail is the outer body that gets posted.
            transactionDetail.Add("items", PreencherDadosDeTransacao(docTransferencia, jsonBody));

            NumeroTentativa = 0;

            EnviarPagamento(transactionDetail, docTransferencia);
        }

        /// <summary>
        /// Builds the credited party as tax id and name from ObterDadosDoCedente, then adds an
        /// account object with type, number, branch and bank code.
        /// </summary>
        private JsonObject ObterDadosParteCreditada(DocumentoPagamento documento)
        {
            var creditParty = ObterDadosDoCedente(documento);

            creditParty.Add("account", ObterDadosDaConta(documento));

            return creditParty;
        }

        /// <summary>
        /// A non-empty InscricaoTerceiro replaces both the tax id and the name with the third
        /// party's, so the payment is credited to that third party and not to Cendente.
        /// </summary>
        private JsonObject ObterDadosDoCedente(DocumentoPagamento documento)
        {
            var temInscricaoTerceiro = !string.IsNullOrEmpty(documento.InscricaoTerceiro);
            var cpfCnpjCedente = temInscricaoTerceiro ? documento.InscricaoTerceiro : documento.Cendente.CnpjCpf;
            var nomeCedente = temInscricaoTerceiro ? documento.NomeDoTerceiro : documento.Cendente.Nome;

            var creditParty = new JsonObject();
            // Symbols are stripped from the tax id; a null tax id becomes a null JSON value rather
            // than an exception.
            creditParty.Add("taxId", cpfCnpjCedente?.RemovaSimbolos().ToString());
            creditParty.Add("name", nomeCedente);
            return creditParty;
        }

        private JsonObject ObterDadosDaConta(DocumentoPagamento documento)
        {
            var account = new JsonObject();
            account.Add("type", ObterTipoDeConta(documento.ContaCedente));
            account.Add("number", ObterNumeroDaConta(documento.ContaCedente));
            account.Add("branch", documento.ContaCedente.NumeroDaAgencia);
            account.Add("bankCode", documento.ContaCedente.CodigoDoBanco);
            return account;
        }

        /// <summary>
        /// Returns the account number and check digit joined with no separator. With "12345-6" it
        /// splits on the hyphen and gives "123456"; with "12345" and DigitoVerificadorDaConta "6"
        /// it also gives "123456"; with a null digit it gives "12345".
        /// </summary>
        private static string ObterNumeroDaConta(IIdentificacaoDaContaCorrente conta)
        {
            string digitoVerificadorDaConta =
                !conta.NumeroDaConta.Contains("-") ? conta.DigitoVerificadorDaConta?.Trim() ?? string.Empty :
                    conta.NumeroDaConta.Split('-').LastOrDefault().Trim();

            string numeroDaContaSemDV = conta.NumeroDaConta.Contains("-")
                ? conta.NumeroDaConta.Split('-').FirstOrDefault().Trim() : conta.NumeroDaConta.Trim();

            return  numeroDaContaSemDV + digitoVerificadorDaConta;
        }

        /// <summary>
        /// A Pix transfer with a key sends the key plus the tax id and name only. Without a key it
        /// sends the full creditParty with account data, as a manual Pix. ObterTipoDePgamento makes
        /// the same choice, so the item type always matches the body.
        /// </summary>
        private void EnviarLoteTransferenciaPix(DocumentoPagamento docPagamento)
        {
            var TiposTransferenciaPixImplementados = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.TransferenciaPix
            };

            if (!TiposTransferenciaPixImplementados.Contains(docPagamento.TipoPagamento)) return;

            var docTransferencia = docPagamento ?? new DocumentoPagamento();
            var transactionDetail = new JsonObject();
            var jsonBody = new JsonObject();
            if (!string.IsNullOrEmpty(docTransferencia.ContaCedente.ChavePix))
            {
                jsonBody.Add("key", ObterChavePix(docTransferencia));
                jsonBody.Add("creditParty", ObterDadosDoCedente(docTransferencia));
            }
            else
            {
                jsonBody.Add("creditParty", ObterDadosParteCreditada(docTransferencia));
            }

            transactionDetail.Add("items", PreencherDadosDeTransacao(docTransferencia, jsonBody));

            NumeroTentativa = 0;
            EnviarPagamento(transactionDetail, docPagamento);
        }

        /// <summary>
        /// Pays a Pix QR code by sending its EMV payload; a null QrCodePix is sent as an empty
        /// string, and the creditor only carries its tax id and name.
        /// </summary>
        private void EnviarLotePagamentoQrCodePix(DocumentoPagamento docPagamento)
        {
            var TiposPagamentoPixQrCodeImplementados = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoPixQrCode
            };

            if (!TiposPagamentoPixQrCodeImplementados.Contains(docPagamento.TipoPagamento)) return;

            var docTransferencia = docPagamento ?? new DocumentoPagamento();
            var transactionDetail = new JsonObject();
            var jsonBody = new JsonObject();

            jsonBody.Add("emv", docTransferencia.QrCodePix ?? string.Empty);
            jsonBody.Add("creditParty", ObterDadosDoCedente(docTransferencia));

            transactionDetail.Add("items", PreencherDadosDeTransacao(docTransferencia, jsonBody));

            NumeroTentativa = 0;
            EnviarPagamento(transactionDetail, docPagamento);
        }


        /// <summary>
        /// Normalizes ChavePix according to TipoChavePix into {"value": ...}; a key type outside
        /// these four cases yields an empty object.
        /// </summary>
        private JsonObject ObterChavePix(DocumentoPagamento docTransferencia)
        {
            var pixKey = new JsonObject();
            switch (docTransferencia.ContaCedente.TipoChavePix)
            {
                case TipoChavePixEnum.ChaveTelefone:
                    var telefone = string.Empty;
                    // Symbols and any plus sign are removed first, so a value already in +55 form
                    // arrives here as 13 digits.
                    var ddd = docTransferencia.ContaCedente.ChavePix?.RemovaSimbolos().Replace("+", "");

                    // A 13-digit number is taken to already include the country code and is only
                    // prefixed with "+"; for example "5511987654321" becomes "+5511987654321".
                    if (ddd?.Length == 13)
                    {
                        telefone = "+" + ddd;
                        pixKey.Add("value", telefone);
                    }
                    else
                    {
                        var ddi = "55";
                        // Other lengths are left-padded with zeros to 11 digits, then split into a
                        // 2-digit area code and a 9-digit number under country code 55.
                        // "11987654321" gives "+5511987654321", and a null key gives
                        // "+5500000000000". Digits past the eleventh are dropped.
                        var dddDaChave = (ddd ?? "0").PadLeft(11, '0').Substring(0, 2);
                        var telefoneDaChave = (ddd ?? "0").PadLeft(11, '0').Substring(2, 9);

                        telefone = "+" + ddi + dddDaChave + telefoneDaChave;
                        pixKey.Add("value", telefone);
                    }
                    break;
                case TipoChavePixEnum.ChaveEmail:
                    pixKey.Add("value", docTransferencia.ContaCedente.ChavePix?.Trim());
                    break;
                case TipoChavePixEnum.ChaveCpfCnpj:
                    pixKey.Add("value", docTransferencia.ContaCedente.ChavePix?.RemovaSimbolos()?.Trim());
                    break;
                case TipoChavePixEnum.ChaveAleatoria:
                    pixKey.Add("value", docTransferencia.ContaCedente.ChavePix?.Trim());
                    break;
            }

            return pixKey;
        }

        /// <summary>
        /// Sends bank slips and utility payments by their digitable line, with spaces and symbols
        /// removed. Both types share this body and differ only in the item type chosen by
        /// ObterTipoDePgamento.
        /// </summary>
        private void EnviarLoteBoletos(DocumentoPagamento docPagamento)
        {
            var docBoleto = docPagamento ?? new DocumentoPagamento();
            var jsonBody = new JsonObject();
            var boletoDetail = new JsonObject();
            var tiposBoletosImplementados = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoBoleto,
                EnumTipoPagamentoOnline.PagamentoArrecadacao
            };

            if (!tiposBoletosImplementados.Contains(docPagamento.TipoPagamento)) return;

            boletoDetail.Add("digitableLine",
                docBoleto.LinhaDigitavel.RemovaEspacos().RemovaSimbolos());

            jsonBody.Add("items", PreencherDadosDeTransacao(docBoleto, boletoDetail));

            NumeroTentativa = 0;
            EnviarPagamento(jsonBody, docPagamento);
        }

        /// <summary>
        /// Sends a DARF without a bar code. It only sends when the type is
        /// PagamentoTributoSemCodigoDeBarras and FormaDePagamentoBanco is TributoDarfNormal; a
        /// document of that type with another form passes validation but gets no request here.
        /// </summary>
        private void EnviarLoteDarfNormal(DocumentoPagamento docPagamento)
        {
            var tiposTributoDarf = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
            };

            var temDarfNormal = docPagamento.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado
                .TributoDarfNormal;

            if (!tiposTributoDarf.Contains(docPagamento.TipoPagamento) || !temDarfNormal) return;

            var docTributo = docPagamento ?? new DocumentoPagamento();
            var jsonBody = new JsonObject();
            var tributoDetail = new JsonObject();

            tributoDetail.Add("taxPayer", ObterDadosPagador(docTributo));
            tributoDetail.Add("feeAmount", 0);
            // Both expireDate and baselinePeriodDate take DataVencimento; referenceNumber is
            // DataReferencia as a two-digit month followed by a four-digit year.
            tributoDetail.Add("expireDate", docTributo.DataVencimento.ToString("yyyy-MM-dd"));
            // Only the principal is rounded. feeAmount is always zero, and the fine is sent
            // exactly as stored.
            tributoDetail.Add("principalAmount", Math.Round(docTributo.ValorPrincipal, 2));
            tributoDetail.Add("fineAmount", docTributo.ValorDeMulta);
            tributoDetail.Add("baselinePeriodDate", docTributo.DataVencimento.ToString("yyyy-MM-dd"));
            tributoDetail.Add("treasuryRevenueCode", docTributo.CodigoDaReceita);
            tributoDetail.Add("referenceNumber", docTributo.DataReferencia.ConverteDataParaString("MMyyyy"));

            jsonBody.Add("items", PreencherDadosDeTransacao(docTributo, tributoDetail));

            NumeroTentativa = 0;
            EnviarPagamento(jsonBody, docPagamento);
        }

        /// <summary>
        /// Identifies the taxpayer by Cendente's tax id with symbols stripped and by Cendente's
        /// name; a null CnpjCpf would fail here because no null-conditional is used.
        /// </summary>
        private object ObterDadosPagador(DocumentoPagamento documento)
        {
            var tributePaymentData = new JsonObject();
            tributePaymentData.Add("id", documento.Cendente.CnpjCpf.RemovaSimbolos());
            tributePaymentData.Add("name", documento.Cendente.Nome);
            return tributePaymentData;
        }

        /// <summary>
        /// Wraps the detail in the single-item array that every send uses: type, detail, amount
        /// rounded to two decimals, debit account, externalId tag and payment date as yyyy-MM-dd.
        /// Math.Round uses banker's rounding by default, so 10.125 becomes 10.12.
        /// </summary>
        private JsonArray PreencherDadosDeTransacao(DocumentoPagamento documento, JsonObject detalheTransacao)
        {
            var items = new JsonArray();
            var itemDados = new JsonObject();
            itemDados.Add("type", ObterTipoDePgamento(documento));
            itemDados.Add("detail", detalheTransacao);
            itemDados.Add("amount", Math.Round(documento.ValorPagamento, 2));
            itemDados.Add("debitParty", ObterDadosDoDebito(documento));
            itemDados.Add("tags", CriarTagsComExternalId());
            itemDados.Add("paymentDate", documento.DataPagamento.ToString("yyyy-MM-dd"));

            items.Add(itemDados);
            return items;
        }

        /// <summary>
        /// Reads the GUID that PreencherDadosParaComunicacao stored, so the tag belongs to the
        /// document whose data was just loaded into the communicator.
        /// </summary>
        private JsonObject CriarTagsComExternalId()
        {
            var tags = new JsonObject();
            tags.Add("externalId", ComunicadorWebService.Identificador);
            return tags;
        }

        /// <summary>
        /// Debits the payer's account (ContaSacado), using the same number-plus-digit form as the
        /// credited account.
        /// </summary>
        private static JsonObject ObterDadosDoDebito(DocumentoPagamento documento)
        {
            var debitParty = new JsonObject();
            debitParty.Add("branchCode", documento.ContaSacado.NumeroDaAgencia);
            debitParty.Add("number", ObterNumeroDaConta(documento.ContaSacado) ?? "");
            return debitParty;
        }

        /// <summary>
        /// Maps the internal payment type to the API's item type. Pix transfers depend on whether a
        /// key is present, TED and plain transfers share one code, and any other type throws,
        /// though ValidaFormaDePagamento already filters them out on the registration path.
        /// </summary>
        private string ObterTipoDePgamento(DocumentoPagamento documento)
        {
            switch (documento.TipoPagamento)
            {
                case EnumTipoPagamentoOnline.PagamentoPixQrCode:
                    return TiposDePagamentoOnlineBtgV14.PixQrCode;
                case EnumTipoPagamentoOnline.TransferenciaPix:
                    return string.IsNullOrEmpty(documento.ContaCedente.ChavePix) ? TiposDePagamentoOnlineBtgV14.PixManual : TiposDePagamentoOnlineBtgV14.PixKey;
                case EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras:
                    return TiposDePagamentoOnlineBtgV14.Darf;
                case EnumTipoPagamentoOnline.PagamentoTransferencia:
                case EnumTipoPagamentoOnline.PagamentoTed:
                    return TiposDePagamentoOnlineBtgV14.Ted;
                case EnumTipoPagamentoOnline.PagamentoBoleto:
                    return TiposDePagamentoOnlineBtgV14.BankSlip;
                case EnumTipoPagamentoOnline.PagamentoArrecadacao:
                    return TiposDePagamentoOnlineBtgV14.Utilities;
                default:
                    throw new Exception($"Tipo {documento.TipoPagamento.GetDescription()} de pagamento não compatível para o layout");
            }
        }

        /// <summary>
        /// Queries one payment by the id stored in ProtocoloPagamentoOnline. The raw response is
        /// kept on the document even when it is an error.
        /// </summary>
        private void ConsultarPagamento(DocumentoPagamento documentoPagamento)
        {
            var companyId = ObterCompanyId(documentoPagamento);

            var webServiceUri = companyId + "/banking/payments/" + documentoPagamento.ProtocoloPagamentoOnline;
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, null, webServiceUri);

            var retornoJson = (retorno as IRestResponse)?.Content ?? string.Empty;
            documentoPagamento.JsonRetornoApi = retornoJson;

            PreencherRetornoResposta(documentoPagamento, retorno, ehConsulta: true);
        }


        /// <summary>
        /// Asks for the first payment of the batch whose id the last POST stored. Nothing is
        /// queried when that id is empty, as after a rejected send. A successful answer replaces
        /// the batch id with the payment id.
        /// </summary>
        private void ConsultarBlocoDePagamento(DocumentoPagamento documentoPagamento)
        {
            if (string.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline)) return;

            var companyId = ObterCompanyId(documentoPagamento);

            var webServiceUri = companyId + "/banking/payments?pageSize=1&pageNumber=1&batchId=" + documentoPagamento.ProtocoloPagamentoOnline;
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, null, webServiceUri);

            var retornoJson = (retorno as IRestResponse)?.Content ?? string.Empty;
            documentoPagamento.JsonRetornoApi = retornoJson;


            PreencherRetornoResposta(documentoPagamento, retorno, ehConsulta:true);
        }

        public string ObterNovoGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// POSTs the body to the company's payments path and records both the sent JSON and the raw
        /// reply. It then applies the response and follows with the batch query, which fills in the
        /// status and the payment id.
        /// </summary>
        private void EnviarPagamento(object objCorpo, DocumentoPagamento documentoPagamento)
        {
            var companyId = ObterCompanyId(documentoPagamento);

            var webServiceUri = companyId + "/banking/payments";
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.POST, objCorpo, webServiceUri);

            var retornoJson = (retorno as IRestResponse)?.Content ?? string.Empty;
            documentoPagamento.JsonRetornoApi = retornoJson;
            documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString();

            // The body is passed along so that a 401 can resend the same object after refreshing
            // the token.
            PreencherRetornoResposta(documentoPagamento, retorno, objCorpo);
            ConsultarBlocoDePagamento(documentoPagamento);
        }

        /// <summary>
        /// Outside the test environment the path uses the payer's CPF/CNPJ with symbols removed; in
        /// the test environment a fixed identifier is used for every document.
        /// </summary>
        private string ObterCompanyId(DocumentoPagamento documentoPagamento)
        {
            var companyId = ComunicadorWebService.TipoDeAmbiente != EnumTipoAmbienteProcessoApi.Teste
                ? documentoPagamento.Sacado.CnpjCpf.RemovaSimbolos() : "30306294000145";
            return companyId;
        }

        private void PreencherRetornoResposta(DocumentoPagamento documentoPagamento, object retorno, object objCorpo = null, bool ehConsulta = false)
        {
            var resposta = ConverteRetornoEmResposta(retorno, ehConsulta);

            PreencherDadosDaResposta(documentoPagamento, resposta, objCorpo, ehConsulta);
        }

        /// <summary>
        /// Chooses how to read the response from its status code. The cast requires an
        /// IRestResponse and throws otherwise.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno, bool ehConsulta = false)
        {
            var resposta = (IRestResponse)retorno;
            switch ((int)resposta.StatusCode)
            {
                case 200:
                case 201:
                case 202:
                    // A send returns a batch id object; a query is read by ProcessarConsulta,
                    // which handles both list and single-payment shapes.
                    return ehConsulta ? ProcessarConsulta(resposta) : JsonConvert.DeserializeObject<RetornoSucessoEnvioBtgApiV14>(resposta.Content);
                case 400:
                case 403:
                    return ProcessarErro(resposta, erroToken:false);
                case 401:
                    // Only 401 counts toward the retry limit and marks the error as a token error;
                    // 400 and 403 are final.
                    NumeroTentativa +=1;
                    return ProcessarErro(resposta, erroToken: true);
                default:
                    return ProcessarErroPadrao(resposta);
            }
        }

        /// <summary>
        /// Used for statuses not handled explicitly. When the body looks like JSON but carries no
        /// field errors, a single error is built from the numeric status and the content run
        /// through RemoveCharacter. When the body has no brace at all, errors stays null and only
        /// the status code is set.
        /// </summary>
        private RetornoErroBtgApiV14 ProcessarErroPadrao(IRestResponse resposta)
        {
            var retornoRejeicao = new RetornoErroBtgApiV14();
            if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
            { 
                retornoRejeicao = new JsonDeserializer().Deserialize<RetornoErroBtgApiV14>(resposta);
                if(retornoRejeicao?.errors?.Any() != true)
                {
                    retornoRejeicao.errors = new List<RetornoErroCampoBtgApiV14>{new RetornoErroCampoBtgApiV14
                        {
                            message = $"{resposta.StatusCode.To<int>()} - {resposta.Content.RemoveCharacter("{}\"", " ")}"
                        }
                    };
                }
            }

            retornoRejeicao.code = ((int)resposta.StatusCode).ToString();
            return retornoRejeicao;
        }

        /// <summary>
        /// Reads field errors first in the RetornoErroBtgApiV14 shape, then falls back to the Root
        /// shape and flattens each Data entry's Errors into code and detail pairs.
        /// </summary>
        private RetornoErroBtgApiV14 ProcessarErro(IRestResponse resposta, bool erroToken)
        {
            
            var retornoRejeicao = new RetornoErroBtgApiV14();
            if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
            { 
                retornoRejeicao = new JsonDeserializer().Deserialize<RetornoErroBtgApiV14>(resposta);
                if(retornoRejeicao?.errors?.Any() != true)
                {
                    var retornoBtgApiV14 = JsonConvert.DeserializeObject<Root>(resposta.Content);
                    retornoRejeicao.errors = retornoBtgApiV14?.Data?.SelectMany(x => x.Errors)
                        .Select(e => new RetornoErroCampoBtgApiV14
                        {
                            code = e.Code,
                            message = e.Detail
                        }).ToList();
                }
            }

            retornoRejeicao.code = ((int)resposta.StatusCode).ToString();

            var contentWithoutRemove = resposta.Content.RemoveCharacter("{}\"", " ");
            // message holds the content run through RemoveCharacter, or, when that is empty,
            // RestSharp's ErrorMessage or the status description.
            retornoRejeicao.message = string.IsNullOrEmpty(contentWithoutRemove) ? resposta.ErrorMessage ?? resposta.StatusDescription : contentWithoutRemove;

            retornoRejeicao.ErroToken = erroToken;
            return retornoRejeicao;
        }

        /// <summary>
        /// A query response is treated as a list when it has a non-empty data array; otherwise the
        /// same content is read again as a single payment object.
        /// </summary>
        private object ProcessarConsulta(IRestResponse resposta)
        {
            var sucesso = JsonConvert.DeserializeObject<RetornoSucessoPagamentoBtgApiV14>(resposta.Content);
            return (sucesso?.data?.Any() == true) ? sucesso :
                (object)JsonConvert.DeserializeObject<DataBtgApiV14>(resposta.Content);
        }


        /// <summary>
        /// Applies the result by its runtime type: a send stores the batch id, list and single
        /// queries update status and values, and errors reject or retry. Any other object leaves
        /// the document unchanged.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoPagamento documentoPagamento, object resposta, object objCorpo, bool ehConsulta)
        {
            switch (resposta)
            {
                case RetornoSucessoEnvioBtgApiV14 sucessoEnvio:
                    documentoPagamento.ProtocoloPagamentoOnline = sucessoEnvio.batchId;
                    break;
                case RetornoSucessoPagamentoBtgApiV14 sucesso:
                    PreencherDadosSucessoPagamento(documentoPagamento, sucesso);
                    break;
                case DataBtgApiV14 sucessoResposta:
                    PreencherDadosSucessoData(documentoPagamento, sucessoResposta);
                    break;
                case RetornoErroBtgApiV14 retornoRejeicao:
                    PreencherDadosErro(documentoPagamento, retornoRejeicao, objCorpo, ehConsulta);
                    break;
                default:
                    break;
            }
        }

        private void PreencherDadosErro(DocumentoPagamento documentoPagamento, RetornoErroBtgApiV14 retornoRejeicao, object objCorpo, bool ehConsulta)
        {
            // Token errors are retried only while the counter allows; past the limit they are
            // recorded like any other rejection.
            if (retornoRejeicao.ErroToken && NumeroTentativa <= MaximoTentativa)
            {
                PreencherErroTokenSeNecessario(documentoPagamento, retornoRejeicao, objCorpo, ehConsulta);
                return;
            }

            PreencherErroRequisicao(documentoPagamento, retornoRejeicao);
        }

        /// <summary>
        /// Marks the document rejected. With no field errors it adds one "[code] - [message or
        /// type]" line; otherwise it adds one line per error, using the message or, without one,
        /// code and detail.
        /// </summary>
        private static void PreencherErroRequisicao(DocumentoPagamento documentoPagamento, RetornoErroBtgApiV14 retornoRejeicao)
        {
            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
                            
            if (retornoRejeicao.errors?.Any() != true)
                documentoPagamento.ErrosPagamento.Add($"[{retornoRejeicao.code}] - [{retornoRejeicao.message ?? retornoRejeicao.type}]");
            else
                retornoRejeicao.errors.ForEach(erro =>
                {
                    documentoPagamento.ErrosPagamento.Add(erro.message ?? $"[{erro.code}] - [{erro.detail}]");
                });
        }

        /// <summary>
        /// Setting the validity to MinValue makes the next token check fail, so a new token is
        /// always requested. If that succeeds, the communicator is reloaded and the original call
        /// is repeated: the POST with the same body, or the matching query.
        /// </summary>
        private void PreencherErroTokenSeNecessario(DocumentoPagamento documentoPagamento, RetornoErroBtgApiV14 retornoRejeicao, 
            object objCorpo, bool ehConsulta)
        {
            PagamentoOnline.ValidadeToken = DateTime.MinValue;

            var errorToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(errorToken))
            {
                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
                documentoPagamento.ErrosPagamento.Add(errorToken);
            }
            else
            {
                PreencherDadosParaComunicacao(documentoPagamento);

                if (ehConsulta)
                {
                    // During registration the only query is the batch query that follows a POST,
                    // so that is the one repeated; during consultation the single-payment query is
                    // repeated.
                    if (ProcessoWebService == EnumTipoProcessoWebService.RegistroPagamento ||
                        ProcessoWebService == EnumTipoProcessoWebService.RegistroPixPagamento)
                        ConsultarBlocoDePagamento(documentoPagamento);
                    else
                        ConsultarPagamento(documentoPagamento);
                }
                else
                    EnviarPagamento(objCorpo, documentoPagamento);
            }
        }

        /// <summary>
        /// Fills the document from a single payment. A null paymentDate falls back to
        /// scheduledDate, and LotePagamento receives the debit account number. Any errors in the
        /// payment are added as "[code] - [detail]" without changing the status.
        /// </summary>
        private void PreencherDadosSucessoData(DocumentoPagamento documentoPagamento, DataBtgApiV14 sucessoResposta)
        {
            var paymentDate = sucessoResposta.paymentDate ?? sucessoResposta.scheduledDate;
            documentoPagamento.SituacaoPagamento = ObterStatusRetornoPix(sucessoResposta.status);
            documentoPagamento.MensagemPagamento = sucessoResposta.type;
            documentoPagamento.LotePagamento = sucessoResposta.debitParty.number;
            documentoPagamento.ProtocoloPagamentoOnline = sucessoResposta.paymentId;
            documentoPagamento.ValorPago = sucessoResposta.amount;
            documentoPagamento.DataPagamento = paymentDate;
            sucessoResposta.errors?.ForEach(erro =>
            {
                var erroTexto = $"[{erro.code}] - [{erro.detail}]";
                documentoPagamento.ErrosPagamento.Add(erroTexto);
            });
        }

        /// <summary>
        /// Applies each item in turn, so when data holds several payments the last one's values are
        /// the ones kept; the batch query asks for a page size of 1.
        /// </summary>
        private void PreencherDadosSucessoPagamento(DocumentoPagamento documentoPagamento, RetornoSucessoPagamentoBtgApiV14 sucesso)
        {
            foreach (var item in sucesso.data)
            {
                documentoPagamento.SituacaoPagamento = ObterStatusRetornoPix(item.status);
                documentoPagamento.MensagemPagamento = item.type;
                documentoPagamento.LotePagamento = item.debitParty.number;
                documentoPagamento.ProtocoloPagamentoOnline = item.paymentId;
                documentoPagamento.ValorPago = item.amount;
                documentoPagamento.DataPagamento = item.paymentDate ?? item.scheduledDate;
            }
        }

        /// <summary>
        /// Maps the API's status text to the internal situation for every payment type, not only
        /// Pix. An unknown or null status throws, which stops processing of the remaining
        /// documents.
        /// </summary>
        private SituacaoDaOcorrenciaEnum ObterStatusRetornoPix(string statusPagamento)
        {
            switch (statusPagamento)
            {
                case "SCHEDULED":
                case "CREATED":
                case "STARTED":
                    return SituacaoDaOcorrenciaEnum.Agendado;
                case "CONFIRMED":
                case "PROCESSED":
                    return SituacaoDaOcorrenciaEnum.Liquidado;
                case "CANCELED":
                    return SituacaoDaOcorrenciaEnum.Cancelado;
                case "FAILED":
                case "ADJOURNED":
                case "REVERTED":
                    return SituacaoDaOcorrenciaEnum.Rejeitado;
                default:
                    throw new Exception($"Status Pagamento [{statusPagamento}] não encontrado");
            }
        }


        /// <summary>
        /// Copies the current token, registration URI, keys and environment into the shared
        /// communicator and creates a new GUID. Call it after any token request and before building
        /// a body that uses the externalId tag.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoPagamento documentoPagamento)
        {
            ComunicadorWebService.Token = this.PagamentoOnline.Token;
            ComunicadorWebService.WsBaseUri = this.PagamentoOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = this.PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = this.PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = this.PagamentoOnline.TipoDeAmbiente;
            ComunicadorWebService.Identificador = ObterNovoGuid();
        }

        /// <summary>
        /// Payment and savings accounts map to their own codes; every other value, including an
        /// unset one, is sent as a current account.
        /// </summary>
        private string ObterTipoDeConta(IIdentificacaoDaContaCorrente contaBancaria)
        {
            switch (contaBancaria.TipoConta)
            {
                case TipoContaBancariaEnum.ContaPagamento:
                    return TiposDeContaBtgV14.ContaPagamento;
                case TipoContaBancariaEnum.ContaPoupanca:
                    return TiposDeContaBtgV14.ContaPoupanca;
                default:
                    return TiposDeContaBtgV14.ContaCorrente;
            }
        }

        /// <summary>
        /// Clears the token's validity to force a real token request, and reports either the new
        /// token or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            PagamentoOnline.ValidadeToken = DateTime.MinValue;
            var erroComunicacao = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroComunicacao)
                ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{PagamentoOnline.Token}]"
                : erroComunicacao;
        }

        /// <summary>
        /// Returns null when a token is usable or was obtained, and the error text otherwise. A
        /// token is reused only if it is non-empty and still valid.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            var podeUsarTokenAtual =!string.IsNullOrEmpty(PagamentoOnline.Token) && PagamentoOnline.ValidadeToken > DateTime.Now;
            if (podeUsarTokenAtual) return null;

            ComunicadorWebService.WsBaseUri = this.PagamentoOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = this.PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = this.PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = this.PagamentoOnline.ChaveAutenticacao3;
            ComunicadorWebService.Token = this.PagamentoOnline.Token;
            // The communicator returns a TokenBtgApiV14 on success; any other object is treated as
            // the error, and its ToString is returned to the caller.
            var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);
            var tipo_retorno = retorno.GetType();
            if (tipo_retorno != typeof(TokenBtgApiV14))
            {
                return retorno.ToString();
            }

            var resultadoToken = (TokenBtgApiV14)retorno;
            PagamentoOnline.Token = resultadoToken.access_token;

            // Validity is set expires_in seconds from now, and the refresh token replaces
            // ChaveAutenticacao3, so the next token request presents the newest one.
            PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(resultadoToken.expires_in);
            PagamentoOnline.ChaveAutenticacao3 = resultadoToken.refresh_token;
            return null;
        }

        /// <summary>
        /// The documents were updated in place during processing, so the payment object itself is
        /// the registration result.
        /// </summary>
        protected override IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return PagamentoOnline;
        }

        /// <summary>
        /// Returns the "code" query parameter, or null when it is absent; for a URL whose query is
        /// ?code=abc&amp;state=x it returns "abc". A relative or malformed URL makes the Uri
        /// constructor throw.
        /// </summary>
        private string ObterCodeDaUrl(string url)
        {
            var uri = new Uri(url);
            var queryParameters = HttpUtility.ParseQueryString(uri.Query);
            return queryParameters["code"];
        }

        /// <summary>
        /// Accepts only absolute http or https URLs; ChaveAutenticacao3 in this form is read as the
        /// redirect that carries an authorization code.
        /// </summary>
        bool ehUmaUrlValida(string url) 
        {  
            Uri uriResult;  
            return Uri.TryCreate(url, UriKind.Absolute, out uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);  
        }


        /// <summary>
        /// Works as a state machine on ChaveAutenticacao3. Empty: return the authorization URL for
        /// the user to open. A redirect URL: exchange its code for tokens. Anything else: the key
        /// already holds a refresh token, so it throws until the key is cleared.
        /// </summary>
        protected internal override object Credenciamento()
        {
            if(!string.IsNullOrEmpty(PagamentoOnline.ChaveAutenticacao3) && !ehUmaUrlValida(PagamentoOnline.ChaveAutenticacao3))
                throw new Exception("API já credenciada, para credenciar novamente apague o Code e clique em Credenciar");

            // The authorize endpoint is derived from the token URI by replacing "/token", and the
            // client id comes from ChaveAutenticacao1.
            if(string.IsNullOrEmpty(PagamentoOnline.ChaveAutenticacao3))
                return PagamentoOnline.WsUriToken.Replace("/token", "/authorize") + $"?client_id={ PagamentoOnline.ChaveAutenticacao1 }&response_type=code&redirect_uri=https://portal-pagamentos.example/retorno&scope=openid empresas.btgpactual.com/bank-slips empresas.btgpactual.com/pix-cash-in empresas.btgpactual.com/payments empresas.btgpactual.com/accounts.readonly brn:btg:empresas:banking:collections&prompt=consent";
            else
            {
                // troca o code temporário pelo refresh token e armazeno na chave 3 
                ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriToken;
                ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
                ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
                // Here the communicator's third key is the authorization code taken from the
                // redirect URL, not a refresh token, and the client certificate is attached for
                // the exchange.
                ComunicadorWebService.ChaveAutenticacao3 = ObterCodeDaUrl(PagamentoOnline.ChaveAutenticacao3);
                ComunicadorWebService.Certificado = (X509Certificate2)PagamentoOnline.Certificado;
                ComunicadorWebService.TipoDeAmbiente = PagamentoOnline.TipoDeAmbiente;
                var retorno = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);
                if (retorno is TokenBtgApiV14 resultadoToken)
                {
                    // Storing the refresh token overwrites the redirect URL, so a later call finds
                    // a non-URL value and refuses to credential again.
                    PagamentoOnline.ChaveAutenticacao3 = resultadoToken.refresh_token;
                    PagamentoOnline.Token = resultadoToken.access_token;
                    PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(resultadoToken.expires_in); //expires_in vem em segundos
                    return resultadoToken.access_token;
                }

                // Any result other than a token becomes an exception carrying that result's text.
                throw new Exception(retorno.ToString());
            }
        }

    }
}
