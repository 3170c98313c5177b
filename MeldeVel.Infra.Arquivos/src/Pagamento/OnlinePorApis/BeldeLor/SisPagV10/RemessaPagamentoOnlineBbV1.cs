/*
 * Sends payment lots, queries their status and requests cancellations through a bank's REST
 * payment API, and can also build the request bodies for preview without sending them.
 * ProcessarNoWebService obtains or reuses a token, selects documents by payment type and bank
 * form, and splits them into chunks within per-type limits. Each chunk becomes a JsonObject that
 * is posted. ConverteRetornoEmResposta turns every HTTP answer into a typed success object or a
 * RetornoErroSisPagBbV10, whose data is then written onto the DocumentoPagamento objects
 * themselves as state, protocol, errors and raw JSON. Token retrieval repoints the shared
 * ComunicadorWebService at the token address, so PreencherDadosParaComunicacao must restore the
 * registration data before each API call, and _repetindoAposRenovarToken limits each 401 to one
 * renewal and retry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.Enumeadores;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10;

/// <summary>
/// PagamentoOnline, ComunicadorWebService, ProcessoWebService and PagamentoOnlineApi are inherited
/// members. This class reads documents, credentials and token state from PagamentoOnline and copies
/// connection fields onto ComunicadorWebService before requests. Documents are changed in place, so
/// the list the processes return is PagamentoOnline.DocumentosPagamento itself.
/// </summary>
public class RemessaPagamentoOnlineBbV1 : BasePagamentoOnline, IVisualizacaoDeJsonPagamento
{
    /// <summary>
    /// Property name read and written by reflection on response objects to keep the raw JSON.
    /// </summary>
    private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
    /// <summary>
    /// Per-request item limits. Larger lots are split into several requests by
    /// DividirEmRequisicoes.
    /// </summary>
    private const int LimiteDeTransferenciasPorRequisicao = 320;
    private const int LimiteDeGuiasComCodigoDeBarrasPorRequisicao = 200;
    /// <summary>
    /// Boletos are split at 150 per request. DARF and GPS, the two tax kinds without barcode, share
    /// the 100 limit below. For example, 230 boletos become requests of 150 and 80.
    /// </summary>
    private const int LimiteDeBoletosPorRequisicao = 150;
    private const int LimiteDeTributosSemCodigoDeBarrasPorRequisicao = 100;
    /// <summary>
    /// Maps the bank's estadoPagamento text to an occurrence, a code and description pair, and to a
    /// numeric SituacaoDaOcorrenciaEnum value. Only the query fillers use it.
    /// </summary>
    private readonly TabelaOcorrenciasPagamentoOnlineBbV10 _tabelaOcorrenciaPagamento;
    /// <summary>
    /// True only while a request is being repeated after a 401 led to a new token. While it is set,
    /// a further 401 goes to the ordinary error branches instead of renewing again, so a token that
    /// keeps failing cannot recurse without end. Every retry site resets it in a finally block.
    /// </summary>
    private bool _repetindoAposRenovarToken;

    /// <summary>
    /// Each instance gets its own communicator, API description and occurrence table. The
    /// communicator's connection fields stay empty until PreencherDadosParaComunicacao or the token
    /// step fills them from PagamentoOnline.
    /// </summary>
    public RemessaPagamentoOnlineBbV1()
    {
        ComunicadorWebService = new PagamentoOnlineBbComunicadorV1();
        PagamentoOnlineApi = new PagamentoOnlineBbApiV1();
        _tabelaOcorrenciaPagamento = new TabelaOcorrenciasPagamentoOnlineBbV10();
    }

    /// <inheritdoc />
    public object ObterCorpoParaVisualizacao(List<DocumentoPagamento> documentos)
    {
        // Visualization builds the same bodies as the send, in the same order, without calling the
        // bank.
        switch (ProcessoWebService)
        {
            // Both registration processes preview the same lots. Validation runs first, so an
            // unsupported payment type throws before any body is built, exactly as in the send.
            case EnumTipoProcessoWebService.RegistroPagamento:
            case EnumTipoProcessoWebService.RegistroPixPagamento:
                ValidaFormaDePagamento(documentos);
                // ObterCorposDoEnvioParaVisualizacao yields the bodies in send order, and they are
                // handed together to VisualizacaoDeJson.CorpoUnicoOuLista.
                return VisualizacaoDeJson.CorpoUnicoOuLista(ObterCorposDoEnvioParaVisualizacao(documentos));
            case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                // The cancellation preview does not call ValidaFormaDePagamento.
                // ObterDocumentosParaCancelamento drops documents of other types instead.
                return ObterCorpoDoCancelamentoParaVisualizacao(documentos);
            default:
                // Query processes and every other process have no body to preview, so the error
                // built by VisualizacaoDeJson is thrown.
                throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, PagamentoOnline.CodigoApi);
        }
    }

    /// <summary>
    /// The concatenation order matches the order in which ProcessarNoWebService sends the lots.
    /// </summary>
    private IEnumerable<JsonObject> ObterCorposDoEnvioParaVisualizacao(List<DocumentoPagamento> documentos) =>
        ObterRequisicoesTransferencia(documentos).Select(ObterCorpoTransferencia)
            .Concat(ObterRequisicoesTransferenciaPix(documentos).Select(ObterCorpoTransferenciaPix))
            .Concat(ObterRequisicoesBoletos(documentos).Select(ObterCorpoBoletos))
            .Concat(ObterRequisicoesGuiasComCodigoDeBarras(documentos).Select(ObterCorpoGuiasComCodigoDeBarras))
            .Concat(ObterRequisicoesDarfNormal(documentos).Select(ObterCorpoDarfNormal))
            .Concat(ObterRequisicoesGps(documentos).Select(ObterCorpoGps))
            .Concat(ObterRequisicoesGru(documentos).Select(ObterCorpoGru));

    private JsonObject ObterCorpoDoCancelamentoParaVisualizacao(List<DocumentoPagamento> documentos)
    {
        var documentosParaCancelar = ObterDocumentosParaCancelamento(documentos);
        // Returns null when nothing can be cancelled, matching the send path, which then skips the
        // request.
        return documentosParaCancelar.Any() ? ObterCorpoCancelamento(documentosParaCancelar) : null;
    }

    /// <summary>
    /// If the token cannot be obtained, every document gets the token error and no payment request
    /// is made. ValidaFormaDePagamento throws before any lot is sent when an unsupported type is
    /// present.
    /// </summary>
    protected internal override object ProcessarNoWebService()
    {
        // Shared by the three token-using branches. Null or empty means a usable token is now in
        // PagamentoOnline.Token.
        string erroToken;
        switch (ProcessoWebService)
        {
            case EnumTipoProcessoWebService.RegistroPagamento:
            case EnumTipoProcessoWebService.RegistroPixPagamento:
                // The token is requested before anything else. The token call repoints
                // ComunicadorWebService.WsBaseUri, so PreencherDadosParaComunicacao below restores
                // the registration address and the fresh token before the first lot is posted.
                erroToken = ObterEPreencherTokenSeNecessario();
                if (!String.IsNullOrEmpty(erroToken))
                {
                    // Every document receives the same token message and the list is returned at
                    // once, so no lot is validated, built or sent.
                    PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));
                    return PagamentoOnline.DocumentosPagamento;
                }

                PreencherDadosParaComunicacao();
                var pagamentos = PagamentoOnline.DocumentosPagamento;
                // Validation runs after the token step. A token failure is therefore reported on
                // each document even when the batch holds unsupported types.
                ValidaFormaDePagamento(pagamentos);

                // Lots are sent in this fixed order. A failure inside one request is recorded on
                // its own documents and the next lots still run.
                EnviarLoteTransferencia(pagamentos);
                EnviarLoteTransferenciaPix(pagamentos);
                EnviarLoteBoletos(pagamentos);
                EnviarLoteGuiasComCodigoDeBarras(pagamentos);
                EnviarLoteDarfNormal(pagamentos);
                EnviarLoteGps(pagamentos);
                EnviarLoteGru(pagamentos);

                // Errors recorded by EnviarRequisicaoIsolada and results written by the response
                // fillers are already on these objects when the list is returned.
                return pagamentos;
            // Queries do not call PreencherDadosParaComunicacao here, because each Consulta method
            // calls it before every single-document GET. Each document needs the protocol stored
            // when its payment was accepted, since that protocol forms the last segment of its
            // status URL.
            case EnumTipoProcessoWebService.ConsultarPagamento:
            case EnumTipoProcessoWebService.ConsultarPixPagamento:
                erroToken = ObterEPreencherTokenSeNecessario();
                if (!String.IsNullOrEmpty(erroToken))
                {
                    PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));
                    return PagamentoOnline.DocumentosPagamento;
                }

                var consulta = PagamentoOnline.DocumentosPagamento;
                // An unsupported type throws here before any query is made, so no document of the
                // batch is queried.
                ValidaFormaDePagamento(consulta);
                ConsultaTransferencias(consulta);
                ConsultaTransferenciasPix(consulta);
                ConsultaBoletos(consulta);
                ConsultaGuiasComCodigoDeBarras(consulta);
                ConsultaDarfNormal(consulta);
                ConsultaGps(consulta);
                ConsultaGru(consulta);
                return consulta;
            // Cancellation is not split into chunks. CancelarLotePagamento sends one request for
            // every selectable document. An exception from that request is not caught along this
            // path and leaves ProcessarNoWebService.
            case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                erroToken = ObterEPreencherTokenSeNecessario();
                if (!String.IsNullOrEmpty(erroToken))
                {
                    PagamentoOnline.DocumentosPagamento.ForEach(d => d.ErrosPagamento.Add(erroToken));
                    return PagamentoOnline.DocumentosPagamento;
                }

                PreencherDadosParaComunicacao();
                var pagamentosCancelamento = PagamentoOnline.DocumentosPagamento;
                ValidaFormaDePagamento(pagamentosCancelamento);
                CancelarLotePagamento(pagamentosCancelamento);
                return pagamentosCancelamento;

            default:
                // Any other process value throws, naming the process and the bank code from
                // PagamentoOnlineApi.
                throw new Exception(
                    $"Processo [{ProcessoWebService.GetDescription()}] não implementado para o banco [{PagamentoOnlineApi.BancoCodigo}]!");
        }
    }

    /// <summary>
    /// Rejects the whole batch when any document has a type outside this list. The message lists
    /// each unsupported type once.
    /// </summary>
    private void ValidaFormaDePagamento(List<DocumentoPagamento> docsPagamento)
    {
        // ObterDocumentosParaCancelamento uses the same set of types, so after this check every
        // document of a batch is selectable for cancellation.
        var tipoPagamentosImplementados = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTed,
            EnumTipoPagamentoOnline.PagamentoTransferencia,
            EnumTipoPagamentoOnline.TransferenciaPix,
            EnumTipoPagamentoOnline.PagamentoBoleto,
            EnumTipoPagamentoOnline.PagamentoArrecadacao,
            EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras,
            EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
        };

        // Grouping by description keeps one name per unsupported type. Five documents of one
        // unsupported type produce one name, and two different types produce two comma-separated
        // names in the message.
        var ocorrenciasNaoImplementadas = docsPagamento
            .Where(c => !tipoPagamentosImplementados.Contains(c.TipoPagamento))
            .GroupBy(x => x.TipoPagamento.GetDescription()).Select(x => x.Key).ToList();

        // An empty document list yields no names and passes without error.
        if (ocorrenciasNaoImplementadas.Any())
            throw new Exception(
                $"Tipo de pagamento [{String.Join(",", ocorrenciasNaoImplementadas)}] não implementado para o processo [{ProcessoWebService.GetDescription()}] nesse banco");
    }

    /// <summary>
    /// Selects tax documents without barcode whose bank form is TributoGps and makes one GET per
    /// document. There is no batch status query.
    /// </summary>
    private void ConsultaGps(List<DocumentoPagamento> docsConsulta)
    {
        var tipoPagamentoGps = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
        };

        var documentosGps = docsConsulta
            .Where(c => tipoPagamentoGps.Contains(c.TipoPagamento) &&
                        c.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps).ToList();

        // With nothing selected, no request is made and the communicator is left untouched.
        if (!documentosGps.Any())
            return;

        foreach (var documentoPagamento in documentosGps)
        {
            // Called on every iteration because a failed token renewal on the previous document
            // leaves WsBaseUri at the token address. This call restores the registration address
            // and the current token before the next GET.
            PreencherDadosParaComunicacao();
            // The query path is the type's resource followed by the protocol stored when the
            // payment was accepted.
            var urlComplemento = $"{ObterUrlComplementoPor(documentoPagamento)}/{documentoPagamento.ProtocoloPagamentoOnline}";
            var respostaConsulta = ConsultaPagamento<RetornoConsultaSucessoPagBbDarfNormalV10>(urlComplemento);
            PrenecherDadosRespostaConsulta<RetornoConsultaSucessoPagBbDarfNormalV10>(respostaConsulta, urlComplemento, documentoPagamento);
        }
    }

    /// <summary>
    /// Each chunk goes through EnviarRequisicaoIsolada. An exception in one GPS request marks only
    /// that chunk's documents, and later chunks and later lots still run.
    /// </summary>
    private void EnviarLoteGps(List<DocumentoPagamento> docsPagamento)
    {
        ObterRequisicoesGps(docsPagamento).ForEach(requisicao => EnviarRequisicaoIsolada(requisicao, EnviarRequisicaoGps));
    }

    /// <summary>
    /// Uses the same selection as ConsultaGps, split at the tax limit. For example, 230 GPS
    /// documents give requests of 100, 100 and 30.
    /// </summary>
    private List<List<DocumentoPagamento>> ObterRequisicoesGps(List<DocumentoPagamento> docsPagamento)
    {
        var tipoPagamentoGps = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
        };

        var documentosGps = docsPagamento
            .Where(c => tipoPagamentoGps.Contains(c.TipoPagamento) &&
                        c.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps).ToList();

        return DividirEmRequisicoes(documentosGps, LimiteDeTributosSemCodigoDeBarrasPorRequisicao);
    }

    /// <summary>
    /// Posts to lotes-gps and reads the answer with the GPS success type. The token retry, writing
    /// of results and release of accepted items all happen inside EnviarPagamentos.
    /// </summary>
    private void EnviarRequisicaoGps(List<DocumentoPagamento> documentosGps)
    {
        var objCorpo = ObterCorpoGps(documentosGps);
        const string urlComplemento = "lotes-gps";
        EnviarPagamentos<RetornoSucessoPagBbGpsV10>(objCorpo,
            documentosGps, urlComplemento);
    }

    /// <summary>
    /// The header comes from the first document of the chunk. Its SequencialPagamentoOnline
    /// identifies the whole request and its debit account is used for every item. First never
    /// receives an empty list, because DividirEmRequisicoes creates no empty chunks.
    /// </summary>
    private JsonObject ObterCorpoGps(List<DocumentoPagamento> documentosGps)
    {
        var documento = documentosGps.First();
        var objCorpo = new JsonObject { ["numeroRequisicao"] = documento.SequencialPagamentoOnline };
        PreencherDadosDaContaSacado(objCorpo, documento);
        PreencherDadosGps(objCorpo, documentosGps);
        return objCorpo;
    }

    /// <summary>
    /// One lancamento is built per document, in chunk order. The answer is matched back by
    /// codigoSeuDocumento, which carries SeuNumero unchanged.
    /// </summary>
    private void PreencherDadosGps(JsonObject objCorpo, List<DocumentoPagamento> documentosGps)
    {
        var lancamentos = new List<JsonObject>();
        foreach (var documentoGps in documentosGps)
        {
            var lancamento = new JsonObject();
            lancamento.Add("dataPagamento", ObterDataFormatada(documentoGps.DataPagamento));
            lancamento.Add("valorPagamento", documentoGps.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("numeroDocumentoDebito", documentoGps.ChaveDoBoleto);
            lancamento.Add("codigoSeuDocumento", documentoGps.SeuNumero);
            lancamento.Add("codigoReceitaTributoGuiaPrevidenciaSocial", documentoGps.CodigoDaReceita.RemovaSimbolos());
            lancamento.Add("mesAnoCompetenciaGuiaPrevidenciaSocial", ObterDataFormatada(documentoGps.DataReferencia, "MMyyyy"));
            // Type and number fall back to the cedente independently. The type falls back when
            // TipoContribuinte is −1 or −2, and the number when InscricaoContribuinte is empty.
            lancamento.Add("codigoTipoContribuinteGuiaPrevidenciaSocial", ObterTipoInscricaoContribuinte(documentoGps));
            lancamento.Add("numeroIdentificacaoContribuinteGuiaPrevidenciaSocial", ObterInscricaoContribuite(documentoGps));
            // The tax identifier is the numeric value of the document's FormaDePagamentoBanco.
            // Because of the selection, this is always the TributoGps value in this lot.
            lancamento.Add("codigoIdentificadorTributoGuiaPrevidenciaSocial", documentoGps.FormaDePagamentoBanco.To<int>());
            // The INSS portion is the principal minus the other-entity value. For example, 1000.00
            // − 200.00 = 800.00.
            lancamento.Add("valorPrevistoInstNacSeguridadeSocialGuiaPrevidenciaSocial", (documentoGps.ValorPrincipal-documentoGps.ValorOutraEntidade).FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("valorOutroEntradaGuiaPrevidenciaSocial", documentoGps.ValorOutraEntidade.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            // Interest is sent as the monetary update field. This body has no separate fine field.
            lancamento.Add("valorAtualizacaoMonetarioGuiaPrevidenciaSocial", documentoGps.ValorDeJuros.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamentos.Add(lancamento);
        }

        objCorpo.Add("lancamentos", lancamentos);
    }

    /// <summary>
    /// Same flow as ConsultaGps, for documents whose bank form is TributoDarfNormal.
    /// ObterUrlComplementoTributosSemCodigoDeBarras gives these the "darf-preto" path segment.
    /// </summary>
    private void ConsultaDarfNormal(List<DocumentoPagamento> docsConsulta)
    {
        var tipoPagamentoGuiasCodigoDeBarras = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
        };

        var documentosGuiasComCodigoDeBarras = docsConsulta
            .Where(c => tipoPagamentoGuiasCodigoDeBarras.Contains(c.TipoPagamento) &&
                        c.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal).ToList();

        if (!documentosGuiasComCodigoDeBarras.Any())
            return;

        foreach (var documentoPagamento in documentosGuiasComCodigoDeBarras)
        {
            PreencherDadosParaComunicacao();
            var urlComplemento = $"{ObterUrlComplementoPor(documentoPagamento)}/{documentoPagamento.ProtocoloPagamentoOnline}";
            var respostaConsulta = ConsultaPagamento<RetornoConsultaSucessoPagBbDarfNormalV10>(urlComplemento);
            PrenecherDadosRespostaConsulta<RetornoConsultaSucessoPagBbDarfNormalV10>(respostaConsulta, urlComplemento, documentoPagamento);
        }
    }

    private void EnviarLoteDarfNormal(List<DocumentoPagamento> docsPagamento)
    {
        // Each DARF chunk is sent isolated. A contributor type that throws while one chunk's body
        // is built fails only that chunk.
        ObterRequisicoesDarfNormal(docsPagamento).ForEach(requisicao => EnviarRequisicaoIsolada(requisicao, EnviarRequisicaoDarfNormal));
    }

    private List<List<DocumentoPagamento>> ObterRequisicoesDarfNormal(List<DocumentoPagamento> docsPagamento)
    {
        var tipoPagamentoDarfNormal = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
        };

        var documentosDarfNormal = docsPagamento
            .Where(c => tipoPagamentoDarfNormal.Contains(c.TipoPagamento) &&
                        c.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal).ToList();

        // DARF uses the 100-item tax limit. For example, 101 documents give requests of 100 and 1.
        return DividirEmRequisicoes(documentosDarfNormal, LimiteDeTributosSemCodigoDeBarrasPorRequisicao);
    }

    private void EnviarRequisicaoDarfNormal(List<DocumentoPagamento> documentosDarfNormal)
    {
        var objCorpo = ObterCorpoDarfNormal(documentosDarfNormal);
        // Posts to lotes-darf-normal-preto and reads the answer with the DARF success type.
        const string urlComplemento = "lotes-darf-normal-preto";
        EnviarPagamentos<RetornoSucessoPagBbDarfNormalV10>(objCorpo, documentosDarfNormal, urlComplemento);
    }

    private JsonObject ObterCorpoDarfNormal(List<DocumentoPagamento> documentosDarfNormal)
    {
        var documento = documentosDarfNormal.First();
        // Unlike the other lots, the DARF header carries the sequence under "id" instead of
        // "numeroRequisicao".
        var objCorpo = new JsonObject { ["id"] = documento.SequencialPagamentoOnline };
        PreencherDadosDaContaSacado(objCorpo, documento);
        PreencherDadosDarfNormal(objCorpo, documentosDarfNormal);
        return objCorpo;
    }

    private void PreencherDadosDarfNormal(JsonObject objCorpo, List<DocumentoPagamento> documentosDarfNormal)
    {
        var lancamentos = new List<JsonObject>();
        foreach (var documentoArrecadacao in documentosDarfNormal)
        {
            var lancamento = new JsonObject();
            // SeuNumero goes out unchanged. PreencherDadosDaRespostaDarfNormal compares the
            // returned codigoSeuDocumento with SeuNumero exactly.
            lancamento.Add("codigoSeuDocumento", documentoArrecadacao.SeuNumero);
            lancamento.Add("dataPagamento", ObterDataFormatada(documentoArrecadacao.DataPagamento));
            lancamento.Add("valorPagamento",  documentoArrecadacao.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            // ChaveDoBoleto is sent twice, as numeroDocumentoDebito here and as numeroReferencia
            // below.
            lancamento.Add("numeroDocumentoDebito", documentoArrecadacao.ChaveDoBoleto);
            lancamento.Add("codigoReceitaTributo", documentoArrecadacao.CodigoDaReceita.RemovaSimbolos());
            lancamento.Add("codigoTipoContribuinte", ObterTipoInscricaoContribuinte(documentoArrecadacao));
            lancamento.Add("numeroIdentificacaoContribuinte", ObterInscricaoContribuite(documentoArrecadacao));
            lancamento.Add("codigoIdentificadorTributo", documentoArrecadacao.FormaDePagamentoBanco.To<int>());
            // The assessment date comes from DataReferencia in the full day-month-year form, with
            // a leading zero removed by ObterDataFormatada.
            lancamento.Add("dataApuracao", ObterDataFormatada(documentoArrecadacao.DataReferencia));
            lancamento.Add("numeroReferencia", documentoArrecadacao.ChaveDoBoleto);
            // The principal is derived by removing fine and interest from the amount paid. For
            // example, 1070.00 paid with 50.00 fine and 20.00 interest gives 1000.00.
            lancamento.Add("valorPrincipal", (documentoArrecadacao.ValorPagamento - documentoArrecadacao.ValorDeMulta - documentoArrecadacao.ValorDeJuros).FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("valorMulta", documentoArrecadacao.ValorDeMulta.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("valorJuroEncargo", documentoArrecadacao.ValorDeJuros.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("dataVencimento", ObterDataFormatada(documentoArrecadacao.DataVencimento));
            lancamentos.Add(lancamento);
        }

        objCorpo.Add("lancamentos", lancamentos);
    }

    private object ObterInscricaoContribuite(DocumentoPagamento documentoPagamento)
    {
        // An empty contributor inscription falls back to the cedente's CPF/CNPJ.
        return string.IsNullOrEmpty(documentoPagamento.InscricaoContribuinte) 
            ? ObterInscricao(documentoPagamento.Cendente) 
            : documentoPagamento.InscricaoContribuinte.RemovaSimbolos().RemovaEspacos();
    }

    private int ObterTipoInscricaoContribuinte(DocumentoPagamento documentoPagamento)
    {
        // TipoContribuinte values −1 and −2 mean "not given", and the cedente's CPF/CNPJ type is
        // used instead. Any other value must map to a known inscription type or an exception is
        // thrown.
        return documentoPagamento.TipoContribuinte is not -1 and not -2
            ? ObterTipoInscricaoContribuite(documentoPagamento)
            : ObterInscricaoPadraoCedente(documentoPagamento.Cendente);
    }

    /// <summary>
    /// Only CNPJ and CPF are accepted for the cedente. Anything else throws, which fails the whole
    /// request it belongs to.
    /// </summary>
    private int ObterInscricaoPadraoCedente(IEntidadeBancaria cendente)
    {
        switch (cendente.TipoDeInscricao)
        {
            case EnumTipoDeInscricaoGenerico.Cnpj:
                return TiposDeContribuintePagamentoOnlineBbEnum.CNPJ.To<int>();
            case EnumTipoDeInscricaoGenerico.Cpf:
                return TiposDeContribuintePagamentoOnlineBbEnum.CPF.To<int>();
            default:
                throw new Exception(
                    $"Tipo de contribuite [{cendente.TipoDeInscricao.GetDescription()}] invalido!");
        }
    }

    /// <summary>
    /// TipoContribuinte is cast to the generic inscription enum and mapped to the bank's
    /// contributor code. Eight inscription kinds are accepted. Any other number throws while the
    /// body is built, and during a send that fails the whole chunk through EnviarRequisicaoIsolada.
    /// </summary>
    private int ObterTipoInscricaoContribuite(DocumentoPagamento documentoPagamento)
    {
        var tipoDeContribuinte = (EnumTipoDeInscricaoGenerico)documentoPagamento.TipoContribuinte;

        switch (tipoDeContribuinte)
        {
            case EnumTipoDeInscricaoGenerico.Cnpj:
                return TiposDeContribuintePagamentoOnlineBbEnum.CNPJ.To<int>();
            case EnumTipoDeInscricaoGenerico.Cpf:
                return TiposDeContribuintePagamentoOnlineBbEnum.CPF.To<int>();
            case EnumTipoDeInscricaoGenerico.Cei:
                return TiposDeContribuintePagamentoOnlineBbEnum.CEI.To<int>();
            case EnumTipoDeInscricaoGenerico.NTitulo:
                return TiposDeContribuintePagamentoOnlineBbEnum.NT.To<int>();
            case EnumTipoDeInscricaoGenerico.Nb:
                return TiposDeContribuintePagamentoOnlineBbEnum.NB.To<int>();
            case EnumTipoDeInscricaoGenerico.PisPasep:
                return TiposDeContribuintePagamentoOnlineBbEnum.NITPISPASEP.To<int>();
            case EnumTipoDeInscricaoGenerico.Debcad:
                return TiposDeContribuintePagamentoOnlineBbEnum.DEBCAD.To<int>();
            case EnumTipoDeInscricaoGenerico.Referencia:
                return TiposDeContribuintePagamentoOnlineBbEnum.REFERENCIA.To<int>();
            default:
                throw new Exception(
                    $"Tipo de contribuite [{tipoDeContribuinte.GetDescription()}] invalido!");
        }
    }
    /// <summary>
    /// Selects collection documents other than GRU. GRU documents are queried separately by
    /// ConsultaGru under the "gru" path.
    /// </summary>
    private void ConsultaGuiasComCodigoDeBarras(List<DocumentoPagamento> docsConsulta)
    {
        var tipoPagamentoGuiasCodigoDeBarras = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoArrecadacao
        };

        var documentosGuiasComCodigoDeBarras = docsConsulta
            .Where(c => tipoPagamentoGuiasCodigoDeBarras.Contains(c.TipoPagamento) &&
                        c.FormaDePagamentoBanco != EnumFormaDePagamentoBancoPadraoConsolidado.TributoGru).ToList();

        if (!documentosGuiasComCodigoDeBarras.Any())
            return;

        foreach (var documentoPagamento in documentosGuiasComCodigoDeBarras)
        {
            PreencherDadosParaComunicacao();
            var urlComplemento = $"{ObterUrlComplementoPor(documentoPagamento)}/{documentoPagamento.ProtocoloPagamentoOnline}";
            var respostaConsulta = ConsultaPagamento<RetornoConsultaSucessoPagBbBoletoV10>(urlComplemento);
            PrenecherDadosRespostaConsulta<RetornoConsultaSucessoPagBbGuiasCodigoDeBarrasV10>(respostaConsulta, urlComplemento, documentoPagamento);
        }
    }

    /// <summary>
    /// Barcode guides are sent in isolated chunks of up to 200. GRU documents are excluded here and
    /// sent later by EnviarLoteGru.
    /// </summary>
    private void EnviarLoteGuiasComCodigoDeBarras(List<DocumentoPagamento> docsPagamento)
    {
        ObterRequisicoesGuiasComCodigoDeBarras(docsPagamento).ForEach(requisicao => EnviarRequisicaoIsolada(requisicao, EnviarRequisicaoGuiasComCodigoDeBarras));
    }

    private List<List<DocumentoPagamento>> ObterRequisicoesGuiasComCodigoDeBarras(List<DocumentoPagamento> docsPagamento)
    {
        var tipoPagamentoArrecadacao = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoArrecadacao
        };

        var documentosGuiasComCodigoDeBarras = docsPagamento
            .Where(c => tipoPagamentoArrecadacao.Contains(c.TipoPagamento) &&
                        c.FormaDePagamentoBanco !=
                        EnumFormaDePagamentoBancoPadraoConsolidado.TributoGru).ToList();

        return DividirEmRequisicoes(documentosGuiasComCodigoDeBarras, LimiteDeGuiasComCodigoDeBarrasPorRequisicao);
    }

    private void EnviarRequisicaoGuiasComCodigoDeBarras(List<DocumentoPagamento> documentosGuiasComCodigoDeBarras)
    {
        var objCorpo = ObterCorpoGuiasComCodigoDeBarras(documentosGuiasComCodigoDeBarras);
        // Posts to lotes-guias-codigo-barras and reads the answer with the guide success type.
        const string urlComplemento = "lotes-guias-codigo-barras";
        EnviarPagamentos<RetornoSucessoPagBbGuiasCodigoDeBarrasV10>(objCorpo, documentosGuiasComCodigoDeBarras, urlComplemento);
    }

    private JsonObject ObterCorpoGuiasComCodigoDeBarras(List<DocumentoPagamento> documentosGuiasComCodigoDeBarras)
    {
        var documento = documentosGuiasComCodigoDeBarras.First();
        // The header takes the sequence number and debit account from the first document, under
        // the non-transfer field names.
        var objCorpo = new JsonObject { ["numeroRequisicao"] = documento.SequencialPagamentoOnline };
        PreencherDadosDaContaSacado(objCorpo, documento);
        PreencherDadosGuiasComCodigoDeBarras(objCorpo, documentosGuiasComCodigoDeBarras);
        return objCorpo;
    }

    private void PreencherDadosGuiasComCodigoDeBarras(JsonObject objCorpo, List<DocumentoPagamento> documentosArrecadacao)
    {
        var lancamentos = new List<JsonObject>();
        foreach (var documentoArrecadacao in documentosArrecadacao)
        {
            var lancamento = new JsonObject();
            lancamento.Add("codigoSeuDocumento", documentoArrecadacao.SeuNumero);
            // Only the digits of the barcode are sent, so a typed line with dots and spaces is
            // reduced to its digits.
            lancamento.Add("codigoBarras", documentoArrecadacao.CodigoDeBarras.SomenteNumeros());
            lancamento.Add("dataPagamento", ObterDataFormatada(documentoArrecadacao.DataPagamento));
            lancamento.Add("valorPagamento", documentoArrecadacao.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("numeroDocumentoDebito", documentoArrecadacao.ChaveDoBoleto);
            lancamentos.Add(lancamento);
        }

        objCorpo.Add("lancamentos", lancamentos);
    }

    /// <summary>
    /// Selects every boleto document, whatever its current state, and queries each under
    /// "boletos/{protocol}".
    /// </summary>
    private void ConsultaBoletos(List<DocumentoPagamento> docsConsulta)
    {
        var tipoPagamentoBoletos = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoBoleto
        };

        var documentosBoleto = docsConsulta.Where(c => tipoPagamentoBoletos.Contains(c.TipoPagamento))
            .ToList();

        if (!documentosBoleto.Any())
            return;

        foreach (var documentoPagamento in documentosBoleto)
        {
            PreencherDadosParaComunicacao();
            var urlComplemento = $"{ObterUrlComplementoPor(documentoPagamento)}/{documentoPagamento.ProtocoloPagamentoOnline}";
            var respostaConsulta = ConsultaPagamento<RetornoConsultaSucessoPagBbBoletoV10>(urlComplemento);
            PrenecherDadosRespostaConsulta<RetornoConsultaSucessoPagBbBoletoV10>(respostaConsulta, urlComplemento, documentoPagamento);
        }
    }

    private void EnviarLoteBoletos(List<DocumentoPagamento> docsPagamento)
    {
        // Boletos are chunked at 150 per request. For example, 300 boletos give two requests of
        // 150.
        ObterRequisicoesBoletos(docsPagamento).ForEach(requisicao => EnviarRequisicaoIsolada(requisicao, EnviarRequisicaoBoletos));
    }

    private List<List<DocumentoPagamento>> ObterRequisicoesBoletos(List<DocumentoPagamento> docsPagamento)
    {
        var tipoPagamentoBoletos = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoBoleto
        };

        var documentosBoleto = docsPagamento.Where(c => tipoPagamentoBoletos.Contains(c.TipoPagamento))
            .ToList();

        return DividirEmRequisicoes(documentosBoleto, LimiteDeBoletosPorRequisicao);
    }

    private void EnviarRequisicaoBoletos(List<DocumentoPagamento> documentosBoleto)
    {
        var objCorpo = ObterCorpoBoletos(documentosBoleto);
        // Posts to lotes-boletos and reads the answer with the boleto success type.
        const string urlComplemento = "lotes-boletos";
        EnviarPagamentos<RetornoSucessoPagBbBoletoV10>(objCorpo, documentosBoleto, urlComplemento);
    }

    private JsonObject ObterCorpoBoletos(List<DocumentoPagamento> documentosBoleto)
    {
        var documento = documentosBoleto.First();
        var objCorpo = new JsonObject { ["numeroRequisicao"] = documento.SequencialPagamentoOnline };
        PreencherDadosDaContaSacado(objCorpo, documento);
        PreencherDadosBoletos(objCorpo, documentosBoleto);
        return objCorpo;
    }

    private void PreencherDadosBoletos(JsonObject objCorpo, List<DocumentoPagamento> documentosBoleto)
    {
        var lancamentos = new List<JsonObject>();
        foreach (var documentoTitulo in documentosBoleto)
        {
            var lancamento = new JsonObject();
            lancamento.Add("numeroDocumentoDebito", documentoTitulo.ChaveDoBoleto);
            // The boleto barcode is sent as stored, without the digit filtering applied to guides
            // and GRU.
            lancamento.Add("numeroCodigoBarras", documentoTitulo.CodigoDeBarras);
            lancamento.Add("dataPagamento", ObterDataFormatada(documentoTitulo.DataPagamento));
            lancamento.Add("valorPagamento", documentoTitulo.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("codigoSeuDocumento", documentoTitulo.SeuNumero);
            lancamento.Add("codigoNossoDocumento", documentoTitulo.NossoNumero.RemovaSimbolos());
            // The nominal value is rebuilt from the amount paid by ObterValorNominal.
            lancamento.Add("valorNominal", ObterValorNominal(documentoTitulo));
            lancamento.Add("valorDesconto", documentoTitulo.ValorDesconto.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            // Fine and interest are sent together as one amount. For example, 5.00 + 2.00 = 7.00.
            lancamento.Add("valorMoraMulta", (documentoTitulo.ValorDeMulta + documentoTitulo.ValorDeJuros).FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            // The payer type comes from the Sacado. Only CPF and CNPJ get a bank code, and
            // anything else is sent as NaoDefinido.
            lancamento.Add("codigoTipoPagador", ObterTipoInscricao(documentoTitulo.Sacado.TipoDeInscricao));
            lancamento.Add("documentoPagador", ObterInscricao(documentoTitulo.Sacado));
            // Beneficiary type and document come from the third party when InscricaoTerceiro is
            // filled, otherwise from the cedente.
            lancamento.Add("codigoTipoBeneficiario", ObterTipoInscricaoBeneficiario(documentoTitulo));
            lancamento.Add("documentoBeneficiario", ObterInscricao(documentoTitulo));
            lancamentos.Add(lancamento);
        }

        objCorpo.Add("lancamentos", lancamentos);
    }

    private int ObterTipoInscricaoBeneficiario(DocumentoPagamento documento)
    {
        // Without a third party, the cedente's type is used. A missing cedente becomes −1, which
        // maps to NaoDefinido instead of throwing.
        return string.IsNullOrEmpty(documento.InscricaoTerceiro)
            ? ObterTipoInscricao(documento.Cendente?.TipoDeInscricao ?? (EnumTipoDeInscricaoGenerico)(-1))
            : ObterTipoInscricao(documento.TipoInscricaoTerceiro);
    }

    /// <summary>
    /// Only CPF and CNPJ have bank codes here. Any other type maps to NaoDefinido.
    /// </summary>
    private int ObterTipoInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
    {
        switch (tipoDeInscricao)
        {
            case EnumTipoDeInscricaoGenerico.Cpf:
                return TipoInscicaoPagadorPagamentoOnlineBbEnum.CPF.To<int>();
            case EnumTipoDeInscricaoGenerico.Cnpj:
                return TipoInscicaoPagadorPagamentoOnlineBbEnum.CNPJ.To<int>();
            default:
                return TipoInscicaoPagadorPagamentoOnlineBbEnum.NaoDefinido.To<int>();
        }
    }

    /// <summary>
    /// Leading zeros are removed from the formatted date. For example, 05/03/2024 becomes "5032024"
    /// and March 2024 in "MMyyyy" becomes "32024". Days 10 and above keep all eight digits.
    /// </summary>
    private object ObterDataFormatada(DateTime data, string formato = "ddMMyyyy")
    {
        var dataFormatada = data.ConverteDataParaString(formato);
        // TrimStart removes every leading zero, but a day or month never formats as "00", so at
        // most one zero goes. ObterDataPagamento pads day-month-year answers back to eight digits.
        return dataFormatada.TrimStart('0');
    }

    private void ConsultaTransferencias(List<DocumentoPagamento> docsConsulta)
    {
        var tiposDocumentoTransferencia = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTed,
            EnumTipoPagamentoOnline.PagamentoTransferencia
        };

        // Transfers already Liquidado are not queried again. The other payment kinds are queried
        // regardless of state.
        var documentosTransferencia =
            docsConsulta.Where(c => tiposDocumentoTransferencia.Contains(c.TipoPagamento) &&
                                    c.SituacaoPagamento != SituacaoDaOcorrenciaEnum.Liquidado)
                .ToList();

        if (!documentosTransferencia.Any())
            return;

        foreach (var documentoPagamento in documentosTransferencia)
        {
            PreencherDadosParaComunicacao();
            var urlComplemento = $"{ObterUrlComplementoPor(documentoPagamento)}/{documentoPagamento.ProtocoloPagamentoOnline}";
            var respostaConsulta = ConsultaPagamento<RetornoConsultaSucessoPagBbTransferenciaV10>(urlComplemento);
            PrenecherDadosRespostaConsulta<RetornoConsultaSucessoPagBbTransferenciaV10>(respostaConsulta, urlComplemento, documentoPagamento);
        }
    }

    /// <summary>
    /// Uses the same selection rule as ordinary transfers: Pix documents already Liquidado are
    /// skipped. The status path starts with "pix".
    /// </summary>
    private void ConsultaTransferenciasPix(List<DocumentoPagamento> docsConsulta)
    {
        var tiposDocumentoTransferencia = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.TransferenciaPix
        };

        var documentosTransferencia =
            docsConsulta.Where(c => tiposDocumentoTransferencia.Contains(c.TipoPagamento) &&
                                    c.SituacaoPagamento != SituacaoDaOcorrenciaEnum.Liquidado)
                .ToList();

        if (!documentosTransferencia.Any())
            return;

        foreach (var documentoPagamento in documentosTransferencia)
        {
            PreencherDadosParaComunicacao();
            // Pix protocols have their symbols removed before being placed in the URL path.
            var urlComplemento = $"{ObterUrlComplementoPor(documentoPagamento)}/{documentoPagamento.ProtocoloPagamentoOnline?.RemovaSimbolos()}";
            var respostaConsulta = ConsultaPagamento<RetornoConsultaSucessoPagBbTransferenciaV10>(urlComplemento);
            PrenecherDadosRespostaConsulta<RetornoConsultaSucessoPagBbTransferenciaV10>(respostaConsulta, urlComplemento, documentoPagamento);
        }
    }

    private void PrenecherDadosRespostaConsulta<T>(object resposta, string urlComplemento,
        DocumentoPagamento documentoPagamento)
    {
        // Fills one document from a status query. A 401 renews the token and repeats the same
        // query recursively with the same T.
        try
        {
            // The filler is picked by the runtime type of the response, so T matters only when the
            // query is repeated after a new token. A response type not listed here leaves the
            // document unchanged.
            switch (resposta)
            {
                case RetornoConsultaSucessoPagBbTransferenciaV10 sucessoConsultaTransferencia:
                    PreencherDadosConsultaTransferencia(sucessoConsultaTransferencia, documentoPagamento);
                    break;
                case RetornoConsultaSucessoPagBbBoletoV10 sucessoConsultaBoleto:
                    PreencherDadosConsultaBoleto(sucessoConsultaBoleto, documentoPagamento);
                    break;
                case RetornoConsultaSucessoPagBbGuiasCodigoDeBarrasV10 sucessoConsultaGuiasCodigoDeBarras:
                    PreencherDadosConsultaGuiasCodigoDeBarras(sucessoConsultaGuiasCodigoDeBarras,
                        documentoPagamento);
                    break;
                case RetornoConsultaSucessoPagBbDarfNormalV10 sucessoConsultaDarfNormal:
                    PreencherDadosConsultaDarfNormal(sucessoConsultaDarfNormal,
                        documentoPagamento);
                    break;
                case RetornoConsultaSucessoPagBbGpsV10 sucessoConsultaGps:
                    PreencherDadosConsultaGps(sucessoConsultaGps, documentoPagamento);
                    break;
                case RetornoConsultaSucessoPagBBGruV10 sucessoConsultaGru:
                    PreencherDadosConsultaGru(sucessoConsultaGru, documentoPagamento);
                    break;
                // An error object arrives here when the GET returned a status other than 200 or
                // 201, or when its body could not be interpreted.
                case RetornoErroSisPagBbV10 erro:
                    if (erro.ErroToken && !_repetindoAposRenovarToken)
                    {
                        // Setting the validity to the minimum value makes
                        // ObterEPreencherTokenSeNecessario skip its cache and call the token
                        // endpoint.
                        PagamentoOnline.ValidadeToken = DateTime.MinValue;
                        var mensagemToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(mensagemToken))
                        {
                            // The token call repointed the communicator. The registration address
                            // and the new token are copied back before the GET is repeated.
                            PreencherDadosParaComunicacao();
                            // While the flag is set, a second 401 in the nested call is recorded
                            // as an ordinary error.
                            _repetindoAposRenovarToken = true;
                            try
                            {
                                resposta = ConsultaPagamento<T>(urlComplemento);
                                PrenecherDadosRespostaConsulta<T>(resposta, urlComplemento, documentoPagamento);
                            }
                            finally
                            {
                                // Reset in finally, so the next document can renew again even if
                                // the nested call threw.
                                _repetindoAposRenovarToken = false;
                            }
                        }
                        else if (erro.Erros.Any())
                        {
                            erro.Erros.ForEach(erroCampo =>
                            {
                                // Each field error becomes one text of the form "code - message
                                // [ocorrencia:x] [versão:y]". The raw JSON of the error response
                                // is stored on the document.
                                var detalhe = erroCampo.codigo + " - " + erroCampo.mensagem +
                                              $" [ocorrencia:{erroCampo.ocorrencia}] [versão:{erroCampo.versao}]";
                                documentoPagamento.ErrosPagamento.Add(detalhe);
                                documentoPagamento.JsonRetornoApi = erro.JsonRetorno;
                            });
                        }
                        else
                        {
                            var erroComDescricao = $"{erro.codigo} - {erro.message}";
                            documentoPagamento.ErrosPagamento.Add(erroComDescricao);
                            documentoPagamento.JsonRetornoApi = erro.JsonRetorno;
                        }
                    }
                    else if (erro.Erros != null && erro.Erros.Any())
                    {
                        erro.Erros.ForEach(erroCampo =>
                        {
                            var detalhe = erroCampo.codigo + " - " + erroCampo.mensagem +
                                          $" [ocorrencia:{erroCampo.ocorrencia}] [versão:{erroCampo.versao}]";
                            documentoPagamento.ErrosPagamento.Add(detalhe);
                            documentoPagamento.JsonRetornoApi = erro.JsonRetorno;
                        });
                    }
                    else
                    {
                        // The top-level codigo is always the HTTP status set by
                        // ConverterConteudoDaResposta or ObterRetornoNaoInterpretado, so a bad
                        // request reads as "400 - message".
                        var erroComDescricao = $"{erro.codigo} - {erro.message}";
                        documentoPagamento.ErrosPagamento.Add(erroComDescricao);
                        documentoPagamento.JsonRetornoApi = erro.JsonRetorno;
                    }

                    break;
            }
        }
        catch
        {
            // On failure the raw JSON is read back by reflection, because resposta may be any of
            // the response types. The exception is rethrown after it is copied to the source
            // document.
            var jsonRetorno = resposta.GetType().GetProperty(PropriedadeJsonRetornoConsulta)?.GetValue(resposta) as string;
            PreencherJsonRetornoNaOrigem(documentoPagamento, jsonRetorno);
            throw;
        }
    }

    /// <summary>
    /// Propaga o retorno da API para o registro de origem do documento, quando houver.
    /// </summary>
    private static void PreencherJsonRetornoNaOrigem(DocumentoPagamento documento, string jsonRetorno)
    {
        // The source document is updated only if it exists and exposes a JsonRetornoApi property.
        // Otherwise nothing happens.
        documento.DocumentoOrigem?.GetType().GetProperty(nameof(DocumentoPagamento.JsonRetornoApi))
            ?.SetValue(documento.DocumentoOrigem, jsonRetorno);
    }

    private void PreencherDadosConsultaGps(RetornoConsultaSucessoPagBbGpsV10 sucessoConsultaGps,
        DocumentoPagamento documentoPagamento)
    {
        // The state comes from the occurrence table, which maps estadoPagamento to a
        // SituacaoDaOcorrenciaEnum number. The occurrence for the same text gives the code and
        // description used in the messages below.
        documentoPagamento.SituacaoPagamento = ObterSituacaoDePagamento(sucessoConsultaGps.estadoPagamento);
        var ocorrencia = _tabelaOcorrenciaPagamento.ObterOcorrenciaPor(sucessoConsultaGps.estadoPagamento);

        // For rejections and reversals, each motivo in listaDevolucao becomes an error. The
        // occurrence description is used only when the list is empty.
        if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado ||
            documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Estorno)
        {
            sucessoConsultaGps.listaDevolucao.ForEach(d =>
            {
                // Only the description of each motive code is recorded here, without the code. The
                // transfer filler records "[code] - description" instead.
                var erroDetalhado = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(d.codigoMotivo).Value;
                documentoPagamento.ErrosPagamento.Add(erroDetalhado);
            });

            if (!sucessoConsultaGps.listaDevolucao.Any() && ocorrencia.Value != null)
            {
                var erroComDescricao = $"[{ocorrencia.Key}] - {ocorrencia.Value}";
                documentoPagamento.ErrosPagamento.Add(erroComDescricao);
            }
        }

        // JSON, payment date, authentication and message are overwritten on every query. An
        // unreadable date becomes DateTime.MinValue.
        documentoPagamento.JsonRetornoApi = sucessoConsultaGps.JsonRetorno;
        documentoPagamento.DataPagamento = ObterDataPagamento(sucessoConsultaGps.dataPagamento);
        documentoPagamento.AutenticacaoPagamento = sucessoConsultaGps.codigoAutenticacaoPagamento;
        documentoPagamento.MensagemPagamento =
            ocorrencia.Value != null ? $"[{ocorrencia.Key}] - {ocorrencia.Value}" : String.Empty;
    }

    private void PreencherDadosConsultaDarfNormal(RetornoConsultaSucessoPagBbDarfNormalV10 sucessoConsultaDarfNormal,
        DocumentoPagamento documentoPagamento)
    {
        // Follows the same rules as the GPS filler. The state comes from the table, and refusal
        // motives become errors on Rejeitado or Estorno. JSON, date, authentication and message
        // are then overwritten.
        documentoPagamento.SituacaoPagamento =
            ObterSituacaoDePagamento(sucessoConsultaDarfNormal.estadoPagamento);
        var ocorrencia = _tabelaOcorrenciaPagamento.ObterOcorrenciaPor(sucessoConsultaDarfNormal.estadoPagamento);

        if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado ||
            documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Estorno)
        {
            sucessoConsultaDarfNormal.listaDevolucao.ForEach(d =>
            {
                var erroDetalhado = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(d.codigoMotivo).Value;
                documentoPagamento.ErrosPagamento.Add(erroDetalhado);
            });

            if (!sucessoConsultaDarfNormal.listaDevolucao.Any() && ocorrencia.Value != null)
            {
                var erroComDescricao = $"[{ocorrencia.Key}] - {ocorrencia.Value}";
                documentoPagamento.ErrosPagamento.Add(erroComDescricao);
            }
        }

        documentoPagamento.JsonRetornoApi = sucessoConsultaDarfNormal.JsonRetorno;
        documentoPagamento.DataPagamento = ObterDataPagamento(sucessoConsultaDarfNormal.dataPagamento);
        documentoPagamento.AutenticacaoPagamento = sucessoConsultaDarfNormal.codigoAutenticacaoPagamento;
        documentoPagamento.MensagemPagamento =
            ocorrencia.Value != null ? $"[{ocorrencia.Key}] - {ocorrencia.Value}" : String.Empty;
    }

    private void PreencherDadosConsultaGuiasCodigoDeBarras(
        RetornoConsultaSucessoPagBbGuiasCodigoDeBarrasV10 sucessoConsultaGuiasCodigoDeBarras,
        DocumentoPagamento documentoPagamento)
    {
        // Follows the same sequence as the GPS and DARF fillers. ErrosPagamento is only appended
        // to here, so a document queried twice while Rejeitado gets its motives added again.
        documentoPagamento.SituacaoPagamento =
            ObterSituacaoDePagamento(sucessoConsultaGuiasCodigoDeBarras.estadoPagamento);
        var ocorrencia =
            _tabelaOcorrenciaPagamento.ObterOcorrenciaPor(sucessoConsultaGuiasCodigoDeBarras.estadoPagamento);

        if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado ||
            documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Estorno)
        {
            sucessoConsultaGuiasCodigoDeBarras.listaDevolucao.ForEach(d =>
            {
                var erroDetalhado = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(d.codigoMotivo).Value;
                documentoPagamento.ErrosPagamento.Add(erroDetalhado);
            });

            if (!sucessoConsultaGuiasCodigoDeBarras.listaDevolucao.Any() && ocorrencia.Value != null)
            {
                var erroComDescricao = $"[{ocorrencia.Key}] - {ocorrencia.Value}";
                documentoPagamento.ErrosPagamento.Add(erroComDescricao);
            }
        }

        documentoPagamento.JsonRetornoApi = sucessoConsultaGuiasCodigoDeBarras.JsonRetorno;
        documentoPagamento.DataPagamento = ObterDataPagamento(sucessoConsultaGuiasCodigoDeBarras.dataPagamento);
        documentoPagamento.AutenticacaoPagamento = sucessoConsultaGuiasCodigoDeBarras.codigoAutenticacaoPagamento;
        documentoPagamento.MensagemPagamento =
            ocorrencia.Value != null ? $"[{ocorrencia.Key}] - {ocorrencia.Value}" : String.Empty;
    }

    private void PreencherDadosConsultaBoleto(RetornoConsultaSucessoPagBbBoletoV10 sucessoConsultaBoleto,
        DocumentoPagamento documentoPagamento)
    {
        // Boleto query results follow the same rules. A state that the table maps to neither
        // Rejeitado nor Estorno adds no error text and sets only the message.
        documentoPagamento.SituacaoPagamento = ObterSituacaoDePagamento(sucessoConsultaBoleto.estadoPagamento);
        var ocorrencia = _tabelaOcorrenciaPagamento.ObterOcorrenciaPor(sucessoConsultaBoleto.estadoPagamento);

        if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado ||
            documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Estorno)
        {
            sucessoConsultaBoleto.listaDevolucao.ForEach(d =>
            {
                var erroDetalhado = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(d.codigoMotivo).Value;
                documentoPagamento.ErrosPagamento.Add(erroDetalhado);
            });

            if (!sucessoConsultaBoleto.listaDevolucao.Any() && ocorrencia.Value != null)
            {
                var erroComDescricao = $"[{ocorrencia.Key}] - {ocorrencia.Value}";
                documentoPagamento.ErrosPagamento.Add(erroComDescricao);
            }
        }

        documentoPagamento.JsonRetornoApi = sucessoConsultaBoleto.JsonRetorno;
        documentoPagamento.DataPagamento = ObterDataPagamento(sucessoConsultaBoleto.dataPagamento);
        documentoPagamento.AutenticacaoPagamento = sucessoConsultaBoleto.codigoAutenticacaoPagamento;
        documentoPagamento.MensagemPagamento =
            ocorrencia.Value != null ? $"[{ocorrencia.Key}] - {ocorrencia.Value}" : String.Empty;
    }

    private void PreencherDadosConsultaTransferencia(RetornoConsultaSucessoPagBbTransferenciaV10 sucessoConsultaTransferencia,
        DocumentoPagamento documentoPagamento)
    {
        // Transfer queries fill the same fields. ConsultaTransferencias skips Liquidado documents,
        // so a liquidated transfer keeps the date, authentication and message from the query that
        // liquidated it.
        documentoPagamento.SituacaoPagamento = ObterSituacaoDePagamento(sucessoConsultaTransferencia.estadoPagamento);
        var ocorrencia = _tabelaOcorrenciaPagamento.ObterOcorrenciaPor(sucessoConsultaTransferencia.estadoPagamento);

        if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado ||
            documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Estorno)
        {
            sucessoConsultaTransferencia.listaDevolucao.ForEach(d =>
            {
                // Here the motive's code and description are combined as "[code] - description",
                // unlike the other query fillers.
                var erro = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(d.codigoMotivo);
                var erroDetalhado = $"[{erro.Key}] - {erro.Value}";
                documentoPagamento.ErrosPagamento.Add(erroDetalhado);
            });

            if (!sucessoConsultaTransferencia.listaDevolucao.Any() && ocorrencia.Value != null)
            {
                var erroComDescricao = $"[{ocorrencia.Key}] - {ocorrencia.Value}";
                documentoPagamento.ErrosPagamento.Add(erroComDescricao);
            }
        }

        documentoPagamento.JsonRetornoApi = sucessoConsultaTransferencia.JsonRetorno;
        documentoPagamento.DataPagamento = ObterDataPagamento(sucessoConsultaTransferencia.dataPagamento);
        documentoPagamento.AutenticacaoPagamento = sucessoConsultaTransferencia.codigoAutenticacaoPagamento;
        documentoPagamento.MensagemPagamento =
            ocorrencia.Value != null ? $"[{ocorrencia.Key}] - {ocorrencia.Value}" : String.Empty;
    }

    /// <summary>
    /// Reverses the leading-zero removal done when sending. For example, "5032024" is padded to
    /// "05032024", which is 5 March 2024. A value that does not parse gives DateTime.MinValue, and
    /// a null value throws.
    /// </summary>
    private DateTime ObterDataPagamento(string data)
    {
        var dataFormatada = data.PadLeft(8, '0');

        // Parsing uses the invariant culture and the exact day-month-year layout. For example,
        // "31022024" (31 February) fails and gives DateTime.MinValue.
        if (DateTime.TryParseExact(dataFormatada, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None,
            out var dataPagamento))
        {
            return dataPagamento;
        }

        return DateTime.MinValue;
    }

    /// <summary>
    /// The table value is cast straight to the enum, so the table must hold valid
    /// SituacaoDaOcorrenciaEnum numbers.
    /// </summary>
    private SituacaoDaOcorrenciaEnum ObterSituacaoDePagamento(string estadoPagamento)
    {
        return (SituacaoDaOcorrenciaEnum)_tabelaOcorrenciaPagamento.ObterSituacaoDasOcorrenciaPor(estadoPagamento).Value;
    }

    /// <summary>
    /// Sends a GET with no body. The raw result goes straight to ConverteRetornoEmResposta, which
    /// casts it to IRestResponse.
    /// </summary>
    private object ConsultaPagamento<T>(string urlComplemento)
    {
        var retornoConsultaPagamento = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, urlComplemento);
        return ConverteRetornoEmResposta<T>(retornoConsultaPagamento);
    }

    /// <summary>
    /// Maps the payment type to the resource segment of the status URL. TED and ordinary transfers
    /// share "transferencias". Collection and tax documents are further split by their bank form.
    /// </summary>
    private string ObterUrlComplementoPor(DocumentoPagamento documentoPagamento)
    {
        switch (documentoPagamento.TipoPagamento)
        {
            case EnumTipoPagamentoOnline.PagamentoTransferencia:
            case EnumTipoPagamentoOnline.PagamentoTed:
                return "transferencias";
            case EnumTipoPagamentoOnline.TransferenciaPix:
                return "pix";
            case EnumTipoPagamentoOnline.PagamentoBoleto:
                return "boletos";
            case EnumTipoPagamentoOnline.PagamentoArrecadacao:
                return ObterUrlComplementoPagamentoArrecadacao(documentoPagamento);
            case EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras:
                return ObterUrlComplementoTributosSemCodigoDeBarras(documentoPagamento);
            default:
                throw new Exception(
                    $"Tipo {documentoPagamento.TipoPagamento.GetDescription()} de pagamento não compatível para o layout");
        }
    }

    private string ObterUrlComplementoPagamentoArrecadacao(
        DocumentoPagamento documentoPagamento)
    {
        // Every collection form except TributoGru maps to "guias-codigo-barras".
        switch (documentoPagamento.FormaDePagamentoBanco)
        {
            case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGru:
                return "gru";
            default:
                return "guias-codigo-barras";
        }
    }

    private string ObterUrlComplementoTributosSemCodigoDeBarras(
        DocumentoPagamento documentoPagamento)
    {
        // Only GPS and DARF have a path here. The tax query methods select exactly these two forms
        // before calling this method.
        switch (documentoPagamento.FormaDePagamentoBanco)
        {
            case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps:
                return "gps";
            case EnumFormaDePagamentoBancoPadraoConsolidado.TributoDarfNormal:
                return "darf-preto";
            default:
                throw new Exception(
                    $"Forma [{documentoPagamento.FormaDePagamentoBanco.GetDescription()}] de pagamento não implementada para layout");
        }
    }

    private void CancelarLotePagamento(List<DocumentoPagamento> docsPagamento)
    {
        // All cancellable documents go in a single request, without the per-type splitting used
        // for sends. An empty selection sends nothing.
        var pagamentosParaCancelar = ObterDocumentosParaCancelamento(docsPagamento);
        if (!pagamentosParaCancelar.Any()) return;

        // The header and the debit account come from the first selected document.
        var objCorpo = ObterCorpoCancelamento(pagamentosParaCancelar);
        const string complementoUrl = "cancelar-pagamentos";

        // Posts to cancelar-pagamentos. The answer lists each payment with its cancellation
        // indicator, which PreencherDadosDaRespostaCancelamento reads.
        EnviarCancelamento<RetornoCancelamentoPagBbV10>(objCorpo, pagamentosParaCancelar, complementoUrl);
    }

    private JsonObject ObterCorpoCancelamento(List<DocumentoPagamento> pagamentosParaCancelar)
    {
        // The fallback document only matters for an empty list. Both callers stop before building
        // a body in that case.
        var documento = pagamentosParaCancelar.FirstOrDefault() ?? new DocumentoPagamento();
        var objCorpo = new JsonObject { ["numeroRequisicao"] = documento.SequencialPagamentoOnline };
        PreencherCorpoCancelamento(objCorpo, documento, pagamentosParaCancelar);
        return objCorpo;
    }

    /// <summary>
    /// Filters by the same types ValidaFormaDePagamento accepts. On the send path validation has
    /// already run, so every document is selected. The filter matters for the preview, which skips
    /// validation.
    /// </summary>
    private static List<DocumentoPagamento> ObterDocumentosParaCancelamento(List<DocumentoPagamento> docsPagamento)
    {
        var tipoPagamento = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTed,
            EnumTipoPagamentoOnline.PagamentoTransferencia,
            EnumTipoPagamentoOnline.TransferenciaPix,
            EnumTipoPagamentoOnline.PagamentoBoleto,
            EnumTipoPagamentoOnline.PagamentoArrecadacao,
            EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras,
            EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras
        };

        return docsPagamento.Where(c => tipoPagamento.Contains(c.TipoPagamento)).ToList();
    }

    private void EnviarLoteTransferencia(List<DocumentoPagamento> docsPagamento)
    {
        // Transfers and TEDs are sent first. Each chunk is isolated, so a failing chunk leaves the
        // others running.
        ObterRequisicoesTransferencia(docsPagamento).ForEach(requisicao => EnviarRequisicaoIsolada(requisicao, EnviarRequisicaoTransferencia));
    }

    private List<List<DocumentoPagamento>> ObterRequisicoesTransferencia(List<DocumentoPagamento> docsPagamento)
    {
        var tipoPagamentoTransferencia = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTed,
            EnumTipoPagamentoOnline.PagamentoTransferencia
        };

        // TED and ordinary transfer documents travel in the same lots.
        // DividirTransferenciasEmRequisicoes then separates them by payment purpose, not by type.
        var documentoTransferencias =
            docsPagamento.Where(c => tipoPagamentoTransferencia.Contains(c.TipoPagamento)).ToList();

        return DividirTransferenciasEmRequisicoes(documentoTransferencias);
    }

    private void EnviarRequisicaoTransferencia(List<DocumentoPagamento> documentoTransferencias)
    {
        var objCorpo = ObterCorpoTransferencia(documentoTransferencias);
        // Posts to lotes-transferencias and reads the answer with the transfer success type.
        const string urlComplemento = "lotes-transferencias";
        EnviarPagamentos<RetornoSucessoPagBbTransferenciaV10>(objCorpo, documentoTransferencias, urlComplemento);
    }

    private JsonObject ObterCorpoTransferencia(List<DocumentoPagamento> documentoTransferencias)
    {
        var documento = documentoTransferencias.First();
        var objCorpo = new JsonObject { ["numeroRequisicao"] = documento.SequencialPagamentoOnline };
        // PreencherDadosContaDebito adds tipoPagamento from this first document. Because documents
        // are grouped by purpose before chunking, every item in the chunk has that same value.
        PreencherDadosContaDebito(objCorpo, documento);
        PreencherDadosTransferencias(objCorpo, documentoTransferencias);
        return objCorpo;
    }

    private List<List<DocumentoPagamento>> DividirTransferenciasEmRequisicoes(
        List<DocumentoPagamento> documentoTransferencias)
    {
        // Each transfer body has one "tipoPagamento", taken from the first document of the chunk.
        // Documents are therefore grouped by that value before being chunked. For example, 400
        // supplier transfers plus 10 salary transfers become requests of 320, 80 and 10.
        return documentoTransferencias.GroupBy(ObterTipoDePgamento)
            .SelectMany(grupo =>
                DividirEmRequisicoes(grupo.ToList(), LimiteDeTransferenciasPorRequisicao))
            .ToList();
    }

    /// <summary>
    /// A failure in one request is turned into an error on that request's documents only. The
    /// remaining requests and lots are still sent.
    /// </summary>
    private static void EnviarRequisicaoIsolada(List<DocumentoPagamento> documentosDaRequisicao,
        Action<List<DocumentoPagamento>> enviarRequisicao)
    {
        try
        {
            enviarRequisicao(documentosDaRequisicao);
        }
        catch (Exception ex)
        {
            // The exception message goes to every document of the failed request, so none of them
            // stays without an outcome.
            documentosDaRequisicao.ForEach(c => c.ErrosPagamento.Add(ex.Message));
        }
    }

    /// <summary>
    /// Splits documents into consecutive chunks of at most limitePorRequisicao, keeping their
    /// order. For example, 450 documents with a limit of 200 give chunks of 200, 200 and 50, at
    /// positions 0–199, 200–399 and 400–449. An empty list gives no chunks, so the caller sends no
    /// request.
    /// </summary>
    private static List<List<DocumentoPagamento>> DividirEmRequisicoes(List<DocumentoPagamento> documentos,
        int limitePorRequisicao)
    {
        // Each document's position divided by the limit gives its chunk number. With a limit of
        // 200, positions 199 and 200 give 0 and 1. LINQ GroupBy keeps first-seen order, so chunks
        // and the documents inside them stay in input order.
        return documentos
            .Select((documento, posicao) => new { documento, posicao })
            .GroupBy(c => c.posicao / limitePorRequisicao)
            .Select(grupo => grupo.Select(c => c.documento).ToList())
            .ToList();
    }

    private void PreencherCorpoCancelamento(JsonObject objCorpo, DocumentoPagamento documento,
        IEnumerable<DocumentoPagamento> documentoTransferencias)
    {
        // The debit account comes from the first document, so every document in the request is
        // assumed to share it.
        var identificacaoDaContaCorrente = documento.ContaSacado;
        // Agency and account are cut at the first "-", so "1234-5" sends "1234". The check digit
        // comes from ObterDigitoDaConta.
        objCorpo.Add("agenciaDebito", identificacaoDaContaCorrente.NumeroDaAgencia.Split('-')[0]);
        objCorpo.Add("contaCorrenteDebito", identificacaoDaContaCorrente.NumeroDaConta.Split('-')[0]);
        objCorpo.Add("digitoVerificadorContaCorrente", ObterDigitoDaConta(identificacaoDaContaCorrente));
        PreencherDadosPagamentosCancelamento(objCorpo, documentoTransferencias);
    }

    private void PreencherDadosPagamentosCancelamento(JsonObject objCorpo,
        IEnumerable<DocumentoPagamento> documentoTransferencias)
    {
        // Each cancellation item carries only the protocol stored when the payment was accepted.
        // PreencherDadosDaRespostaCancelamento matches the answer on that same value.
        var pagamentos = documentoTransferencias.Select(docTransferencia => new JsonObject
            {
                { "codigoPagamento", docTransferencia.ProtocoloPagamentoOnline }
            })
            .ToList();

        objCorpo.Add("listaPagamentos", pagamentos);
    }

    private void EnviarLoteTransferenciaPix(List<DocumentoPagamento> docsPagamento)
    {
        // Pix lots go second, after ordinary transfers, and are chunked the same way.
        ObterRequisicoesTransferenciaPix(docsPagamento).ForEach(requisicao => EnviarRequisicaoIsolada(requisicao, EnviarRequisicaoTransferenciaPix));
    }

    private List<List<DocumentoPagamento>> ObterRequisicoesTransferenciaPix(List<DocumentoPagamento> docsPagamento)
    {
        var tipoPagamentoTransferencia = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.TransferenciaPix
        };

        var documentoTransferencias =
            docsPagamento.Where(c => tipoPagamentoTransferencia.Contains(c.TipoPagamento)).ToList();

        // Pix documents are also grouped by FinalidadeDocTed before chunking, because the Pix
        // header gets its tipoPagamento from PreencherDadosContaDebito as well.
        return DividirTransferenciasEmRequisicoes(documentoTransferencias);
    }

    private void EnviarRequisicaoTransferenciaPix(List<DocumentoPagamento> documentoTransferencias)
    {
        var objCorpo = ObterCorpoTransferenciaPix(documentoTransferencias);
        const string urlComplemento = "lotes-transferencias-pix";
        // Posts to lotes-transferencias-pix. The answer shares the transfer success type, so it is
        // matched back through CondicaoDocumentoTransferencia.
        EnviarPagamentos<RetornoSucessoPagBbTransferenciaV10>(objCorpo, documentoTransferencias, urlComplemento);
    }

    private JsonObject ObterCorpoTransferenciaPix(List<DocumentoPagamento> documentoTransferencias)
    {
        var documento = documentoTransferencias.First();
        var objCorpo = new JsonObject { ["numeroRequisicao"] = documento.SequencialPagamentoOnline };
        PreencherDadosContaDebito(objCorpo, documento);
        PreencherDadosTransferenciasPix(objCorpo, documentoTransferencias);
        return objCorpo;
    }

    /// <summary>
    /// Only documents the bank just accepted in this request qualify: state Agendado and movement
    /// InclusaoDePagamento. When none qualify, no release request is sent.
    /// </summary>
    private void LiberarRequisicaoCasoNecessario(List<DocumentoPagamento> documentosDaRequisicao)
    {
        // Documents rejected in the answer, or carrying another movement instruction, are left
        // out. A document with no item in the send answer keeps its earlier state, so it qualifies
        // only if it was already Agendado.
        var documentosNaoEncaminhados = documentosDaRequisicao.Where(c =>
            c.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Agendado &&
            c.InstrucaoMovimentoRemessa == EnumCodigosDoMovimentoGenerico.InclusaoDePagamento).ToList();

        if (!documentosNaoEncaminhados.Any())
            return;

        const string urlComplemento = "liberar-pagamentos";
        // The release always sends indicadorFloat "S".
        const string indicadorFloat = "S";
        // The release uses the numeroRequisicao of the lot just sent, so it targets that whole
        // request.
        var objCorpo = new JsonObject
        {
            ["numeroRequisicao"] = documentosDaRequisicao.First().SequencialPagamentoOnline,
            ["indicadorFloat"] = indicadorFloat
        };
        // Only the qualifying documents can receive errors from the release answer.
        EnviarLiberacaoPagamento<RetornoSucessoPagBbLiberarPagamento>(objCorpo, urlComplemento,
            documentosNaoEncaminhados);
    }

    private void EnviarLiberacaoPagamento<T>(JsonObject objCorpo, string urlComplemento,
        List<DocumentoPagamento> documentosPagamento)
    {
        // The release answer only adds errors. Documents keep the Agendado state set by the send.
        var retornoLiberarPagamento = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, urlComplemento);
        var respostaLiberarPagamento = ConverteRetornoEmResposta<T>(retornoLiberarPagamento);
        switch (respostaLiberarPagamento)
        {
            case RetornoSucessoPagBbLiberarPagamento:
                return;
            case RetornoErroSisPagBbV10 erro:
                // A 401 renews the token and resends the same release body once, guarded by the
                // same retry flag as the send.
                if (erro.ErroToken && !_repetindoAposRenovarToken)
                {
                    PagamentoOnline.ValidadeToken = DateTime.MinValue;
                    var mensagemToken = ObterEPreencherTokenSeNecessario();

                    if (string.IsNullOrEmpty(mensagemToken))
                    {
                        PreencherDadosParaComunicacao();
                        _repetindoAposRenovarToken = true;
                        try
                        {
                            EnviarLiberacaoPagamento<T>(objCorpo, urlComplemento, documentosPagamento);
                        }
                        finally
                        {
                            _repetindoAposRenovarToken = false;
                        }
                    }
                    else
                    {
                        // When the token cannot be renewed, its message is added to each
                        // qualifying document.
                        documentosPagamento.ForEach(c => c.ErrosPagamento.Add(mensagemToken));
                    }
                }
                else if (erro.Erros != null && erro.Erros.Any())
                {
                    erro.Erros.ForEach(erroCampo =>
                    {
                        // Field errors with a code read like "[code:occurrence] - message".
                        // Without a field code, the top-level error code is used instead.
                        var erroComDescricao = !String.IsNullOrEmpty(erroCampo.codigo)
                            ? $"[{erroCampo.codigo}:{erroCampo.ocorrencia}] - {erroCampo.mensagem}"
                            : $"[{erro.codigo}] - {erroCampo.mensagem}";

                        documentosPagamento.ForEach(c => c.ErrosPagamento.Add(erroComDescricao));
                    });
                }
                else
                {
                    // Without field errors, the top-level code and message become one text on each
                    // document.
                    var erroComDescricao = $"{erro.codigo} - {erro.message}";
                    documentosPagamento.ForEach(c => c.ErrosPagamento.Add(erroComDescricao));
                }

                break;
        }
    }

    private void EnviarCancelamento<T>(JsonObject objCorpo, List<DocumentoPagamento> documentoPagamentos,
        string complementoUrl)
    {
        // The cancellation body is posted once. After a 401 and a successful renewal, the whole
        // method runs again with the same body.
        var retornoPagamento = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, complementoUrl);
        // A response that is not an IRestResponse yields an empty recorded body.
        var jsonRetorno = (retornoPagamento as IRestResponse)?.Content ?? string.Empty;
        var respostaPagamento = ConverteRetornoEmResposta<T>(retornoPagamento);
        // The sent body and raw answer are recorded on every document before interpretation, so
        // they survive an exception below.
        documentoPagamentos.ForEach(d =>
        {
            d.JsonEnviadoNaApi = objCorpo.ToString();
            d.JsonRetornoApi = jsonRetorno;
        });

        try
        {
            switch (respostaPagamento)
            {
                case RetornoCancelamentoPagBbV10 sucessoCancelamento:
                    PreencherDadosDaRespostaCancelamento(documentoPagamentos, sucessoCancelamento);
                    break;
                case RetornoErroSisPagBbV10 erro:
                    if (erro.ErroToken && !_repetindoAposRenovarToken)
                    {
                        PagamentoOnline.ValidadeToken = DateTime.MinValue;
                        var mensagemToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(mensagemToken))
                        {
                            PreencherDadosParaComunicacao();
                            _repetindoAposRenovarToken = true;
                            try
                            {
                                // The nested call records the JSON again and applies the
                                // cancellation results, and this outer call then ends.
                                EnviarCancelamento<T>(objCorpo, documentoPagamentos, complementoUrl);
                            }
                            finally
                            {
                                _repetindoAposRenovarToken = false;
                            }
                        }
                        else
                        {
                            documentoPagamentos.ForEach(c =>
                            {
                                c.ErrosPagamento.Add(mensagemToken);
                            });
                        }
                    }
                    else if (erro.Erros != null && erro.Erros.Any())
                    {
                        erro.Erros.ForEach(erroCampo =>
                        {
                            // Field errors read as "status - [field code- message: Ocorrencia:n]",
                            // or "[status - message]" when the field has no code. Every document
                            // receives every text.
                            var erroComDescricao = !String.IsNullOrEmpty(erroCampo.codigo)
                                ? $"{erro.codigo} - [{erroCampo.codigo}- {erroCampo.mensagem}: Ocorrencia:{erroCampo.ocorrencia}]"
                                : $"[{erro.codigo} - {erroCampo.mensagem}]";

                            documentoPagamentos.ForEach(c =>
                            {
                                c.ErrosPagamento.Add(erroComDescricao);
                            });
                        });
                    }
                    else
                    {
                        var erroComDescricao = $"{erro.codigo} - {erro.message}";
                        documentoPagamentos.ForEach(c =>
                        {
                            c.ErrosPagamento.Add(erroComDescricao);
                        });
                    }

                    break;
            }
        }
        catch
        {
            // The unwrapped raw answer is copied to each source document before the exception
            // continues. CancelarLotePagamento does not catch it.
            documentoPagamentos.ForEach(d =>
                PreencherJsonRetornoNaOrigem(d, ObterConteudoContent(jsonRetorno)));
            throw;
        }
    }

    private void PreencherDadosDaRespostaCancelamento(List<DocumentoPagamento> documentoTransferencias,
        RetornoCancelamentoPagBbV10 respostaCancelamento)
    {
        // Cancellation results are matched by protocol. "N" keeps the state and records the bank's
        // payment and cancellation states as an error. Any other indicator marks the document
        // Cancelado.
        foreach (var pagamento in respostaCancelamento.Pagamentos)
        {
            // The bank's payment code is turned into text and compared with the stored protocol.
            // Unmatched items are skipped, and documents with no item keep their state.
            var documento = documentoTransferencias.FirstOrDefault(c =>
                c.ProtocoloPagamentoOnline == pagamento.CodigoPagamento.ToString());

            if (documento == null)
            {
                continue;
            }

            if (pagamento.IndicadorCancelamento == "N")
            {
                // The refusal text combines the bank's payment state and cancellation state.
                documento.ErrosPagamento.Add($"{pagamento.EstadoPagamento} - {pagamento.EstadoCancelamento}");
            }
            else
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Cancelado;
        }
    }

    private void EnviarPagamentos<T>(JsonObject objCorpo, List<DocumentoPagamento> documentoPagamentos,
        string complementoUrl)
    {
        // One POST is made per chunk. The raw content is read from the IRestResponse before
        // conversion, so it can be recorded whatever the conversion returns.
        var retornoPagamento = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, complementoUrl);
        var jsonRetorno = (retornoPagamento as IRestResponse)?.Content ?? string.Empty;
        var respostaPagamento = ConverteRetornoEmResposta<T>(retornoPagamento);
        // The sent body and the raw response are written to every document before the response is
        // interpreted. They stay recorded even when interpretation throws.
        documentoPagamentos.ForEach(d =>
        {
            d.JsonEnviadoNaApi = objCorpo.ToString();
            d.JsonRetornoApi = jsonRetorno;
        });

        try
        {
            // Each success type has its own filler. A success type not listed here leaves the
            // documents unchanged but still reaches the release step below.
            switch (respostaPagamento)
            {
                case RetornoSucessoPagBbTransferenciaV10 transferenciaResposta:
                    PreencherDadosDaRespostaTrensferencia(documentoPagamentos, transferenciaResposta);
                    break;
                case RetornoSucessoPagBbBoletoV10 sucessoBoleto:
                    PreencherDadosDaRespostaBoleto(documentoPagamentos, sucessoBoleto);
                    break;
                case RetornoSucessoPagBbGuiasCodigoDeBarrasV10 sucessoGuiasCodigoDeBarras:
                    PreencherDadosDaRespostaGuiasCodigoDeBrras(documentoPagamentos, sucessoGuiasCodigoDeBarras);
                    break;
                case RetornoSucessoPagBbDarfNormalV10 sucessoDarfNormal:
                    PreencherDadosDaRespostaDarfNormal(documentoPagamentos, sucessoDarfNormal);
                    break;
                case RetornoSucessoPagBbGpsV10 sucessoGps:
                    PreencherDadosDaRespostaGps(documentoPagamentos, sucessoGps);
                    break;
                case RetornoSucessoPagBbGruV10 sucessoGru:
                    PreencherDadosDaRespostaGru(documentoPagamentos, sucessoGru);
                    break;
                case RetornoErroSisPagBbV10 erro:
                    // A 401 triggers a new token and resends the same body only when the token
                    // came back without error. Otherwise the token message becomes each document's
                    // error.
                    if (erro.ErroToken && !_repetindoAposRenovarToken)
                    {
                        PagamentoOnline.ValidadeToken = DateTime.MinValue;
                        var mensagemToken = ObterEPreencherTokenSeNecessario();

                        if (string.IsNullOrEmpty(mensagemToken))
                        {
                            PreencherDadosParaComunicacao();
                            _repetindoAposRenovarToken = true;
                            try
                            {
                                // The nested call records the JSON, fills the results and releases
                                // on its own. Back in this call, respostaPagamento is still the
                                // 401 error, so the check after the try returns and no second
                                // release is sent.
                                EnviarPagamentos<T>(objCorpo, documentoPagamentos, complementoUrl);
                            }
                            finally
                            {
                                _repetindoAposRenovarToken = false;
                            }
                        }
                        else
                        {
                            documentoPagamentos.ForEach(c =>
                            {
                                c.ErrosPagamento.Add(mensagemToken);
                            });
                        }
                    }
                    else if (erro.Erros != null && erro.Erros.Any())
                    {
                        erro.Erros.ForEach(erroCampo =>
                        {
                            // Uses the same text format as cancellations. Each field error is
                            // added to every document of the chunk.
                            var erroComDescricao = !String.IsNullOrEmpty(erroCampo.codigo)
                                ? $"{erro.codigo} - [{erroCampo.codigo}- {erroCampo.mensagem}: Ocorrencia:{erroCampo.ocorrencia}]"
                                : $"[{erro.codigo} - {erroCampo.mensagem}]";

                            documentoPagamentos.ForEach(c =>
                            {
                                c.ErrosPagamento.Add(erroComDescricao);
                            });
                        });
                    }
                    else
                    {
                        // Without field errors the text is the HTTP status followed by the
                        // message. For example, a 500 with a plain-text body reads "500 - body
                        // text".
                        var erroComDescricao = $"{erro.codigo} - {erro.message}";
                        documentoPagamentos.ForEach(c =>
                        {
                            c.ErrosPagamento.Add(erroComDescricao);
                        });
                    }

                    break;
            }
        }
        catch
        {
            // On an exception the unwrapped response is also copied to each source document, then
            // the exception is rethrown so EnviarRequisicaoIsolada records it as an error.
            documentoPagamentos.ForEach(d =>
                PreencherJsonRetornoNaOrigem(d, ObterConteudoContent(jsonRetorno)));
            throw;
        }

        // Release is attempted only after a response that was not an error.
        if (respostaPagamento is RetornoErroSisPagBbV10)
            return;

        // Runs after the per-document results are applied, because release selects documents by
        // the Agendado state those results set.
        LiberarRequisicaoCasoNecessario(documentoPagamentos);
    }

    private void PreencherDadosDaRespostaGps(List<DocumentoPagamento> documentoPagamentos, RetornoSucessoPagBbGpsV10 sucessoGps)
    {
        foreach (var lancamento in sucessoGps.lancamentos)
        {
            // GPS answer items are matched to documents by exact SeuNumero. With duplicate
            // SeuNumero values, only the first document receives the item.
            var documento =
                documentoPagamentos.FirstOrDefault(c => c.SeuNumero == lancamento.codigoSeuDocumento);

            if (documento == null)
            {
                continue;
            }

            // Any code in the item's error list marks the document Rejeitado, with one text per
            // code. An item without errors stores the bank identifier and marks the document
            // Agendado.
            if (lancamento.erros.Any())
            {
                lancamento.erros.ForEach(codigo =>
                {
                    var erro = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(codigo);
                    var info = $"{erro.Key}-{erro.Value}";
                    documento.ErrosPagamento.Add(info);
                });
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
            }
            else
            {
                // The bank identifier becomes the protocol used later in the "gps/{protocol}"
                // status path and in cancellation.
                documento.ProtocoloPagamentoOnline = lancamento.codigoIdentificadorPagamento;
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
            }
        }
    }

    private void PreencherDadosDaRespostaDarfNormal(List<DocumentoPagamento> documentoPagamentos,
        RetornoSucessoPagBbDarfNormalV10 sucessoDarfNormal)
    {
        foreach (var lancamento in sucessoDarfNormal.lancamentos)
        {
            // DARF answer items are matched the same way, by exact SeuNumero against
            // codigoSeuDocumento.
            var documento =
                documentoPagamentos.FirstOrDefault(c => c.SeuNumero == lancamento.codigoSeuDocumento);

            if (documento == null)
            {
                continue;
            }

            if (lancamento.erros.Any())
            {
                // Each error code adds "code-description". The document ends Rejeitado whether one
                // or several codes are returned.
                lancamento.erros.ForEach(codigo =>
                {
                    var erro = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(codigo);
                    var info = $"{erro.Key}-{erro.Value}";
                    documento.ErrosPagamento.Add(info);
                    documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
                });
            }
            else
            {
                documento.ProtocoloPagamentoOnline = lancamento.codigoIdentificadorPagamento;
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
            }
        }
    }

    private void PreencherDadosDaRespostaGuiasCodigoDeBrras(List<DocumentoPagamento> documentoPagamentos,
        RetornoSucessoPagBbGuiasCodigoDeBarrasV10 sucessoGuiasCodigoDeBarras)
    {
        foreach (var lancamento in sucessoGuiasCodigoDeBarras.lancamentos)
        {
            // Guide answers are matched by SeuNumero. An item with errors sets Rejeitado.
            // Otherwise the returned identifier and Agendado are stored, which makes the document
            // eligible for release.
            var documento =
                documentoPagamentos.FirstOrDefault(c => c.SeuNumero == lancamento.codigoSeuDocumento);

            if (documento == null)
            {
                continue;
            }

            if (lancamento.erros.Any())
            {
                lancamento.erros.ForEach(codigo =>
                {
                    var erro = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(codigo);
                    var info = $"{erro.Key}-{erro.Value}";
                    documento.ErrosPagamento.Add(info);
                });
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
            }
            else
            {
                documento.ProtocoloPagamentoOnline = lancamento.codigoIdentificadorPagamento;
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
            }
        }
    }

    private void PreencherDadosDaRespostaBoleto(List<DocumentoPagamento> documentosBoletos, RetornoSucessoPagBbBoletoV10 sucessoBoleto)
    {
        foreach (var lancamento in sucessoBoleto.lancamentos)
        {
            // Boleto answers follow the same rule. For example, three boletos answered with errors
            // on the second only leave documents 1 and 3 Agendado with protocols, and document 2
            // Rejeitado.
            var documento =
                documentosBoletos.FirstOrDefault(c => c.SeuNumero == lancamento.codigoSeuDocumento);

            if (documento == null)
            {
                continue;
            }

            if (lancamento.erros.Any())
            {
                lancamento.erros.ForEach(codigo =>
                {
                    var erro = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(codigo);
                    var info = $"{erro.Key}-{erro.Value}";
                    documento.ErrosPagamento.Add(info);
                });
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
            }
            else
            {
                documento.ProtocoloPagamentoOnline = lancamento.codigoIdentificadorPagamento;
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
            }
        }
    }

    private void PreencherDadosDaRespostaTrensferencia(List<DocumentoPagamento> documentoTransferencias,
        RetornoSucessoPagBbTransferenciaV10 transferenciaResposta)
    {
        // Response items that match no document are skipped. Documents that receive no item keep
        // their previous state.
        foreach (var transferencia in transferenciaResposta.transferencias)
        {
            // Matching uses CondicaoDocumentoTransferencia because the request carried only the
            // digits of SeuNumero.
            var documento =
                documentoTransferencias.FirstOrDefault(c => CondicaoDocumentoTransferencia(c, transferencia));

            if (documento == null)
            {
                continue;
            }

            if (transferencia.erros.Any())
            {
                // Every error code is looked up in the error table and added as
                // "code-description".
                transferencia.erros.ForEach(codigo =>
                {
                    var erro = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(codigo);
                    var info = $"{erro.Key}-{erro.Value}";
                    documento.ErrosPagamento.Add(info);
                });
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
            }
            else
            {
                // Prefers identificadorTransferencia and falls back to identificadorPagamento. The
                // value stored here is the protocol later used in the status URL and in
                // cancellation.
                documento.ProtocoloPagamentoOnline =
                    string.IsNullOrEmpty(transferencia.identificadorTransferencia)
                        ? transferencia.identificadorPagamento
                        : transferencia.identificadorTransferencia;
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
            }
        }
    }

    /// <summary>
    /// Bank responses are matched back to documents by documentoDebito. The request sent only the
    /// digits of SeuNumero. A "TEC" or "TPC" prefix is therefore re-added before comparing, so
    /// "TEC123" matches documentoDebito 123. Any other SeuNumero is compared by its digits only.
    /// </summary>
    private static bool CondicaoDocumentoTransferencia(DocumentoPagamento documentoPagamento,
        Transferencia transferencia)
    {
        if (documentoPagamento.SeuNumero.StartsWith("TEC"))
            return documentoPagamento.SeuNumero == $"TEC{transferencia.documentoDebito}";
        if (documentoPagamento.SeuNumero.StartsWith("TPC"))
            return documentoPagamento.SeuNumero == $"TPC{transferencia.documentoDebito}";
        return documentoPagamento.SeuNumero.SomenteNumeros() == transferencia.documentoDebito.ToString();
    }

    private void PreencherDadosTransferencias(JsonObject objCorpo,
        IEnumerable<DocumentoPagamento> documentoTransferencias)
    {
        var listaTransferencias = new List<object>();

        foreach (var docTransferencia in documentoTransferencias)
        {
            // ObterTransferencias builds the credit, beneficiary, date, amount and debit-document
            // fields, and the purpose codes are appended after it.
            var transferencias = ObterTransferencias(docTransferencia);

            // A TED purpose code is added only when credit and debit banks differ. "10" is used
            // for TedOutraTitularidade and the DOC purpose for DocTed.
            if (!EhTransferenciaMesmoBanco(docTransferencia) &&
                docTransferencia.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade)
                transferencias.Add("codigoFinalidadeTED", "10");

            if (!EhTransferenciaMesmoBanco(docTransferencia) &&
                docTransferencia.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.DocTed)
                transferencias.Add("codigoFinalidadeDOC", ObterFinalidadeDoc(docTransferencia));

            listaTransferencias.Add(transferencias);
        }

        // Both transfer and Pix bodies put their items under "listaTransferencias".
        objCorpo.Add("listaTransferencias", listaTransferencias);
    }

    private void PreencherDadosTransferenciasPix(JsonObject objCorpo,
        IEnumerable<DocumentoPagamento> documentoTransferenciasPix)
    {
        var listaTransferencias = new List<object>();

        foreach (var docTransferencia in documentoTransferenciasPix)
        {
            // Pix items get no purpose code. ObterTransferenciasPix describes the credit side
            // either by key or by bank details.
            var transferencias = ObterTransferenciasPix(docTransferencia);
            listaTransferencias.Add(transferencias);
        }

        objCorpo.Add("listaTransferencias", listaTransferencias);
    }

    /// <summary>
    /// Returns 1 for every document, and the argument is not read.
    /// </summary>
    private int ObterFinalidadeDoc(DocumentoPagamento docTransferencia)
    {
        return 1;
    }

    private bool EhTransferenciaMesmoBanco(DocumentoPagamento docTransferencia)
    {
        // ContaCedente is the credit account and ContaSacado the debit account. The bank codes are
        // compared as stored strings, so "001" and "001-9" count as different.
        return docTransferencia.ContaCedente.CodigoDoBanco == docTransferencia.ContaSacado.CodigoDoBanco;
    }

    private JsonObject ObterTransferencias(DocumentoPagamento docTransferencia)
    {
        var transferencias = new JsonObject();
        var identificadorDaContaCorrente = docTransferencia.ContaCedente;
        var numeroBankIspb = ObterBancoIspb(identificadorDaContaCorrente);

        // For ordinary transfers any ISPB found is preferred. The COMPE code is the fallback when
        // the bank lookup returns none.
        if (numeroBankIspb != null)
            transferencias.Add("numeroISPB", numeroBankIspb);
        else
            transferencias.Add("numeroCOMPE", docTransferencia.ContaCedente.CodigoDoBanco?.Split('-')[0]);

        // Agency and account go without their "-" suffix, and the check digit is sent separately.
        transferencias.Add("agenciaCredito", identificadorDaContaCorrente.NumeroDaAgencia.Split('-')[0]);
        transferencias.Add("contaCorrenteCredito", identificadorDaContaCorrente.NumeroDaConta.Split('-')[0]);
        transferencias.Add("digitoVerificadorContaCorrente", ObterDigitoDaConta(identificadorDaContaCorrente));
        // The field name (cpf or cnpj beneficiary) and the number both come from the third party
        // when InscricaoTerceiro is filled, and from the cedente otherwise.
        transferencias.Add(ObterTipoBeneficiario(docTransferencia), ObterInscricao(docTransferencia));
        transferencias.Add("dataTransferencia", ObterDataFormatada(docTransferencia.DataPagamento));
        transferencias.Add("valorTransferencia", docTransferencia.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
        // documentoDebito carries only the digits of SeuNumero, so "TEC123" sends "123".
        // CondicaoDocumentoTransferencia reverses this when matching the answer.
        transferencias.Add("documentoDebito", docTransferencia.SeuNumero.SomenteNumeros());
        return transferencias;
    }

    private JsonObject ObterTransferenciasPix(DocumentoPagamento docTransferencia)
    {
        var jsonTransferencia = new JsonObject();
        var identificadorDaContaCorrente = docTransferencia.ContaCedente;
        jsonTransferencia.Add("data", ObterDataFormatada(docTransferencia.DataPagamento));
        jsonTransferencia.Add("valor", docTransferencia.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
        jsonTransferencia.Add("documentoDebito", docTransferencia.SeuNumero.SomenteNumeros());
        jsonTransferencia.Add("formaIdentificacao", ObterFormaIniciacao(docTransferencia));

        // A non-empty key selects the key branch, and the key's own type then decides which single
        // identification field is added.
        if (!string.IsNullOrEmpty(docTransferencia.ContaCedente.ChavePix))
        {
            // A key type without a case here adds no identification field.
            switch (docTransferencia.ContaCedente.TipoChavePix)
            {
                case TipoChavePixEnum.ChaveTelefone:
                    var numero = docTransferencia.ContaCedente.ChavePix?.RemovaSimbolos()
                        .Replace("+", "");

                    // A 13-digit number is read as 2 country digits, 2 area digits and 9
                    // subscriber digits. For example, "5511987654321" gives "11" and "987654321".
                    // Other lengths are left-padded to 11 and split 2 + 9, so "987654321" gives
                    // "00" and "987654321".
                    if (numero?.Length == 13)
                    {
                        var ddi = numero.PadLeft(13, '0').Substring(2, 2);
                        var dddTelefone = numero.PadLeft(13, '0').Substring(4, 9);
                        jsonTransferencia.Add("dddTelefone", ddi);
                        jsonTransferencia.Add("telefone", dddTelefone);
                    }
                    else
                    {
                        // An 11-digit number without country code, such as "11987654321", gives
                        // "11" and "987654321". A number of 12 digits keeps only its first 11
                        // digits.
                        var ddi = (numero ?? "0").PadLeft(11, '0').Substring(0, 2);
                        var dddTelefone = (numero ?? "0").PadLeft(11, '0').Substring(2, 9);
                        jsonTransferencia.Add("dddTelefone", ddi);
                        jsonTransferencia.Add("telefone", dddTelefone);
                    }

                    break;
                case TipoChavePixEnum.ChaveEmail:
                    // Email keys are only trimmed, with no symbol removal.
                    jsonTransferencia.Add("email", docTransferencia.ContaCedente.ChavePix?.Trim());
                    break;
                case TipoChavePixEnum.ChaveCpfCnpj:
                    // Keys of up to 11 digits are sent as "cpf"; longer keys are sent as "cnpj".
                    var doc = docTransferencia.ContaCedente.ChavePix?.RemovaSimbolos()?.Trim().Length <= 11 ? "cpf" : "cnpj";
                    // The same cleaned key is sent as the value, so punctuation is removed before
                    // both the length test and the send.
                    jsonTransferencia.Add(doc, docTransferencia.ContaCedente.ChavePix?.RemovaSimbolos()?.Trim());
                    break;
                case TipoChavePixEnum.ChaveAleatoria:
                    // Random keys are sent trimmed, without symbol removal.
                    jsonTransferencia.Add("identificacaoAleatoria",
                        docTransferencia.ContaCedente.ChavePix?.Trim());
                    break;
            }
        }
        else
        {
            var numeroBankIspb = ObterBancoIspb(identificadorDaContaCorrente);
            // An ISPB made only of zeros is treated as missing. The COMPE code before the "-" is
            // then sent instead, so "001-9" sends "001".
            if (numeroBankIspb != null && !string.IsNullOrEmpty(numeroBankIspb?.TrimStart('0')))
                jsonTransferencia.Add("numeroISPB", numeroBankIspb);
            else
                jsonTransferencia.Add("numeroCOMPE", docTransferencia.ContaCedente.CodigoDoBanco?.Split('-')[0]);

            // The inscription field is named after the cedente's type: "cpf" for CPF and "cnpj"
            // for every other type. Its value comes from ObterInscricao on the cedente.
            var tipoInscricao = docTransferencia.Cendente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf ? "cpf" : "cnpj";
            // tipoConta is sent exactly as stored on the credit account.
            jsonTransferencia.Add("tipoConta", docTransferencia.ContaCedente.TipoConta);
            jsonTransferencia.Add("agencia", identificadorDaContaCorrente.NumeroDaAgencia.Split('-')[0]);
            jsonTransferencia.Add("conta", identificadorDaContaCorrente.NumeroDaConta.Split('-')[0]);
            jsonTransferencia.Add("digitoVerificadorConta", ObterDigitoDaConta(identificadorDaContaCorrente));
            jsonTransferencia.Add(tipoInscricao, ObterInscricao(docTransferencia.Cendente));
        }

        return jsonTransferencia;
    }

    /// <summary>
    /// For enum numbers below 1000, "N0" yields the plain digits, so 3 becomes "3".
    /// </summary>
    private string ObterFormaIniciacao(DocumentoPagamento docTransferencia)
    {
        // Uses the key type's number when both a key type and a non-blank key exist. Otherwise it
        // uses the bank-details form. The forma sent here and the fields added below come from the
        // same key data.
        return docTransferencia.ContaCedente.TipoChavePix != TipoChavePixEnum.NaoDefinido &&
               !string.IsNullOrEmpty(docTransferencia.ContaCedente.ChavePix?.Trim())
            ? docTransferencia.ContaCedente.TipoChavePix.To<int>().ToString("N0")
            : TipoChavePixEnum.ChaveDadosBancarios.To<int>().ToString("N0");
    }

    private string ObterTipoBeneficiario(IEntidadeBancaria entidadeBancaria)
    {
        // Any inscription type other than CNPJ gives "cpfBeneficiario".
        return entidadeBancaria.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
            ? "cnpjBeneficiario"
            : "cpfBeneficiario";
    }

    private string ObterTipoBeneficiario(DocumentoPagamento documentoPagamento)
    {
        // When InscricaoTerceiro is filled, the field name follows TipoInscricaoTerceiro.
        // Otherwise it follows the cedente's type.
        return !string.IsNullOrEmpty(documentoPagamento.InscricaoTerceiro)
            ? ObterInscricaoDeTerceiro(documentoPagamento)
            : ObterTipoBeneficiario(documentoPagamento.Cendente);
    }

    private string ObterInscricaoDeTerceiro(DocumentoPagamento documento)
    {
        return documento.TipoInscricaoTerceiro == EnumTipoDeInscricaoGenerico.Cnpj
            ? "cnpjBeneficiario"
            : "cpfBeneficiario";
    }

    private void PreencherDadosContaDebito(JsonObject objCorpo, DocumentoPagamento documento)
    {
        // Used only by transfer and Pix bodies. The debit account goes under the transfer field
        // names, and tipoPagamento is added from the document's FinalidadeDocTed.
        PreencherDadosDaContaSacado(objCorpo, documento);
        objCorpo.Add("tipoPagamento", ObterTipoDePgamento(documento));
    }

    /// <summary>
    /// Transfer and Pix bodies use one set of debit field names; every other lot uses another. The
    /// choice follows the payment type of the document passed in.
    /// </summary>
    private void PreencherDadosDaContaSacado(JsonObject objCorpo, DocumentoPagamento documento)
    {
        var contaCorrenteDebito = documento.ContaSacado;
        if (EhPagamentoTransferencia(documento))
        {
            // The contract number is sent without symbols or spaces under both naming schemes.
            objCorpo.Add("numeroContratoPagamento", documento.NumeroConvenio.RemovaSimbolos().RemovaEspacos());
            objCorpo.Add("agenciaDebito", contaCorrenteDebito.NumeroDaAgencia.Split('-')[0]);
            objCorpo.Add("contaCorrenteDebito", contaCorrenteDebito.NumeroDaConta.Split('-')[0]);
            objCorpo.Add("digitoVerificadorContaCorrente", ObterDigitoDaConta(contaCorrenteDebito));
        }
        else
        {
            objCorpo.Add("codigoContrato", documento.NumeroConvenio.RemovaSimbolos().RemovaEspacos());
            objCorpo.Add("numeroAgenciaDebito", contaCorrenteDebito.NumeroDaAgencia.Split('-')[0]);
            objCorpo.Add("numeroContaCorrenteDebito", contaCorrenteDebito.NumeroDaConta.Split('-')[0]);
            objCorpo.Add("digitoVerificadorContaCorrenteDebito", ObterDigitoDaConta(contaCorrenteDebito));
        }
    }

    private bool EhPagamentoTransferencia(DocumentoPagamento documento)
    {
        // TED, ordinary transfer and Pix count as transfers, while boletos, guides, DARF and GPS
        // do not. GRU builds its own header and does not come here.
        var tiposPagamentoTransferencia = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoTransferencia,
            EnumTipoPagamentoOnline.PagamentoTed,
            EnumTipoPagamentoOnline.TransferenciaPix
        };
        return tiposPagamentoTransferencia.Contains(documento.TipoPagamento);
    }

    /// <summary>
    /// The check digit is the part after "-" in the account number, so "12345-6" gives "6". Without
    /// a "-", the separate digit field is used.
    /// </summary>
    private object ObterDigitoDaConta(IIdentificacaoDaContaCorrente contaCorrenteDebito)
    {
        return contaCorrenteDebito.NumeroDaConta.Contains("-")
            ? contaCorrenteDebito.NumeroDaConta.Split('-')[1]
            : contaCorrenteDebito.DigitoVerificadorDaConta;
    }

    /// <summary>
    /// FinalidadeDocTed "07" maps to supplier payment and "06" to salary. Any other value,
    /// including null, maps to miscellaneous payments.
    /// </summary>
    private object ObterTipoDePgamento(DocumentoPagamento documento)
    {
        switch (documento.FinalidadeDocTed)
        {
            case "07":
                return TiposDePagamentoOnlineBbEnum.PagamentoFornecedores.To<int>();
            case "06":
                return TiposDePagamentoOnlineBbEnum.PagamentoSalario.To<int>();
            default:
                return TiposDePagamentoOnlineBbEnum.PagamentosDiversos.To<int>();
        }
    }

    /// <summary>
    /// Any failure while interpreting the response, including a deserialization exception, is
    /// returned as RetornoErroSisPagBbV10 rather than thrown. Callers therefore always switch over
    /// an object.
    /// </summary>
    private object ConverteRetornoEmResposta<T>(object retorno)
    {
        // The cast sits outside the try. A result that is not an IRestResponse therefore throws
        // InvalidCastException to the caller instead of becoming an error object.
        var retornoWebService = (IRestResponse) retorno;

        try
        {
            return ConverterConteudoDaResposta<T>(retornoWebService);
        }
        catch (Exception ex)
        {
            // Exceptions from deserialization, from a null success object or from the reflection
            // step all end here, carrying the HTTP status and the exception text.
            return ObterRetornoNaoInterpretado(retornoWebService, ex);
        }
    }

    /// <summary>
    /// The HTTP status goes into codigo and the exception text into message. The raw body is kept
    /// so the document still records what the bank sent.
    /// </summary>
    private RetornoErroSisPagBbV10 ObterRetornoNaoInterpretado(IRestResponse resposta, Exception excecao)
    {
        return new RetornoErroSisPagBbV10
        {
            codigo = ((int)resposta.StatusCode).ToString(),
            message = $"Retorno do banco não interpretado pelo TortaRia [{excecao.Message}].",
            JsonRetorno = ObterConteudoContent(resposta.Content)
        };
    }

    /// <summary>
    /// Unwraps a body that arrives as a JSON-encoded string, possibly several layers deep. For
    /// example, "\"{\\\"a\\\":1}\"" becomes {"a":1}. A body that does not start with a quote is
    /// returned exactly as received, without trimming. Null stays null.
    /// </summary>
    private static string ObterConteudoContent(string content)
    {
        var conteudo = content?.Trim();

        if (string.IsNullOrEmpty(conteudo) || conteudo[0] != '"')
            return content;

        try
        {
            // Each pass removes one layer of string encoding. A null result is treated as empty,
            // which ends the loop.
            while (conteudo.Length > 0 && conteudo[0] == '"')
                conteudo = (JsonConvert.DeserializeObject<string>(conteudo) ?? string.Empty).Trim();
            return conteudo;
        }
        catch (JsonException)
        {
            // When a layer is not valid JSON, surrounding quotes, literal "\n" sequences and
            // backslashes are stripped instead.
            return conteudo.Trim('"').Replace("\\n", string.Empty).Replace("\\", string.Empty);
        }
    }

    /// <summary>
    /// 200 and 201 are deserialized into T, and the raw JSON is copied into a JsonRetorno property
    /// when T has one. 401 is flagged as ErroToken so callers renew the token and retry. Every
    /// other status becomes RetornoErroSisPagBbV10, with the HTTP status as codigo.
    /// </summary>
    private object ConverterConteudoDaResposta<T>(IRestResponse resposta)
    {
        // The HTTP status decides the branch. Any status other than 200, 201, 400, 401 and 403
        // goes to the default branch.
        switch ((int)resposta.StatusCode)
        {
            case 200:
            case 201:
                var json = ObterConteudoContent(resposta.Content);
                // If the unwrapped body deserializes to null, GetType below throws, and
                // ConverteRetornoEmResposta turns that into an error object.
                var retornoSucesso = JsonConvert.DeserializeObject<T>(json);
                // When T has a JsonRetorno property, it receives the unwrapped body. The query
                // fillers later copy that value to the document.
                var propriedade = retornoSucesso.GetType().GetProperty(PropriedadeJsonRetornoConsulta);
                propriedade?.SetValue(retornoSucesso, json);
                return retornoSucesso;
            case 400:
            case 403:
                // 400 and 403 carry business errors. The body's own error list is parsed when the
                // body looks like JSON.
                var retornoErro = new RetornoErroSisPagBbV10();

                // Only a body containing "{" is parsed as an error object. Otherwise the transport
                // error message is kept.
                if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                {
                    var jsonBusinessError = ObterConteudoContent(resposta.Content);
                    retornoErro = JsonConvert.DeserializeObject<RetornoErroSisPagBbV10>(jsonBusinessError);
                    retornoErro.JsonRetorno = jsonBusinessError;
                }
                else
                {
                    retornoErro.message = resposta.ErrorMessage;
                }
                // The HTTP status replaces any codigo parsed from the body, so the top-level code
                // in every error text is the status.
                retornoErro.codigo = ((int)resposta.StatusCode).ToString();
                return retornoErro;
            case 401:
                var retornoErroToken = new RetornoErroSisPagBbV10();

                if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                {
                    var jsonAuthError = ObterConteudoContent(resposta.Content);
                    retornoErroToken = JsonConvert.DeserializeObject<RetornoErroSisPagBbV10>(jsonAuthError);
                    retornoErroToken.JsonRetorno = jsonAuthError;
                }
                else
                {
                    retornoErroToken.message = resposta.ErrorMessage;
                }

                // Only this branch sets ErroToken, and every renewal path in the callers depends
                // on it.
                retornoErroToken.ErroToken = true;
                retornoErroToken.codigo = ((int)resposta.StatusCode).ToString();
                return retornoErroToken;
            default:
                // For example, a 500 with a plain-text body gets that text as both message and
                // JsonRetorno.
                var retornoErroDesconhecido = new RetornoErroSisPagBbV10();
                if (!string.IsNullOrEmpty(resposta.Content) && resposta.Content.Contains("{"))
                {
                    var jsonOutrosErros = ObterConteudoContent(resposta.Content);
                    retornoErroDesconhecido = JsonConvert.DeserializeObject<RetornoErroSisPagBbV10>(jsonOutrosErros);
                    retornoErroDesconhecido.JsonRetorno = jsonOutrosErros;
                }
                else
                {
                    // For unexpected statuses without a JSON object, the unwrapped body itself
                    // becomes the message. The transport error is used only when the body is null.
                    var conteudoErro = ObterConteudoContent(resposta.Content);
                    retornoErroDesconhecido.message = conteudoErro ?? resposta.ErrorMessage;
                    retornoErroDesconhecido.JsonRetorno = conteudoErro;
                }

                retornoErroDesconhecido.codigo = ((int)resposta.StatusCode).ToString();
                return retornoErroDesconhecido;
        }
    }


    private void PreencherDadosParaComunicacao()
    {
        // Copies connection data from PagamentoOnline onto the communicator. It runs before each
        // request, so a token renewed in between is picked up.
        ComunicadorWebService.Token = PagamentoOnline.Token;
        // This is the registration address, as opposed to WsUriToken, which the token call uses.
        ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriRegistro;
        ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
        ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
        ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
        // The certificate must be an X509Certificate2, otherwise this cast throws.
        ComunicadorWebService.Certificado = (X509Certificate2)PagamentoOnline.Certificado;
        ComunicadorWebService.TipoDeAmbiente = PagamentoOnline.TipoDeAmbiente;
        ComunicadorWebService.ParametrosApi = this.PagamentoOnline.ParametrosApi;
    }

    private string ObterInscricao(IEntidadeBancaria entidadeBancaria)
    {
        // CNPJ entities are cleaned as CNPJ, and every other type as CPF, before symbols are
        // removed.
        return entidadeBancaria.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
            ? entidadeBancaria.CnpjCpf.LimparCnpj().RemovaSimbolos()
            : entidadeBancaria.CnpjCpf.LimparCpf().RemovaSimbolos();
    }

    private string ObterInscricao(DocumentoPagamento documento)
    {
        // A filled InscricaoTerceiro takes precedence over the cedente and is sent with symbols
        // removed.
        return string.IsNullOrEmpty(documento.InscricaoTerceiro)
            ? ObterInscricao(documento.Cendente)
            : documento.InscricaoTerceiro.RemovaSimbolos();
    }

    private string ObterBancoIspb(IIdentificacaoDaContaCorrente contaBancaria)
    {
        // Looks up the bank by the part of CodigoDoBanco before "-", so "001-9" is searched as
        // "001". When the lookup finds no bank, the result is null and callers fall back to the
        // COMPE code.
        var banco = BancoIspb.ObterPor(contaBancaria.CodigoDoBanco?.Split('-')[0]);
        return banco?.CodigoIspb;
    }

    protected override object TestarComunicacaoComunicacao()
    {
        // Clearing the token and its validity forces a real token request, so the test always
        // exercises the token endpoint.
        PagamentoOnline.Token = string.Empty;
        PagamentoOnline.ValidadeToken = DateTime.MinValue;
        var erro = ObterEPreencherTokenSeNecessario();
        // On success the message includes the full stored token, type prefix included.
        return string.IsNullOrEmpty(erro) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{PagamentoOnline.Token}]" : erro;
    }

    /// <summary>
    /// Returns null when a usable token exists, otherwise the message returned by the token call. A
    /// cached token is reused while ValidadeToken lies in the future. This method points WsBaseUri
    /// at the token address. PreencherDadosParaComunicacao must therefore run after it and before
    /// any payment call.
    /// </summary>
    private string ObterEPreencherTokenSeNecessario()
    {
        if (!string.IsNullOrEmpty(PagamentoOnline.Token) && PagamentoOnline.ValidadeToken > DateTime.Now) return null;

        ComunicadorWebService.WsBaseUri = PagamentoOnline.WsUriToken;
        ComunicadorWebService.ChaveAutenticacao1 = PagamentoOnline.ChaveAutenticacao1;
        ComunicadorWebService.ChaveAutenticacao2 = PagamentoOnline.ChaveAutenticacao2;
        ComunicadorWebService.ChaveAutenticacao3 = PagamentoOnline.ChaveAutenticacao3;
        ComunicadorWebService.ParametrosApi = PagamentoOnline.ParametrosApi;

        // The token call gets no body. Any result that is not a TokenBbSisPag counts as failure,
        // and its ToString text becomes the message returned to the caller and written to the
        // documents.
        var resposta = ComunicadorWebService.ObterToken(null);
        var tipo = resposta.GetType();
        if (tipo != typeof(TokenBbSisPag))
        {
            return resposta.ToString();
        }

        var tokenApi = (TokenBbSisPag)resposta;
        // The stored token is the type followed by a space and the access token, so it can be sent
        // as a complete authorization value.
        PagamentoOnline.Token = tokenApi.token_type + " " + tokenApi.access_token;
        // Validity counts from the local clock. For example, expires_in 3600 keeps the token for
        // one hour from now.
        PagamentoOnline.ValidadeToken = DateTime.Now.AddSeconds(tokenApi.expires_in);
        return null;
    }

    protected override IPagamentoOnline ConverterRespostaRegistro(
        object respostaDoWebService)
    {
        // The send, query and cancellation paths already updated the documents in place, so the
        // response object is not read.
        return PagamentoOnline;
    }

    protected internal override object Credenciamento()
    {
        // This API has no credentialing step, so the call always throws.
        throw new Exception("API não possuir credecimento!");
    }
    /// <summary>
    /// The nominal value is what was paid with the discount added back and fine plus interest
    /// removed. For example, 100.00 paid, 10.00 discount, 5.00 fine and 2.00 interest give 103.00.
    /// </summary>
    private string ObterValorNominal(DocumentoPagamento documento)
    {
        return (documento.ValorPagamento + documento.ValorDesconto - (documento.ValorDeMulta + documento.ValorDeJuros))
            .FormatarValorEmFormatoCulturaEnUsComDecimais(2);
    }

    private void EnviarLoteGru(List<DocumentoPagamento> docsPagamento)
    {
        // GRU lots are sent last, and each chunk is isolated like the others.
        ObterRequisicoesGru(docsPagamento).ForEach(requisicao => EnviarRequisicaoIsolada(requisicao, EnviarRequisicaoGru));
    }

    private List<List<DocumentoPagamento>> ObterRequisicoesGru(List<DocumentoPagamento> docsPagamento)
    {
        var tipoPagamentoArrecadacao = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoArrecadacao
        };

        var documentosGRU = docsPagamento.Where(c =>
            tipoPagamentoArrecadacao.Contains(c.TipoPagamento) &&
            c.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TributoGru).ToList();

        // GRU lots use the same limit as barcode guides.
        return DividirEmRequisicoes(documentosGRU, LimiteDeGuiasComCodigoDeBarrasPorRequisicao);
    }

    private void EnviarRequisicaoGru(List<DocumentoPagamento> documentosGRU)
    {
        var objCorpo = ObterCorpoGru(documentosGRU);
        // Posts to pagamentos-gru and reads the answer with the GRU success type.
        const string urlComplemento = "pagamentos-gru";
        EnviarPagamentos<RetornoSucessoPagBbGruV10>(objCorpo, documentosGRU, urlComplemento);
    }

    private JsonObject ObterCorpoGru(List<DocumentoPagamento> documentosGRU)
    {
        var documento = documentosGRU.First();
        // The GRU header uses its own field names for agency, account, digit and contract, so
        // PreencherDadosDaContaSacado is not used here.
        var objCorpo = new JsonObject
        {
            ["numeroRequisicao"] = documento.SequencialPagamentoOnline,
            ["agencia"] = documento.ContaSacado.NumeroDaAgencia.Split('-')[0],
            ["conta"] = documento.ContaSacado.NumeroDaConta.Split('-')[0],
            ["digitoConta"] = ObterDigitoDaConta(documento.ContaSacado),
            ["codigoContrato"] = documento.NumeroConvenio.RemovaSimbolos().RemovaEspacos()
        };

        PreencherDadosGru(objCorpo, documentosGRU);
        return objCorpo;
    }

    private void PreencherDadosGru(JsonObject objCorpo, List<DocumentoPagamento> documentosGRU)
    {
        var lancamentos = new List<JsonObject>();
        foreach (var documentoArrecadacao in documentosGRU)
        {
            var lancamento = new JsonObject();
            // Only the digits of the barcode are sent.
            lancamento.Add("codigoBarras", documentoArrecadacao.CodigoDeBarras.SomenteNumeros());
            lancamento.Add("dataPagamento", ObterDataFormatada(documentoArrecadacao.DataPagamento));
            lancamento.Add("valorPagamento", documentoArrecadacao.ValorPagamento.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            // The contributor id is the Sacado's CPF or CNPJ, cleaned by ObterInscricao.
            lancamento.Add("idContribuinte", ObterInscricao(documentoArrecadacao.Sacado));
            lancamento.Add("valorPrincipal", ObterValorPrincipalGru(documentoArrecadacao));
            lancamento.Add("dataVencimento", ObterDataFormatada(documentoArrecadacao.DataVencimento));
            // Only the digits of SeuNumero are sent as the debit document number.
            lancamento.Add("numeroDocumentoDebito", documentoArrecadacao.SeuNumero.SomenteNumeros());
            // A null message is sent as an empty text.
            lancamento.Add("textoPagamento", documentoArrecadacao.MensagemPagamento ?? string.Empty);
            // String interpolation turns a null ChaveDoBoleto into an empty string.
            lancamento.Add("numeroReferencia", $"{documentoArrecadacao.ChaveDoBoleto}");
            // The competence month comes from the due date, not from DataReferencia as in GPS. For
            // example, a due date of 10/03/2024 gives "32024".
            lancamento.Add("mesAnoCompetencia", ObterDataFormatada(documentoArrecadacao.DataVencimento, "MMyyyy"));
            lancamento.Add("valorDesconto", documentoArrecadacao.ValorDesconto.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            // Other deductions and other additions are always sent as 0.00.
            lancamento.Add("valorOutraDeducao", 0M.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("valorMulta", documentoArrecadacao.ValorDeMulta.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("valorJuroEncargo", documentoArrecadacao.ValorDeJuros.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamento.Add("valorOutroAcrescimo", 0M.FormatarValorEmFormatoCulturaEnUsComDecimais(2));
            lancamentos.Add(lancamento);
        }

        // GRU items are sent under "listaRequisicao" and come back under "pagamentos".
        objCorpo.Add("listaRequisicao", lancamentos);
    }

    /// <summary>
    /// Same rule as the nominal value. For example, 100.00 + 10.00 − 5.00 − 2.00 = 103.00.
    /// </summary>
    private string ObterValorPrincipalGru(DocumentoPagamento documentoArrecadacao)
    {
        var valor = documentoArrecadacao.ValorPagamento +
                    documentoArrecadacao.ValorDesconto -
                    documentoArrecadacao.ValorDeMulta -
                    documentoArrecadacao.ValorDeJuros;
        return valor.FormatarValorEmFormatoCulturaEnUsComDecimais(2);
    }

    private void PreencherDadosDaRespostaGru(List<DocumentoPagamento> documentoPagamentos,
        RetornoSucessoPagBbGruV10 sucessoGru)
    {
        foreach (var pagamento in sucessoGru.pagamentos)
        {
            // Items are matched by comparing SeuNumero with the returned numeroDocumentoDebito.
            // Unmatched items are skipped, and documents with no item keep their state.
            var documento =
                documentoPagamentos.FirstOrDefault(c => c.SeuNumero == pagamento.numeroDocumentoDebito);

            if (documento == null)
            {
                continue;
            }

            if (pagamento.erros.Any())
            {
                pagamento.erros.ForEach(codigo =>
                {
                    var erro = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(codigo);
                    var info = $"{erro.Key}-{erro.Value}";
                    documento.ErrosPagamento.Add(info);
                });
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Rejeitado;
            }
            else
            {
                // The returned idPagamento becomes the protocol used in the "gru/{protocol}"
                // status path and in cancellation.
                documento.ProtocoloPagamentoOnline = pagamento.idPagamento;
                documento.SituacaoPagamento = SituacaoDaOcorrenciaEnum.Agendado;
            }
        }
    }

    private void ConsultaGru(List<DocumentoPagamento> docsConsulta)
    {
        var tipoPagamentoGuiasCodigoDeBarras = new List<EnumTipoPagamentoOnline>
        {
            EnumTipoPagamentoOnline.PagamentoArrecadacao
        };

        // Selects collection documents whose form is TributoGru and queries each one under
        // "gru/{protocol}".
        var documentosGRU = docsConsulta
            .Where(c => tipoPagamentoGuiasCodigoDeBarras.Contains(c.TipoPagamento) &&
                        c.FormaDePagamentoBanco == EnumFormaDePagamentoBancoPadraoConsolidado.TributoGru).ToList();

        if (!documentosGRU.Any())
            return;

        foreach (var documentoPagamento in documentosGRU)
        {
            PreencherDadosParaComunicacao();
            var urlComplemento = $"{ObterUrlComplementoPor(documentoPagamento)}/{documentoPagamento.ProtocoloPagamentoOnline}";
            var respostaConsulta = ConsultaPagamento<RetornoConsultaSucessoPagBbBoletoV10>(urlComplemento);
            PrenecherDadosRespostaConsulta<RetornoConsultaSucessoPagBBGruV10>(respostaConsulta, urlComplemento, documentoPagamento);
        }
    }

    private void PreencherDadosConsultaGru(RetornoConsultaSucessoPagBBGruV10 sucessoConsultaGru,
        DocumentoPagamento documentoPagamento)
    {
        // GRU query results follow the same rules as the other fillers. Rejeitado or Estorno adds
        // each motive's description, or the occurrence text when the list is empty.
        documentoPagamento.SituacaoPagamento = ObterSituacaoDePagamento(sucessoConsultaGru.estadoPagamento);
        var ocorrencia = _tabelaOcorrenciaPagamento.ObterOcorrenciaPor(sucessoConsultaGru.estadoPagamento);

        if (documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Rejeitado ||
            documentoPagamento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Estorno)
        {
            sucessoConsultaGru.listaDevolucao.ForEach(d =>
            {
                var erroDetalhado = TabelaErroPagamentoOlineBbV1.ObterErroPorCodigo(d.codigoMotivo).Value;
                documentoPagamento.ErrosPagamento.Add(erroDetalhado);
            });

            if (!sucessoConsultaGru.listaDevolucao.Any() && ocorrencia.Value != null)
            {
                var erroComDescricao = $"[{ocorrencia.Key}] - {ocorrencia.Value}";
                documentoPagamento.ErrosPagamento.Add(erroComDescricao);
            }
        }

        // As in the other fillers, these four fields are overwritten on every query.
        documentoPagamento.JsonRetornoApi = sucessoConsultaGru.JsonRetorno;
        documentoPagamento.DataPagamento = ObterDataPagamento(sucessoConsultaGru.dataPagamento);
        documentoPagamento.AutenticacaoPagamento = sucessoConsultaGru.codigoAutenticacaoPagamento;
        documentoPagamento.MensagemPagamento =
            ocorrencia.Value != null ? $"[{ocorrencia.Key}] - {ocorrencia.Value}" : String.Empty;
    }
}
