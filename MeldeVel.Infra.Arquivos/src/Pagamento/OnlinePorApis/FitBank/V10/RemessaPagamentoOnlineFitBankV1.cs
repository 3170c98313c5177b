/*
 * Sends supplier payments (TED, Pix, boleto, and DARF or GPS taxes without barcode) to the
 * provider's JSON API, later queries their status, and writes the results back onto each
 * DocumentoPagamento. ProcessarNoWebService picks the process and copies the connection settings
 * from PagamentoOnline into ComunicadorWebService. It then runs a chain of type-specific senders
 * or queriers, each filtering the same shared document list. Every request is a POST whose JSON
 * body is built here, and the sent and received JSON are stored on the document. The HTTP status
 * chooses between the expected success type and RetornoErroFitBankV10, and a response handler then
 * sets status, protocol, authentication, date, receipt link or errors. A successful send stores
 * the provider's DocumentNumber as ProtocoloPagamentoOnline, which every later query posts back to
 * find the payment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.Enumeradores;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;
using RestSharp.Serializers;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10
{
    /// <summary>
    /// Sends and queries supplier payments through the provider's JSON API. Each document is sent
    /// in its own POST request, and its status, protocol and errors are written back onto the
    /// document.
    /// </summary>
    public class RemessaPagamentoOnlineFitBankV1 : BasePagamentoOnline
    {
        /// <summary>
        /// Parameter names are matched against ParametrosApi with string ==, which is exact and
        /// case-sensitive, so "partnerid" would not be found. The values found are copied into
        /// every request body as PartnerId and BusinessUnitId.
        /// </summary>
        private const string ParametroParceiroId = "PartnerId";
        private const string ParametroEmpresaId = "BusinessUnitId";
        /// <summary>
        /// The name of the parameter that switches the payer and supplier bank fields on for TED
        /// and boleto sends. It is matched exactly, including its spaces and the missing accent.
        /// </summary>
        private const string EnviarDadosBancarios = "Enviar dados bancarios";

        /// <summary>
        /// The communicator performs the HTTP calls and holds the connection settings and
        /// parameters that PreencherDadosParaComunicacao fills in. PagamentoOnlineApi supplies
        /// BancoCodigo for the unsupported-process message.
        /// </summary>
        public RemessaPagamentoOnlineFitBankV1()
        {
            ComunicadorWebService = new PagamentoOnlineFitBankComunicadorV1();
            PagamentoOnlineApi = new PagamentoOnlineFitBankApiV1();
        }

        /// <summary>
        /// Dispatches on ProcessoWebService. Each branch returns the same document list after
        /// updating it in place. Unknown processes throw.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroPixPagamento:
                    PreencherDadosParaComunicacao();
                    var documentosPix = PagamentoOnline.DocumentosPagamento;
                    // Pix registration runs separately from the other types.
                    // EnviarPagamentoTransferenciaPix filters by Pix payment forms, while TED
                    // registration below leaves out only generic transfers with a Pix form.
                    EnviarPagamentoTransferenciaPix(documentosPix);
                    return documentosPix;
                // The four send filters are mutually exclusive, so this branch sends each document
                // at most once. A generic transfer goes to TED or to Pix depending on whether its
                // form is a Pix form, and a PagamentoTed never passes the Pix filter. A
                // TransferenciaPix whose FormaDePagamentoBanco is a TED form passes none of the
                // four filters.
                case EnumTipoProcessoWebService.RegistroPagamento:
                    PreencherDadosParaComunicacao();
                    var documentos = PagamentoOnline.DocumentosPagamento;
                    // TED, Pix, boleto and tax sends each filter the same list by type. A document
                    // whose type matches none of them is returned without being sent.
                    EnviarPagamentoTransferenciaTed(documentos);
                    EnviarPagamentoTransferenciaPix(documentos);
                    EnviarPagamentoBoletos(documentos);
                    EnviarPagamentoTributoSemCodigoDeBarras(documentos);
                    return documentos;

                // Each query posts the document's ProtocoloPagamentoOnline as DocumentNumber, so
                // it depends on an earlier successful send. The queriers call
                // PreencherDadosParaComunicacao again before each request, so this first call
                // mainly serves the parameter lookups.
                case EnumTipoProcessoWebService.ConsultarPagamento:
                    PreencherDadosParaComunicacao();
                    var docsConsulta = PagamentoOnline.DocumentosPagamento;
                    ConsultaTransferenciasTed(docsConsulta);
                    ConsultaTransferenciasPix(docsConsulta);
                    ConsultaPagamentoBoletoBancario(docsConsulta);
                    ConsultaPagamentoTributoSemCodigoDeBarras(docsConsulta);
                    return docsConsulta;
                case EnumTipoProcessoWebService.ConsultarPixPagamento:
                    // No connection data is set here. ConsultaTransferenciasPix sets it itself
                    // before each request.
                    var docsConsultaPix = PagamentoOnline.DocumentosPagamento;
                    ConsultaTransferenciasPix(docsConsultaPix);
                    return docsConsultaPix;
                // The description of the unknown process and the bank code go into the message.
                // The exception leaves this method, so no document is touched.
                default:
                    throw new Exception(
                        $"Processo [{ProcessoWebService.GetDescription()}] não implementado para o banco [{PagamentoOnlineApi.BancoCodigo}]!");
            }
        }

        /// <summary>
        /// Only PagamentoTributoSemCodigoDeBarras documents are selected here. The DARF and GPS
        /// queriers each filter again by FormaDePagamentoBanco, so a tax document with any other
        /// form is not queried and keeps its values.
        /// </summary>
        private void ConsultaPagamentoTributoSemCodigoDeBarras(List<DocumentoPagamento> docsConsulta)
        {
            var tipoPagamentoTributosSemCodigoDeBarras = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
            };

            var documentosTributos = docsConsulta.Where(c => tipoPagamentoTributosSemCodigoDeBarras.Contains(c.TipoPagamento)).ToList();

            if (!documentosTributos.Any()) return;

            ConsultaPagamentoDarfSemCodigoDeBarra(documentosTributos);
            ConsultaPagamentoGpsSemCodigoDeBarra(documentosTributos);
        }

        /// <summary>
        /// For each GPS document this builds a query body, posts it to GetGPSOutById, and hands the
        /// parsed answer to PrenecherDadosRespostaConsulta. The answer is either the GPS success
        /// type or an error object.
        /// </summary>
        private void ConsultaPagamentoGpsSemCodigoDeBarra(List<DocumentoPagamento> documentosTributos)
        {
            var tipoTributosSemCodigoDeBarras = new List<EnumFormaDePagamentoBancoPadraoConsolidado>()
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps
            };

            // Where is lazy, so Any and foreach each run the filter again. Both see the same
            // documents because the loop never changes FormaDePagamentoBanco.
            var gpsAConsultar = documentosTributos.Where(c => tipoTributosSemCodigoDeBarras.Contains(c.FormaDePagamentoBanco));

            if (!gpsAConsultar.Any()) return;

            foreach (var documentoPagamento in gpsAConsultar)
            {

                // Connection data is copied again before every request, so each query uses the
                // current token and parameters.
                PreencherDadosParaComunicacao();
                var url = "GetGPSOutById";

                // The body's Method is spelled "GetGpsOutById", while the URL suffix is
                // "GetGPSOutById".
                var objetoCorpo = ObterObjConsulta("GetGpsOutById", documentoPagamento.ProtocoloPagamentoOnline);

                // ConsultaPagamento returns either the requested type (on HTTP 200 or 201) or a
                // RetornoErroFitBankV10. It also overwrites the document's stored JSON with this
                // exchange.
                var respotaTransacaoBanco = ConsultaPagamento<RetornoSucessoConsultaGpsFitBankV10>(objetoCorpo, url, documentoPagamento);

                PrenecherDadosRespostaConsulta<RetornoSucessoConsultaGpsFitBankV10>(respotaTransacaoBanco, documentoPagamento);
            }
        }

        /// <summary>
        /// This is the DARF counterpart of the GPS query. It selects only TributoDarfNormal
        /// documents and posts each protocol to GetDARFOutById.
        /// </summary>
        private void ConsultaPagamentoDarfSemCodigoDeBarra(List<DocumentoPagamento> documentosTributos)
        {
            var tipoTributosSemCodigoDeBarras = new List<EnumFormaDePagamentoBancoPadraoConsolidado>()
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal
            };

            var darfsAConsultar = documentosTributos.Where(c => tipoTributosSemCodigoDeBarras.Contains(c.FormaDePagamentoBanco));

            if (!darfsAConsultar.Any()) return;

            foreach (var documentoPagamento in darfsAConsultar)
            {
                
                PreencherDadosParaComunicacao();
                var url = "GetDARFOutById";

                var objetoCorpo = ObterObjConsulta("GetDarfOutById", documentoPagamento.ProtocoloPagamentoOnline);

                var respotaTransacaoBanco = ConsultaPagamento<RetornoSucessoConsultaDarfFitBankV10>(objetoCorpo, url, documentoPagamento);

                PrenecherDadosRespostaConsulta<RetornoSucessoConsultaDarfFitBankV10>(respotaTransacaoBanco, documentoPagamento);
            }
        }

        /// <summary>
        /// The partner and business unit ids are read once and shared by all tax documents in this
        /// call. DARF documents are sent before GPS documents, and a tax document with any other
        /// form reaches neither sender.
        /// </summary>
        private void EnviarPagamentoTributoSemCodigoDeBarras(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoTributosSemCodigoDeBarras = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
            };

            var documentosTributos = docsPagamento.Where(c => tipoPagamentoTributosSemCodigoDeBarras.Contains(c.TipoPagamento)).ToList();

            if (!documentosTributos.Any()) return;

            // A missing PartnerId or BusinessUnitId parameter is sent as an empty string, not
            // rejected.
            var parceiroId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroParceiroId)?.Valor ?? string.Empty;
            var empresaId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroEmpresaId)?.Valor ?? string.Empty;

            EnviarPagamentoDarfSemCodigoDeBarra(documentosTributos, parceiroId, empresaId);
            EnviarPagamentoGpsSemCodigoDeBarra(documentosTributos, parceiroId, empresaId);
        }

        /// <summary>
        /// For a GPS document ObterUrlComplementoPor yields "GeneratePaymentGPS", which is used
        /// both as the body's Method and as the URL suffix. The two therefore always match here.
        /// </summary>
        private void EnviarPagamentoGpsSemCodigoDeBarra(List<DocumentoPagamento> documentosTributos, string parceiroId, string empresaId)
        {
            var tipoTributosSemCodigoDeBarras = new List<EnumFormaDePagamentoBancoPadraoConsolidado>()
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps
            };

            var gpsAPagar = documentosTributos.Where(c => tipoTributosSemCodigoDeBarras.Contains(c.FormaDePagamentoBanco));

            if (!gpsAPagar.Any()) return;

            foreach (var documentoTributos in gpsAPagar)
            {
                // TaxNumber identifies the payer (Sacado), not the contributor, which
                // PreencherDadosTributoGps adds separately. Identifier is a new id on every send.
                var objetoCorpo = new JsonObject
                {
                    ["Method"] = ObterUrlComplementoPor(documentoTributos),
                    ["PartnerId"] = parceiroId,
                    ["BusinessUnitId"] = empresaId,
                    ["TaxNumber"] = ObterInscricao(documentoTributos.Sacado),
                    ["Identifier"] = ObterCorrelationId()
                };

                // The keys added next (PaymentCode, DueDate, ContributorTaxNumber,
                // JurisdictionDate, the three values and PaymentDate) do not overlap the five keys
                // set in the initializer above.
                PreencherDadosTributoGps(objetoCorpo, documentoTributos);

                EnviarPagamento<RetornoSucessoFitBankV10>(objetoCorpo, documentoTributos, ObterUrlComplementoPor(documentoTributos));
            }
        }

        /// <summary>
        /// For GPS, PaymentCode comes from CodigoDaReceita. The DARF body instead puts
        /// CodigoDaReceita into CodeRevenue and builds PaymentCode from NumeroDocumento.
        /// </summary>
        private void PreencherDadosTributoGps(JsonObject objCorpo, DocumentoPagamento documentoTributos)
        {
            
            objCorpo.Add("PaymentCode", documentoTributos.CodigoDaReceita);
            objCorpo.Add("DueDate", documentoTributos.DataVencimento.ConverteDataParaString("yyyy/MM/dd"));
            // The contributor number falls back to the beneficiary's number when none is given,
            // and symbols are removed once more here.
            objCorpo.Add("ContributorTaxNumber", ObterInscricaoTributo(documentoTributos).RemovaSimbolos());
            // The GPS competence is sent as MMyyyy. Multa goes into RateValue and juros into
            // FineInterestValue.
            objCorpo.Add("JurisdictionDate", documentoTributos.DataReferencia.ConverteDataParaString("MMyyyy"));
            objCorpo.Add("PrincipalValue", documentoTributos.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            objCorpo.Add("RateValue", documentoTributos.ValorDeMulta.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            objCorpo.Add("FineInterestValue", documentoTributos.ValorDeJuros.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            objCorpo.Add("PaymentDate", documentoTributos.DataPagamento.ConverteDataParaString("yyyy/MM/dd"));
        }

        /// <summary>
        /// Only TributoDarfNormal documents reach this loop, and DARFType is always sent as the
        /// Normal value converted to int.
        /// </summary>
        private void EnviarPagamentoDarfSemCodigoDeBarra(List<DocumentoPagamento> documentosTributos, string parceiroId, string empresaId)
        {
            var tipoTributosSemCodigoDeBarras = new List<EnumFormaDePagamentoBancoPadraoConsolidado>()
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal
            };

            var darfsAPagar = documentosTributos.Where(c => tipoTributosSemCodigoDeBarras.Contains(c.FormaDePagamentoBanco));

            if (!darfsAPagar.Any()) return;

            foreach (var documentoTributos in darfsAPagar)
            {
                // The URL from ObterUrlComplementoPor is "GeneratePaymentDARF" for these
                // documents, and it is used for both the Method field and the request suffix.
                var objetoCorpo = new JsonObject
                {
                    ["Method"] = ObterUrlComplementoPor(documentoTributos),
                    ["PartnerId"] = parceiroId,
                    ["BusinessUnitId"] = empresaId,
                    ["DARFType"] = EnumTipoDarfFitBankApi.Normal.To<int>(),
                    ["TaxNumber"] = ObterInscricao(documentoTributos.Sacado),
                    ["Identifier"] = ObterCorrelationId()
                };

                PreencherDadosTributoDarf(objetoCorpo, documentoTributos);

                EnviarPagamento<RetornoSucessoFitBankV10>(objetoCorpo, documentoTributos, ObterUrlComplementoPor(documentoTributos));
            }
        }

        private void PreencherDadosTributoDarf(JsonObject objCorpo, DocumentoPagamento documentoTributos)
        {
            // The calculation period uses the full yyyy/MM/dd form of the same reference date.
            objCorpo.Add("CalculationPeriod", documentoTributos.DataReferencia.ConverteDataParaString("yyyy/MM/dd"));
            // CodeRevenue holds CodigoDaReceita, while PaymentCode is built from NumeroDocumento
            // further down.
            objCorpo.Add("CodeRevenue", documentoTributos.CodigoDaReceita);
            objCorpo.Add("ContributorTaxNumber", ObterInscricaoTributo(documentoTributos).RemovaSimbolos());
            objCorpo.Add("DueDate", documentoTributos.DataVencimento.ConverteDataParaString("yyyy/MM/dd"));
            // The reference number and the jurisdiction date both come from DataReferencia as
            // MMyyyy. For example, March 2024 gives "032024".
            objCorpo.Add("ReferenceNumber", documentoTributos.DataReferencia.ConverteDataParaString("MMyyyy"));
            objCorpo.Add("JurisdictionDate", documentoTributos.DataReferencia.ConverteDataParaString("MMyyyy"));
            objCorpo.Add("PrincipalValue", documentoTributos.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            // DARF sends multa as FineValue and juros as InterestValue. The GPS body uses
            // RateValue and FineInterestValue for the same two amounts.
            objCorpo.Add("FineValue", documentoTributos.ValorDeMulta.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            objCorpo.Add("InterestValue", documentoTributos.ValorDeJuros.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            objCorpo.Add("PaymentDate", documentoTributos.DataPagamento.ConverteDataParaString("yyyy/MM/dd"));
            // The payment code is padded or cut to four characters. For example, "12" becomes
            // "0012" and "123456" becomes "1234".
            objCorpo.Add("PaymentCode", documentoTributos.NumeroDocumento.PadLeft(4, '0').MaxLength(4));
            
        }

        /// <summary>
        /// The contributor's number takes precedence. A value made only of spaces is not empty for
        /// IsNullOrEmpty, so it goes through the cleaning branch instead of falling back.
        /// </summary>
        private string ObterInscricaoTributo(DocumentoPagamento documentoPagamento)
        {
            // If no contributor tax number is given, the beneficiary's (Cendente) number is used.
            return string.IsNullOrEmpty(documentoPagamento.InscricaoContribuinte)
                ? ObterInscricao(documentoPagamento.Cendente)
                : documentoPagamento.InscricaoContribuinte.RemovaSimbolos().RemovaEspacos();
        }

        /// <summary>
        /// A TransferenciaPix is queried whatever its form, while a generic transfer is queried
        /// here only when its form is a Pix form. The TED query takes exactly the opposite generic
        /// transfers, so each generic transfer is queried by one of the two.
        /// </summary>
        private void ConsultaTransferenciasPix(List<DocumentoPagamento> docsConsultaPix)
        {
            var tiposDocumentoTransferencia = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoTransferencia,
                EnumTipoPagamentoOnline.TransferenciaPix
            };

            // ObterFormaDePagamentoPix builds a new list each time the predicate runs, which
            // happens once per document on each enumeration.
            var transferenciasAConsultar = docsConsultaPix.Where(c => tiposDocumentoTransferencia.Contains(c.TipoPagamento)
                && (c.TipoPagamento == EnumTipoPagamentoOnline.TransferenciaPix || ObterFormaDePagamentoPix().Contains(c.FormaDePagamentoBanco)));

            if (!transferenciasAConsultar.Any()) return;

            foreach (var documentoPagamento in transferenciasAConsultar)
            {
                PreencherDadosParaComunicacao();
                var url = "GetPixOutById";

                var objetoCorpo = ObterObjConsulta("GetPixOutById", documentoPagamento.ProtocoloPagamentoOnline);
                // Pix queries also need the payer's tax number and account, unlike the other
                // queries.
                objetoCorpo.Add("TaxNumber", ObterInscricao(documentoPagamento.Sacado));
                
                // These are the payer's account fields (Bank, BankBranch, BankAccount,
                // BankAccountDigit), added without checking the "Enviar dados bancarios"
                // parameter.
                PreencherContaSacado(objetoCorpo, documentoPagamento);

                var respotaTransacaoBanco = ConsultaPagamento<RetornoSucessoConsultaTransferenciaPixFitBankV10>(objetoCorpo, url, documentoPagamento);

                PrenecherDadosRespostaConsulta<RetornoSucessoConsultaTransferenciaPixFitBankV10>(respotaTransacaoBanco, documentoPagamento);
            }
        }

        /// <summary>
        /// This one list decides Pix handling in four places: the Pix send filter, the Pix query
        /// filter, the TED exclusions and the URL choice. A form added here moves documents in all
        /// four.
        /// </summary>
        private List<EnumFormaDePagamentoBancoPadraoConsolidado> ObterFormaDePagamentoPix()
        {
            return new List<EnumFormaDePagamentoBancoPadraoConsolidado>()
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.PixTransferenciaOutroBanco,
                EnumFormaDePagamentoBancoPadraoConsolidado.PixTransferenciaProprioBanco
            };

        }

        /// <summary>
        /// Only ObterUrlComplementoPor reads this list. The TED send filter does not, so a generic
        /// transfer whose form is in neither list is picked for TED. Its body is built, and then
        /// ObterUrlComplementoPor throws, which also stops the remaining sends.
        /// </summary>
        private List<EnumFormaDePagamentoBancoPadraoConsolidado> ObterFormaDePagamentoTed()
        {
            return new List<EnumFormaDePagamentoBancoPadraoConsolidado>()
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TedMesmaTitularidade,
                EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade,
                EnumFormaDePagamentoBancoPadraoConsolidado.TedParaTransferenciaDeContaInvestimento
            };
        }

        /// <summary>
        /// Sending is stricter than querying: even a TransferenciaPix is sent only when its form is
        /// one of the Pix forms.
        /// </summary>
        private void EnviarPagamentoTransferenciaPix(List<DocumentoPagamento> docsPagamento)
        {
            var tiposDocumentoTransferencia = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoTransferencia,
                EnumTipoPagamentoOnline.TransferenciaPix
            };

            var formaPagamentoBancoPix = ObterFormaDePagamentoPix();
            var transferenciasAPagar = docsPagamento.Where(c => tiposDocumentoTransferencia.Contains(c.TipoPagamento) 
                                                       && formaPagamentoBancoPix.Contains(c.FormaDePagamentoBanco));

            if (!transferenciasAPagar.Any()) return;

            // These lookups need ParametrosApi, which ProcessarNoWebService sets through
            // PreencherDadosParaComunicacao before calling this method.
            var parceiroId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroParceiroId)?.Valor ?? string.Empty;
            var empresaId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroEmpresaId)?.Valor ?? string.Empty;

            foreach (var documentoTransPix in transferenciasAPagar)
            {

                // For every document this filter admits, ObterUrlComplementoPor returns
                // "GeneratePixOut", so the hard-coded Method matches the URL suffix.
                // OnlineTransfer is always true.
                var objetoCorpo = new JsonObject
                {
                    ["Method"] = "GeneratePixOut",
                    ["PartnerId"] = parceiroId,
                    ["BusinessUnitId"] = empresaId,
                    ["TaxNumber"] = ObterInscricao(documentoTransPix.Sacado),
                    ["Value"] = documentoTransPix.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                    ["Identifier"] = ObterCorrelationId(),
                    ["PaymentDate"] = documentoTransPix.DataPagamento.ConverteDataParaString("yyyy/MM/dd"),
                    ["OnlineTransfer"] = true
                };

                // The payer's account goes under the plain Bank* keys, the beneficiary under To*
                // keys, and the Pix key under PixKey. None of these keys repeat.
                PreencherContaCorrentePix(objetoCorpo, documentoTransPix);
                PreencherDadosFornecedor(objetoCorpo, documentoTransPix);
                PreencherContaOuChaveFornecedor(objetoCorpo, documentoTransPix);

                EnviarPagamento<RetornoSucessoFitBankV10>(objetoCorpo, documentoTransPix, ObterUrlComplementoPor(documentoTransPix));
            }

        }

        /// <summary>
        /// The beneficiary (Cendente) must be set, because both its registration and its name are
        /// read directly.
        /// </summary>
        private void PreencherDadosFornecedor(JsonObject objCorpo, DocumentoPagamento documentoTransPix)
        {
            objCorpo.Add("ToTaxNumber", ObterInscricao(documentoTransPix.Cendente));
            objCorpo.Add("ToName", documentoTransPix.Cendente.Nome);
        }

        private void PreencherContaOuChaveFornecedor(JsonObject objCorpo, DocumentoPagamento documentoTransPix)
        {
            // The Pix key and its type are added only when a key is present. The beneficiary's
            // bank account fields are always sent too.
            if (!string.IsNullOrEmpty(documentoTransPix.ContaCedente.ChavePix))
            {
                objCorpo.Add("PixKey", documentoTransPix.ContaCedente.ChavePix);
                objCorpo.Add("PixKeyType", ObterTipoChavePix(documentoTransPix.ContaCedente));
            }

            objCorpo.Add("AccountType", ObterTipoDeConta(documentoTransPix.ContaCedente));
            objCorpo.Add("ToBank", ObterCodigoBanco(documentoTransPix.ContaCedente));
            objCorpo.Add("ToBankBranch", ObterAgencia(documentoTransPix.ContaCedente));
            objCorpo.Add("ToBankAccount", ObterConta(documentoTransPix.ContaCedente));
            // An "X" check digit is sent as "0". For example, "12345-X" gives digit "0".
            objCorpo.Add("ToBankAccountDigit", ObterContaDigito(documentoTransPix.ContaCedente)?.Replace("X", "0"));

        }

        private int ObterTipoChavePix(IIdentificacaoDaContaCorrente contaCorrente)
        {
            // Each supported key type is checked in turn and converted to the provider's integer
            // code with To<int>.
            if (contaCorrente.TipoChavePix == TipoChavePixEnum.ChaveCpfCnpj)
                return EnumTipoChavePixFitBankApi.CpfCnpj.To<int>();
            if (contaCorrente.TipoChavePix == TipoChavePixEnum.ChaveEmail)
                return EnumTipoChavePixFitBankApi.Email.To<int>();
            if (contaCorrente.TipoChavePix == TipoChavePixEnum.ChaveTelefone)
                return EnumTipoChavePixFitBankApi.NumeroTelefone.To<int>();
            if (contaCorrente.TipoChavePix == TipoChavePixEnum.ChaveAleatoria)
                return EnumTipoChavePixFitBankApi.CheveAleatoria.To<int>();

            // Any key type not listed above falls back to SeguroSocial.
            return EnumTipoChavePixFitBankApi.SeguroSocial.To<int>();
        }

        /// <summary>
        /// Pix sends always include the payer's bank fields. TED and boleto sends add theirs only
        /// when the "Enviar dados bancarios" parameter is on. No AccountType is sent for the payer
        /// here.
        /// </summary>
        private void PreencherContaCorrentePix(JsonObject objCorpo, DocumentoPagamento documentoTransPix)
        {
            objCorpo.Add("Bank", ObterCodigoBanco(documentoTransPix.ContaSacado));
            objCorpo.Add("BankBranch", ObterAgencia(documentoTransPix.ContaSacado));
            objCorpo.Add("BankAccount", ObterConta(documentoTransPix.ContaSacado));
            objCorpo.Add("BankAccountDigit", ObterContaDigito(documentoTransPix.ContaSacado));
        }

        /// <summary>
        /// Every PagamentoBoleto document is queried, whatever its FormaDePagamentoBanco. The
        /// protocol from the send goes to GetBoletoOutById.
        /// </summary>
        private void ConsultaPagamentoBoletoBancario(List<DocumentoPagamento> docsConsulta)
        {
            var tipoPagamentoBoletos = new List<EnumTipoPagamentoOnline>() {EnumTipoPagamentoOnline.PagamentoBoleto};

            var boletosAConsultar = docsConsulta.Where(c => tipoPagamentoBoletos.Contains(c.TipoPagamento)).ToList();

            if (!boletosAConsultar.Any()) return;

            foreach (var documentoPagamento in boletosAConsultar)
            {

                PreencherDadosParaComunicacao();
                var url = "GetBoletoOutById";

                var objetoCorpo = ObterObjConsulta("GetBoletoOutById", documentoPagamento.ProtocoloPagamentoOnline);

                var respotaTransacaoBanco = ConsultaPagamento<RetornoSucessoConsultaBoletoFitBankV10>(objetoCorpo, url, documentoPagamento);

                PrenecherDadosRespostaConsulta<RetornoSucessoConsultaBoletoFitBankV10>(respotaTransacaoBanco, documentoPagamento);
            }
        }

        /// <summary>
        /// Boletos are not filtered by form. The body carries the payer's name and tax number, the
        /// boleto values, and, when the parameter allows, supplier bank fields.
        /// </summary>
        private void EnviarPagamentoBoletos(List<DocumentoPagamento> docsPagamento)
        {
            var tipoPagamentoBoletos = new List<EnumTipoPagamentoOnline>() { EnumTipoPagamentoOnline.PagamentoBoleto };

            var boletosAPagar = docsPagamento.Where(c => tipoPagamentoBoletos.Contains(c.TipoPagamento)).ToList();

            if (!boletosAPagar.Any()) return;

            var parceiroId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroParceiroId)?.Valor ?? string.Empty;
            var empresaId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroEmpresaId)?.Valor ?? string.Empty;

            foreach (var documentoBoleto in boletosAPagar)
            {

                // Method "GenerateBoletoOut" matches what ObterUrlComplementoPor returns for a
                // PagamentoBoleto, so body and URL agree.
                var objetoCorpo = new JsonObject
                {
                    ["Method"] = "GenerateBoletoOut",
                    ["PartnerId"] = parceiroId,
                    ["BusinessUnitId"] = empresaId,
                    ["Name"] = documentoBoleto.Sacado.Nome,
                    ["TaxNumber"] = ObterInscricao(documentoBoleto.Sacado),
                    ["Identifier"] = this.ObterCorrelationId()
                };

                PreencherDadosBoleto(objetoCorpo, documentoBoleto);
                PreencherContaFornecedor(objetoCorpo, documentoBoleto);

                EnviarPagamento<RetornoSucessoFitBankV10>(objetoCorpo, documentoBoleto, ObterUrlComplementoPor(documentoBoleto));
            }

        }

        /// <summary>
        /// The Pix query and the Pix send both fill the same four payer keys from ContaSacado.
        /// </summary>
        private void PreencherContaSacado(JsonObject objCorpo, DocumentoPagamento documentoboleto)
        {
            var contaSacado = documentoboleto.ContaSacado;
            objCorpo.Add("Bank", ObterCodigoBanco(contaSacado));
            objCorpo.Add("BankBranch", ObterAgencia(contaSacado));
            objCorpo.Add("BankAccount", ObterConta(contaSacado));
            objCorpo.Add("BankAccountDigit", ObterContaDigito(contaSacado));
        }

        private void PreencherDadosBoleto(JsonObject objCorpo, DocumentoPagamento documentoBoleto)
        {

            // If fine plus interest is above zero, the rate is sent in the request. With a sum of
            // zero or less, the provider's configured rate is used instead.
            var tipoTaxa = documentoBoleto.ValorDeMulta + documentoBoleto.ValorDeJuros > 0
                ? EnumTipoDeTaxaFitBankApi.TaxaEnviadaNaRequisicao.To<int>()
                : EnumTipoDeTaxaFitBankApi.TaxaConfigurada.To<int>();

            // The barcode is sent exactly as stored in CodigoDeBarras, and nothing here cleans or
            // checks it.
            objCorpo.Add("Barcode", documentoBoleto.CodigoDeBarras);
            objCorpo.Add("PrincipalValue", documentoBoleto.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            objCorpo.Add("DiscountValue", documentoBoleto.ValorDesconto.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            objCorpo.Add("PaymentDate", documentoBoleto.DataPagamento.ConverteDataParaString("yyyy/MM/dd"));
            objCorpo.Add("DueDate", documentoBoleto.DataVencimento.ConverteDataParaString("yyyy/MM/dd"));
            // Fine and interest are added into a single rate value. For example, 1.50 + 0.25 is
            // sent as "1.75".
            objCorpo.Add("RateValue", (documentoBoleto.ValorDeMulta + documentoBoleto.ValorDeJuros).FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            objCorpo.Add("RateValueType", tipoTaxa);

        }

        private string ObterCorrelationId()
        {
            // This gives a new 32-character upper-case hex id on every call. The same document
            // sent twice therefore carries different identifiers.
            var novoGuid = Guid.NewGuid();
            var ids = novoGuid.ToString().RemovaSimbolos();
            return ids.ToUpper();
        }

        /// <summary>
        /// PagamentoTed documents are always queried here. Generic transfers are queried here only
        /// when their form is not a Pix form, which mirrors the TED send filter.
        /// </summary>
        private void ConsultaTransferenciasTed(List<DocumentoPagamento> docsConsulta)
        {

            var tiposDocumentoTransferencia = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoTed,
                EnumTipoPagamentoOnline.PagamentoTransferencia
            };

            var transferenciasAConsultar = docsConsulta.Where(c => tiposDocumentoTransferencia.Contains(c.TipoPagamento)
                && (c.TipoPagamento == EnumTipoPagamentoOnline.PagamentoTed || !ObterFormaDePagamentoPix().Contains(c.FormaDePagamentoBanco))).ToList();

            if (!transferenciasAConsultar.Any()) return;

            foreach (var documentoPagamento in transferenciasAConsultar)
            {
                PreencherDadosParaComunicacao();
                var url = "GetMoneyTransferOutById";

                var objetoCorpo = this.ObterObjConsulta("GetMoneyTransferOutById", documentoPagamento.ProtocoloPagamentoOnline);

                var respotaTransacaoBanco = ConsultaPagamento<RetornoSucessoConsultaTransferenciaFitBankV10>(objetoCorpo, url, documentoPagamento);

                PrenecherDadosRespostaConsulta<RetornoSucessoConsultaTransferenciaFitBankV10>(respotaTransacaoBanco, documentoPagamento);
            }
        }

        /// <summary>
        /// This builds the base body shared by every query. The partner and business unit ids are
        /// read from ParametrosApi, so PreencherDadosParaComunicacao must have run first, as each
        /// caller does just before. A null protocol is sent as a null DocumentNumber.
        /// </summary>
        private JsonObject ObterObjConsulta(string metodo, string protocoloPagamentoOnline)
        {
            var parceiroId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroParceiroId)?.Valor ?? string.Empty;
            var empresaId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroEmpresaId)?.Valor ?? string.Empty;

            var objCorpo = new JsonObject
            {
                ["Method"] = metodo,
                ["PartnerId"] = parceiroId,
                ["BusinessUnitId"] = empresaId,
                ["DocumentNumber"] = protocoloPagamentoOnline
            };

            return objCorpo;
        }

        /// <summary>
        /// This picks the branch by the runtime type of the parsed answer. A null answer, or a type
        /// not listed, matches no case and leaves the document unchanged. On success each branch
        /// sets status, authentication, date and receipt link. On failure it appends messages.
        /// </summary>
        private void PrenecherDadosRespostaConsulta<T>(object respotaTransacaoBanco, DocumentoPagamento documentoPagamento, string urlComplemento = null)
        {
            switch (respotaTransacaoBanco)
            {
                //Transferencias
                case RetornoSucessoConsultaTransferenciaFitBankV10 retornoSucesso:
                    {

                        if (retornoSucesso.Success)
                        {
                            var transferenciaFitBank = retornoSucesso.Transf;

                            // A successful answer with no transfer object leaves the document
                            // unchanged instead of clearing its status.
                            if (transferenciaFitBank == null) return;

                            // A null PaymentDate keeps the document's current date, but a null
                            // ProtocolId or ReceiptUrl overwrites the stored value with null.
                            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamentoTransferencia(transferenciaFitBank?.Status ?? 0);
                            documentoPagamento.AutenticacaoPagamento = transferenciaFitBank?.ProtocolId;
                            documentoPagamento.DataPagamento = transferenciaFitBank?.PaymentDate ?? documentoPagamento.DataPagamento;
                            documentoPagamento.LinkComprovante = transferenciaFitBank?.ReceiptUrl;
                        }
                        else
                        {
                            // An unsuccessful answer is recorded with unbracketed "Key - Value"
                            // texts. The HTTP error branch below uses "[Key] - Value".
                            if (retornoSucesso.Validation.Any())
                            {
                                // Any unsuccessful query answer resets the status to Nenhuma and
                                // appends the messages, so errors pile up across repeated queries
                                // of the same document.
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                //mensagem de erro completa
                                retornoSucesso.Validation
                                    .ForEach(m => documentoPagamento.ErrosPagamento.Add($"{m.Key} - {m.Value}"));
                            }
                            else
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                documentoPagamento.ErrosPagamento.Add(retornoSucesso.Message);
                            }
                        }
                        break;
                    }
                //Boletos Bancarios
                case RetornoSucessoConsultaBoletoFitBankV10 retornoSucesso:
                    {
                        if (retornoSucesso.Success)
                        {
                            var boleto = retornoSucesso.Boleto;

                            if (boleto == null) return;

                            // For boletos the authentication comes from PaymentAuthentication, not
                            // from a protocol id as it does for transfers.
                            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamentoBoleto(boleto?.Status ?? 0);
                            documentoPagamento.AutenticacaoPagamento = boleto?.PaymentAuthentication;
                            documentoPagamento.DataPagamento = boleto?.PaymentDate ?? documentoPagamento.DataPagamento;
                            documentoPagamento.LinkComprovante = boleto?.ReceiptUrl;
                        }
                        else
                        {
                            if (retornoSucesso.Validation.Any())
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                //mensagem de erro completa
                                retornoSucesso.Validation
                                    .ForEach(m => documentoPagamento.ErrosPagamento.Add($"{m.Key} - {m.Value}"));
                            }
                            else
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                documentoPagamento.ErrosPagamento.Add(retornoSucesso.Message);
                            }
                        }
                        break;
                    }
                case RetornoSucessoConsultaTransferenciaPixFitBankV10 retornoSucesso:
                    {
                        if (retornoSucesso.Success)
                        {
                            // The Pix query can answer in two lists. Entries are matched to this
                            // document by protocol, and PixOutList is preferred over Infos for
                            // status, end-to-end id and date.
                            var transferenciaPix = retornoSucesso.PixOutList?.FirstOrDefault(c =>
                                c.DocumentNumber == documentoPagamento?.ProtocoloPagamentoOnline);

                            var transferenciaInfo = retornoSucesso.Infos?.FirstOrDefault(c =>
                                c.DocumentNumber == documentoPagamento?.ProtocoloPagamentoOnline);

                            // If neither list holds this protocol, the document is left untouched:
                            // no status change and no error recorded.
                            if (transferenciaPix == null && transferenciaInfo == null) return;

                            // The date text is cut at the first space and stripped of symbols
                            // before it is parsed. For example, "2024/01/31 10:00" becomes
                            // "20240131". The receipt link comes only from Infos.
                            var dataPagamento = transferenciaPix?.PaymentDate?.Split(' ')[0]?.RemovaSimbolos() ??
                                                transferenciaInfo.PaymentDate?.Split(' ')[0]?.RemovaSimbolos();

                            // Pix statuses arrive as text and are mapped through a lookup table,
                            // unlike the integer statuses of the other payment types.
                            documentoPagamento.SituacaoPagamento =
                                ObterSituacaoPagamentoTransferenciaPix(transferenciaPix?.Status ?? transferenciaInfo.Status);
                            documentoPagamento.AutenticacaoPagamento = transferenciaPix?.EndToEndId ?? transferenciaInfo.EndToEndId;
                            // Unlike the other branches, DataPagamento is always overwritten here,
                            // even when the provider sends no date.
                            documentoPagamento.DataPagamento = dataPagamento.ConverteStringParaData();
                            documentoPagamento.LinkComprovante = transferenciaInfo?.ReceiptUrl;
                        }
                        else
                        {
                            if (retornoSucesso.Validation.Any())
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                //mensagem de erro completa
                                retornoSucesso.Validation
                                    .ForEach(m => documentoPagamento.ErrosPagamento.Add($"{m.Key} - {m.Value}"));
                            }
                            else
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                documentoPagamento.ErrosPagamento.Add(retornoSucesso.Message);
                            }
                        }
                        break;
                    }
                case RetornoSucessoConsultaDarfFitBankV10 retornoSucesso:
                    {
                        if (retornoSucesso.Success)
                        {
                            var darfNormal = retornoSucesso.DarfNormal;

                            if (darfNormal == null) return;

                            // DARF and GPS statuses are read with the boleto status table, so they
                            // share its Agendado, Liquidado, Rejeitado and Cancelado mapping.
                            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamentoBoleto(darfNormal?.Status ?? 0);
                            // The protocol id is preferred, and the payment authentication is used
                            // only when the protocol id is null.
                            documentoPagamento.AutenticacaoPagamento = darfNormal?.ProtocolId ?? darfNormal?.PaymentAuthentication;
                            documentoPagamento.DataPagamento = darfNormal?.PaymentDate ?? documentoPagamento.DataPagamento;
                            documentoPagamento.LinkComprovante = darfNormal?.ReceiptUrl;
                        }
                        else
                        {
                            if (retornoSucesso.Validation.Any())
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                //mensagem de erro completa
                                retornoSucesso.Validation
                                    .ForEach(m => documentoPagamento.ErrosPagamento.Add($"{m.Key} - {m.Value}"));
                            }
                            else
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                documentoPagamento.ErrosPagamento.Add(retornoSucesso.Message);
                            }
                        }
                        break;
                    }
                // GPS follows the DARF rules: the boleto status table, ProtocolId before
                // PaymentAuthentication, and the current date kept when none is returned.
                case RetornoSucessoConsultaGpsFitBankV10 retornoSucesso:
                    {
                        if (retornoSucesso.Success)
                        {
                            var gps = retornoSucesso.Gps;

                            if (gps == null) return;

                            documentoPagamento.SituacaoPagamento = ObterSituacaoPagamentoBoleto(gps?.Status ?? 0);
                            documentoPagamento.AutenticacaoPagamento = gps?.ProtocolId ?? gps?.PaymentAuthentication;
                            documentoPagamento.DataPagamento = gps?.PaymentDate ?? documentoPagamento.DataPagamento;
                            documentoPagamento.LinkComprovante = gps?.ReceiptUrl;
                        }
                        else
                        {
                            if (retornoSucesso.Validation.Any())
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                //mensagem de erro completa
                                retornoSucesso.Validation
                                    .ForEach(m => documentoPagamento.ErrosPagamento.Add($"{m.Key} - {m.Value}"));
                            }
                            else
                            {
                                documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Nenhuma;
                                documentoPagamento.ErrosPagamento.Add(retornoSucesso.Message);
                            }
                        }
                        break;
                    }
                //ERRO
                case RetornoErroFitBankV10 retornoErro:
                    {
                        // An HTTP error during a query only appends messages. SituacaoPagamento
                        // keeps whatever value it had before.
                        if (retornoErro.Validation != null && retornoErro.Validation.Any())
                        {
                            retornoErro.Validation.ForEach(erro =>
                            {
                                // The brackets around the key set HTTP-error messages apart from
                                // the unbracketed ones written for an unsuccessful answer above.
                                var erroTexto = $"[{erro.Key}] - {erro.Value}";

                                documentoPagamento.ErrosPagamento.Add(erroTexto);
                            });
                        }
                        else
                        {
                            var erroTexto = $"{retornoErro.Codigo} - {retornoErro.Message}";

                            documentoPagamento.ErrosPagamento.Add(erroTexto);
                        }

                        break;
                    }
            }
        }

        private SituacaoDaOcorrenciaEnum ObterSituacaoPagamentoTransferenciaPix(string status)
        {
            var tabelaTransferenciaPix = new TabelaStatusTransferenciaPixFitBankApi().ObterStatusPor(status ?? string.Empty);
            // A status missing from the table, or mapped to 0, ends up as Nenhuma. A null status
            // is looked up as an empty string.
            return (tabelaTransferenciaPix?.Value ?? 0) != 0 ? (SituacaoDaOcorrenciaEnum)tabelaTransferenciaPix?.Value : SituacaoDaOcorrenciaEnum.Nenhuma;
        }

        /// <summary>
        /// Criado and Registrado both map to Agendado, and three failure codes map to Rejeitado.
        /// </summary>
        private SituacaoDaOcorrenciaEnum ObterSituacaoPagamentoBoleto(int status)
        {
            // Any integer outside the listed cases, including 0 (used when the provider's status
            // is null), maps to Nenhuma.
            switch ((EnumStatusBoletoFitBankApi)status)
            {
                case EnumStatusBoletoFitBankApi.Criado:
                case EnumStatusBoletoFitBankApi.Registrado:
                    return SituacaoDaOcorrenciaEnum.Agendado;
                case EnumStatusBoletoFitBankApi.Pago:
                    return SituacaoDaOcorrenciaEnum.Liquidado;

                case EnumStatusBoletoFitBankApi.Rejeitado:
                case EnumStatusBoletoFitBankApi.ErroInterno:
                case EnumStatusBoletoFitBankApi.ErroSaldo:
                    return SituacaoDaOcorrenciaEnum.Rejeitado;
                case EnumStatusBoletoFitBankApi.Cancelado:
                    return SituacaoDaOcorrenciaEnum.Cancelado;
                default:
                    return SituacaoDaOcorrenciaEnum.Nenhuma;
            }
        }

        /// <summary>
        /// Only ErroSaldo maps to Rejeitado here. Criado, Enviado and PodeSerEnvido all map to
        /// Agendado, and any other integer maps to Nenhuma.
        /// </summary>
        private SituacaoDaOcorrenciaEnum ObterSituacaoPagamentoTransferencia(int status)
        {
            switch ((EnumStatusTransferenciaFitBankApi)status)
            {
                case EnumStatusTransferenciaFitBankApi.Criado:
                case EnumStatusTransferenciaFitBankApi.Enviado:
                case EnumStatusTransferenciaFitBankApi.PodeSerEnvido:
                    return SituacaoDaOcorrenciaEnum.Agendado;
                case EnumStatusTransferenciaFitBankApi.Pago:
                    return SituacaoDaOcorrenciaEnum.Liquidado;
                case EnumStatusTransferenciaFitBankApi.ErroSaldo:
                    return SituacaoDaOcorrenciaEnum.Rejeitado;
                case EnumStatusTransferenciaFitBankApi.Cancelado:
                    return SituacaoDaOcorrenciaEnum.Cancelado;
                default:
                    return SituacaoDaOcorrenciaEnum.Nenhuma;
            }
        }

        /// <summary>
        /// Only the JSON fields are written to the document here. The caller applies the result,
        /// and T only chooses the type a 200 or 201 body is read into.
        /// </summary>
        private object ConsultaPagamento<T>(object objetoCorpo, string urlComplemento, DocumentoPagamento documentoPagamento)
        {
            var response = ComunicadorWebService.ExecutarRequisicao(Method.POST, objetoCorpo, urlComplemento);

            // Sent and received JSON are saved before the response is parsed, so they are kept
            // even when parsing fails.
            RegistrarJsonEnvioERetorno(objetoCorpo, documentoPagamento, response);

            return ConverteRetornoEmResposta<T>(response);
        }


        private void EnviarPagamentoTransferenciaTed(List<DocumentoPagamento> docsPagamento)
        {

            var tiposDocumentoTransferencia = new List<EnumTipoPagamentoOnline>()
            {
                EnumTipoPagamentoOnline.PagamentoTed,
                EnumTipoPagamentoOnline.PagamentoTransferencia
            };

            // A PagamentoTransferencia with a Pix form is left to EnviarPagamentoTransferenciaPix,
            // which sends it with the Pix body.
            var transferenciasAPagar = docsPagamento.Where(c => tiposDocumentoTransferencia.Contains(c.TipoPagamento)
                && (c.TipoPagamento == EnumTipoPagamentoOnline.PagamentoTed || !ObterFormaDePagamentoPix().Contains(c.FormaDePagamentoBanco)));

            if (!transferenciasAPagar.Any()) return;

            var parceiroId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroParceiroId)?.Valor ?? string.Empty;
            var empresaId = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == ParametroEmpresaId)?.Valor ?? string.Empty;

            foreach (var documentoPagamento in transferenciasAPagar)
            {
                // DueDate and PaymentDate both come from DataPagamento, SubType is fixed at 0, and
                // no fee is charged.
                var objetoCorpo = new JsonObject
                {
                    ["Method"] = "MoneyTransfer",
                    ["PartnerId"] = parceiroId,
                    ["BusinessUnitId"] = empresaId,
                    ["Value"] = documentoPagamento.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2),
                    ["SubType"] = 0,
                    ["Identifier"] = ObterCorrelationId(),
                    ["DueDate"] = documentoPagamento.DataPagamento.ConverteDataParaString("yyyy/MM/dd"),
                    ["PaymentDate"] = documentoPagamento.DataPagamento.ConverteDataParaString("yyyy/MM/dd"),
                    ["RateValueType"] = EnumTipoDeTaxaFitBankApi.NaoCobraTaxa
                };

                //Contas
                objetoCorpo.Add("FromTaxNumber", ObterInscricao(documentoPagamento.Sacado));
                // In the TED body the payer uses From* keys and the beneficiary uses the plain
                // Bank* keys. The Pix body does the reverse and puts the payer under the plain
                // keys.
                PreencherContaCorrente(objetoCorpo, documentoPagamento);
                PreencherDadosRecebedor(objetoCorpo, documentoPagamento);

                EnviarPagamento<RetornoSucessoFitBankV10>(objetoCorpo, documentoPagamento, ObterUrlComplementoPor(documentoPagamento));
            }
        }

        private void PreencherContaCorrente(JsonObject objCorpo, DocumentoPagamento documentoPagamento)
        {
            // The payer's bank fields are sent only when the "Enviar dados bancarios" parameter is
            // switched on. Otherwise the provider works from the tax number and the configured
            // account.
            if (!EnviarDadosBancariosCasoNescessario())
                return;

            objCorpo.Add("FromBank", ObterCodigoBanco(documentoPagamento.ContaSacado));
            objCorpo.Add("FromAccountType", ObterTipoDeConta(documentoPagamento.ContaSacado));
            objCorpo.Add("FromBankBranch", ObterAgencia(documentoPagamento.ContaSacado));
            objCorpo.Add("FromBankAccount", ObterConta(documentoPagamento.ContaSacado));
            objCorpo.Add("FromBankAccountDigit", ObterContaDigito(documentoPagamento.ContaSacado));
        }

        private void PreencherContaFornecedor(JsonObject objCorpo, DocumentoPagamento documentoPagamento)
        {
            if (!EnviarDadosBancariosCasoNescessario())
                return;

            // All supplier fields are filled from the payer's account (ContaSacado), not from the
            // beneficiary's.
            objCorpo.Add("SupplierBank", ObterCodigoBanco(documentoPagamento.ContaSacado));
            objCorpo.Add("SupplierBankAccount", ObterConta(documentoPagamento.ContaSacado));
            objCorpo.Add("SupplierBankAccountDigit", ObterContaDigito(documentoPagamento.ContaSacado));
            objCorpo.Add("SupplierBankBranch", ObterAgencia(documentoPagamento.ContaSacado));
        }

        private bool EnviarDadosBancariosCasoNescessario()
        {

            // The parameter is case-insensitive and trimmed. "s", " Yes " or "1" turn it on. A
            // missing parameter or any other value turns it off.
            var parametroEnviarDadosBancarios = this.ComunicadorWebService.ParametrosApi.FirstOrDefault(c => c.Nome == EnviarDadosBancarios)?.Valor;

            var enviarDadosBancarios = parametroEnviarDadosBancarios?.Trim().ToUpperInvariant();

            // The entries are upper-case because the value is upper-cased before comparison. For
            // example, "Sim" becomes "SIM" and matches, while "no" does not.
            string[] diferencaBooleanos = { "S", "SIM", "TRUE", "1", "YES" };

            return diferencaBooleanos.Contains(enviarDadosBancarios);
        }

        /// <summary>
        /// These are the beneficiary's (Cendente) registration, name and account, read from
        /// ContaCedente. They are always sent, whatever the bank-data parameter says.
        /// </summary>
        private void PreencherDadosRecebedor(JsonObject objCorpo, DocumentoPagamento documentoPagamento)
        {

            objCorpo.Add("ToTaxNumber", ObterInscricao(documentoPagamento.Cendente));
            objCorpo.Add("ToName", documentoPagamento.Cendente.Nome);
            objCorpo.Add("Bank", ObterCodigoBanco(documentoPagamento.ContaCedente));
            objCorpo.Add("AccountType", ObterTipoDeConta(documentoPagamento.ContaCedente));
            objCorpo.Add("BankBranch", ObterAgencia(documentoPagamento.ContaCedente));
            objCorpo.Add("BankAccount", ObterConta(documentoPagamento.ContaCedente));
            objCorpo.Add("BankAccountDigit", ObterContaDigito(documentoPagamento.ContaCedente));
        }

        private string ObterInscricao(IEntidadeBancaria entidadeBancaria)
        {
            // CNPJ or CPF cleaning is chosen by the registration type. Anything other than Cnpj is
            // treated as a CPF.
            return entidadeBancaria.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                ? entidadeBancaria.CnpjCpf.LimparCnpj().RemovaSimbolos()
                : entidadeBancaria.CnpjCpf.LimparCpf().RemovaSimbolos();
        }

        private string ObterContaDigito(IIdentificacaoDaContaCorrente contaBancaria)
        {
            // A digit after "-" in the account number takes precedence over
            // DigitoVerificadorDaConta. For example, "1234-5" gives "5". A null digit becomes "0".
            var digitoConta = contaBancaria.NumeroDaConta.Contains("-")
                ? contaBancaria.NumeroDaConta.Split('-')[1]
                : contaBancaria.DigitoVerificadorDaConta;

            // An account ending in "-" yields an empty digit, which is not null and is kept. With
            // "12-3-4" only "3", the second segment, is used.
            return digitoConta ?? "0";
        }

        /// <summary>
        /// NumeroDaConta must not be null. With no "-" the whole number is returned, so "12345"
        /// stays "12345".
        /// </summary>
        private string ObterConta(IIdentificacaoDaContaCorrente contaBancaria)
        {
            // Only the part before "-" is sent. For example, "1234-5" gives "1234".
            var conta = contaBancaria.NumeroDaConta.Split('-');
            return conta[0];
        }

        private string ObterAgencia(IIdentificacaoDaContaCorrente contaBancaria)
        {
            var agencia = contaBancaria.NumeroDaAgencia.Split('-');
            // The branch is cut at "-" and then left-padded to four digits. For example, "12-3"
            // gives "0012".
            return agencia[0].PadLeft(4, '0');
        }

        private int ObterTipoDeConta(IIdentificacaoDaContaCorrente contaBancaria)
        {
            // The account type is always sent as VerificarConta, whatever account is passed in.
            return EnumTipoDeContaFitBankApi.VerificarConta.To<int>();
        }

        private string ObterCodigoBanco(IIdentificacaoDaContaCorrente contaBancaria)
        {
            // "341-7" gives "341". A null bank code stays null.
            return contaBancaria.CodigoDoBanco?.Split('-')[0];
        }

        /// <summary>
        /// The JSON is stored before the response is parsed, so it is kept even if parsing throws.
        /// The parsed answer then updates status, protocol or errors.
        /// </summary>
        private void EnviarPagamento<T>(object objCorpo, DocumentoPagamento documentoPagamento, string complementoUrl)
        {
            var response = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, complementoUrl);

            RegistrarJsonEnvioERetorno(objCorpo, documentoPagamento, response);

            var resposta = ConverteRetornoEmResposta<T>(response);

            PreencherDadosDaResposta<T>(documentoPagamento, resposta, objCorpo);
        }

        /* Registra o corpo da chamada e o json de retorno no processamento */
        private void RegistrarJsonEnvioERetorno(object objCorpo, DocumentoPagamento documentoPagamento, object retorno)
        {
            // The cast assumes a RestSharp response. The sent body is saved as JSON text, and a
            // null response is saved as an empty string.
            var response = (IRestResponse)retorno;
            var jsonRetorno = response?.Content ?? string.Empty;

            documentoPagamento.JsonRetornoApi = jsonRetorno;
            // Each call overwrites both JSON fields, so a document that is sent and then queried
            // keeps only the last exchange.
            documentoPagamento.JsonEnviadoNaApi = objCorpo.ToString();
        }

        /// <summary>
        /// This dispatches on the parsed answer's runtime type, and a null or unlisted answer
        /// changes nothing. Only the success type can set Agendado and a new protocol.
        /// </summary>
        private void PreencherDadosDaResposta<T>(DocumentoPagamento documentoPagamento, object resposta, object objCorpo = null)
        {
            switch (resposta)
            {
                case RetornoSucessoFitBankV10 retornoSucesso:
                    {
                        // AlreadyExists is treated as a rejection even when Success is true. In
                        // that case no new protocol is stored, and the document keeps the
                        // ProtocoloPagamentoOnline it already had.
                        if (retornoSucesso.Success && !retornoSucesso.AlreadyExists)
                        {
                            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
                            // DocumentNumber becomes the protocol that every later status query
                            // sends back as "DocumentNumber". A document that never reaches this
                            // line cannot be queried.
                            documentoPagamento.ProtocoloPagamentoOnline = retornoSucesso.DocumentNumber;
                        }
                        else
                        {
                            // When Success is false, or when AlreadyExists is true, the document
                            // is marked Rejeitado, and its provider messages or Message are
                            // appended.
                            documentoPagamento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;

                            if (retornoSucesso.Validation != null && retornoSucesso.Validation.Any())
                            {
                                //mensagem de erro completa
                                retornoSucesso.Validation.ForEach(erro =>
                                {
                                    var erroTexto = $"[{erro.Key}] - {erro.Value}";

                                    documentoPagamento.ErrosPagamento.Add(erroTexto);
                                });
                            }
                            else
                            {
                                documentoPagamento.ErrosPagamento.Add(retornoSucesso.Message);
                            }

                        }
                        break;
                    }
                // An HTTP error during a send only appends messages. The status and protocol keep
                // their previous values, so a document with no earlier status is neither Agendado
                // nor Rejeitado.
                case RetornoErroFitBankV10 retornoErro:
                    {
                        if (retornoErro.Validation != null && retornoErro.Validation.Any())
                        {
                            retornoErro.Validation.ForEach(erro =>
                            {
                                var erroTexto = $"[{erro.Key}] - {erro.Value}";

                                documentoPagamento.ErrosPagamento.Add(erroTexto);
                            });
                        }
                        else
                        {
                            var erroTexto = $"{retornoErro.Codigo} - {retornoErro.Message}";

                            documentoPagamento.ErrosPagamento.Add(erroTexto);
                        }

                        break;
                    }
            }

        }

        /* Método que passa o Json de retorno para um objeto de resposta */
        private object ConverteRetornoEmResposta<T>(object retorno)
        {
            // The same cast feeds both the status switch and the raw text copied into
            // JsonRetornoApi.
            var resposta = (IRestResponse)retorno;

            var jsonRetorno = ((IRestResponse)retorno)?.Content ?? string.Empty;

            // Only 200 and 201 are deserialized into the caller's type T. Every other status
            // becomes a RetornoErroFitBankV10 whose Codigo is the numeric status, so callers must
            // handle both result types.
            switch ((int)resposta.StatusCode)
            {
                case (int)System.Net.HttpStatusCode.OK:
                case (int)System.Net.HttpStatusCode.Created:
                    {
                        // RestSharp's JsonDeserializer reads the response Content into T.
                        var obj = new JsonDeserializer().Deserialize<T>(resposta);

                        // The raw response text is copied by reflection into a JsonRetornoApi
                        // property, if T has one. Types without that property are returned
                        // unchanged.
                        var propInfo = obj.GetType().GetProperty("JsonRetornoApi");

                        propInfo?.SetValue(obj, jsonRetorno);

                        return obj;
                    }
                case (int)System.Net.HttpStatusCode.BadRequest:
                case (int)System.Net.HttpStatusCode.Forbidden:
                    {
                        var obj = new RetornoErroFitBankV10();

                        // The body is deserialized only when it looks like JSON (it contains "{").
                        // Otherwise the transport's ErrorMessage is kept, for example when a
                        // request times out and returns an empty body.
                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            obj = new JsonDeserializer().Deserialize<RetornoErroFitBankV10>(resposta);
                        }
                        else
                        {
                            obj.Message = resposta.ErrorMessage;
                        }

                        // Codigo is set after deserialization, so the HTTP status always
                        // overwrites any code that came in the body.
                        obj.Codigo = ((int)resposta.StatusCode).ToString();



                        return obj;
                    }
                // A 401 is handled exactly like 400 and 403: the body is parsed only if it
                // contains "{", and Codigo is set to "401".
                case (int)System.Net.HttpStatusCode.Unauthorized:
                    {
                        var obj = new RetornoErroFitBankV10();

                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            obj = new JsonDeserializer().Deserialize<RetornoErroFitBankV10>(resposta);
                        }
                        else
                        {
                            obj.Message = resposta.ErrorMessage;
                        }

                        obj.Codigo = ((int)resposta.StatusCode).ToString();



                        return obj;
                    }
                // This branch covers every other status, including 0, which RestSharp reports when
                // no HTTP response arrived. In that case Codigo becomes "0" and Message takes the
                // transport's ErrorMessage.
                default:
                    {
                        var obj = new RetornoErroFitBankV10();

                        if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                        {
                            obj = new JsonDeserializer().Deserialize<RetornoErroFitBankV10>(resposta);
                        }
                        else
                        {
                            obj.Message = resposta.ErrorMessage;
                        }

                        obj.Codigo = ((int)resposta.StatusCode).ToString();


                        return obj;
                    }
            }
        }

        private string ObterUrlComplementoPor(DocumentoPagamento documentoPagamento)
        {
            var pagamentosTed = ObterFormaDePagamentoTed();
            var pagamentosPix = ObterFormaDePagamentoPix();
            
            // The endpoint name doubles as the request "Method" field. A generic transfer becomes
            // Pix or TED based on FormaDePagamentoBanco, and it throws when the form matches
            // neither.
            switch (documentoPagamento.TipoPagamento)
            {
                case EnumTipoPagamentoOnline.PagamentoTransferencia:
                    if (pagamentosPix.Contains(documentoPagamento.FormaDePagamentoBanco))
                        return "GeneratePixOut";
                    // A generic transfer with form TedOutraTitularidade returns "MoneyTransfer".
                    // One whose form is neither Pix nor TED breaks out of the switch and reaches
                    // the exception below.
                    if (!pagamentosTed.Contains(documentoPagamento.FormaDePagamentoBanco)) break;
                    return "MoneyTransfer";

                case EnumTipoPagamentoOnline.TransferenciaPix:
                    return "GeneratePixOut";
                
                case EnumTipoPagamentoOnline.PagamentoTed:
                    return "MoneyTransfer";
                
                case EnumTipoPagamentoOnline.PagamentoBoleto:
                    return "GenerateBoletoOut";
                
                case EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras:
                    // This is "GeneratePayment" plus "DARF" or "GPS". Any other tax form gets an
                    // empty suffix, so the endpoint is plain "GeneratePayment".
                    return "GeneratePayment" + ObterUrlComplementoTributoPor(documentoPagamento);
            }

            // This throw also covers any TipoPagamento that has no case above.
            throw new Exception($"Tipo {documentoPagamento.TipoPagamento.GetDescription()} de pagamento não permitido para esse layout");
        }

        /// <summary>
        /// This maps a tax form to its endpoint suffix. Only TributoDarfNormal and TributoGps have
        /// one.
        /// </summary>
        private string ObterUrlComplementoTributoPor(DocumentoPagamento documentoTributo)
        {
            switch (documentoTributo.FormaDePagamentoBanco)
            {
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal:
                    return "DARF";
                
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps:
                    return "GPS";
            }

            return string.Empty;
        }
        
        private void PreencherDadosParaComunicacao()
        {
            // These six fields are copied from PagamentoOnline. Sends and queries both use
            // WsUriRegistro as the base URI.
            ComunicadorWebService.Token = PagamentoOnline.Token;
            ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
            // A null parameter list is replaced with an empty one, so the parameter lookups never
            // run on null.
            ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi ?? new List<IParametroApi>();
        }

        /// <summary>
        /// This layout offers no communication test, so the call always throws.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            throw new Exception("Não implementada para esse Layout");
        }

        /// <summary>
        /// The argument is ignored, and the current PagamentoOnline is returned as is.
        /// </summary>
        protected override IPagamentoOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return PagamentoOnline;
        }

        /// <summary>
        /// Credentialing is not offered for this API, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
