/*
 * Sends selected payments for one bank contract through the bank's payment API and returns a list
 * of PagamentoExcessao entries for the payments that were refused or failed. EnviarPagamento
 * reloads the selection from the bank data and filters it by situation. It then converts the
 * remaining payments to DocumentoPagamento, configures the API service and reserves a range of
 * sequence numbers before dispatching. Payment orders go to batch sending, grouped by operation;
 * every other payment is sent one document at a time. Both paths clear
 * `_pagamentoOnline.DocumentosPagamento` before each call to ProcessarEnvioNoWebService and read
 * the bank's returns from it afterwards. Failures inside the send loops become exception entries
 * instead of propagating.
 */
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.BloqueioDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Parceiros;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
    public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
    {
        /// <summary>
        /// Collects exceptions from three stages in order: situation filtering, document conversion
        /// and sending. `ehOrdemDePagmento` both widens the accepted situations and selects batch
        /// sending.
        /// </summary>
        private List<PagamentoExcessao> EnviarPagamento(
            List<PagamentoSelecao> pagamentos,
            List<Parceiro> parceiros,
            ContratoBancarioDePagamento contrato,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento,
            bool ehOrdemDePagmento = false,
            Action<int, int, string> barraProgresso = null)
        {
            // The payments are rebuilt from the bank data, so their situations are checked against
            // stored values rather than the caller's copies.
            var pagamentosSelecaoBanco = ObterPagamentoSelecaoDoBanco(pagamentos);

            // Only Gerado and Rejeitado payments may be sent; payment orders may also be
            // VinculadoOp.
            var situacaoPermitida = new List<BoletoSituacao> { BoletoSituacao.Gerado, BoletoSituacao.Rejeitado };
            if (ehOrdemDePagmento) situacaoPermitida.Add(BoletoSituacao.VinculadoOp);

            var listaPagamentoExcessao = new List<PagamentoExcessao>();

            // Payments outside the allowed situations are not sent and are reported with the flag
            // `true`.
            var pagamentosComSituacaoInadequada = pagamentosSelecaoBanco.Where(x =>
                !situacaoPermitida.Contains(x.SituacaoEnum)).ToList();

            var pagamentoParaEnviar = pagamentosSelecaoBanco
                .Where(x => situacaoPermitida.Contains(x.SituacaoEnum)).ToList();

            listaPagamentoExcessao
                .AddRange(ObterPagamentoExcessao(pagamentosComSituacaoInadequada, ProcessoEnvio, true));

            // Item1 holds the converted documents; Item2 holds exceptions for payments that could
            // not be converted, and these are added to the result.
            var conversaoResultado =
                ConverPagamentoSelecaoEmDocumentoPagamento(
                    pagamentoParaEnviar,
                    parceiros,
                    contrato,
                    ProcessoEnvio);

            var documentosPagamento = conversaoResultado.Item1;

            listaPagamentoExcessao.AddRange(conversaoResultado.Item2);

            // The API implementation is chosen by the contract's API version and is used for
            // configuration, the certificate and the final contract update.
            var servicoBancarioApi = _servicoApiDePagamentoOnline.ObterPor(contrato.VersaoApi);

            ConfigurarPagamentoOnline(contrato, servicoBancarioApi);
            // The certificate is filled only when ConfigurarSimulacaoDeEnvioSeNecessario returns
            // false.
            if (!ConfigurarSimulacaoDeEnvioSeNecessario(contrato))
                PreencherCertificadoSeNecessario(contrato, servicoBancarioApi, _pagamentoOnline);

            // The sequence counter is keyed by the contract's first API authentication key; when
            // none exists, a new one is created with the bank code and that key.
            var sequencialApiPagamento = _todasAsSequencialApiPagamentoOnline
                .ObterPor(contrato.ChaveAutenticacao1Api);

            if (sequencialApiPagamento == null)
            {
                sequencialApiPagamento = new SequencialApiPagamentoOnline
                {
                    Banco = contrato.CodigoDoBanco,
                    ChaveApi = contrato.ChaveAutenticacao1Api
                };
            }

            // Reserves one number per document by advancing the counter by the document count
            // before any send.
            sequencialApiPagamento.Sequencial += documentosPagamento.Count();

            // Outside API simulation, the advanced counter is saved and the returned instance
            // replaces the local one; in simulation it stays unsaved.
            if (!EmSimulacaoDeApi)
                sequencialApiPagamento = ObterESalvaSequencialApiPagamento(sequencialApiPagamento);

            var sequenciaInicial = sequencialApiPagamento.Sequencial;
            // Gives the value just before the reserved range, because both senders pre-increment:
            // a counter at 115 plus 5 documents is 120, so this is 115 and the documents get 116
            // to 120. It is clamped at 0.
            var sequenciaIncremental = sequenciaInicial - documentosPagamento.Count();
            if (sequenciaIncremental < 0) sequenciaIncremental = 0;

            // Built once and used both for the pre-send validation and for the final unblock.
            var pagamentosParaBloqueio = documentosPagamento
                .Select(ConverterParaBloqueio)
                .ToList();

            // Runs over the whole set before any document is blocked or sent.
            _servicoDeBloqueioDePagamento.ValidarSePodeProcessar(pagamentosParaBloqueio,
                new List<BoletoSituacao> { BoletoSituacao.EmProcessamento });

            listaPagamentoExcessao.AddRange(
                EnviarPagamentos(
                    documentosPagamento,
                    contrato,
                    servicoBancarioApi,
                    sequenciaIncremental,
                    ehOrdemDePagmento,
                    barraProgresso,
                    restricaoDeLancamento));

            // Writes the API service's data back to the contract after all sends.
            AtualizaContratoDadosApi(contrato, servicoBancarioApi);

            // Releases every converted payment at the end, including those already released by the
            // failure handlers; this is reached only when no exception escapes the sending.
            _servicoDeBloqueioDePagamento.Desbloquear(pagamentosParaBloqueio,
                ProcessamentoOrigemEnum.ProcessamentoApiPagamento);
            return listaPagamentoExcessao;
        }

        private List<PagamentoExcessao> EnviarPagamentos(
            List<DocumentoPagamento> documentos,
            ContratoBancarioDePagamento contrato,
            IPagamentoOnlineApi apiRegistro,
            int sequenciaInicial,
            bool ehOrdemDePagmento,
            Action<int, int, string> barraProgresso,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // Payment orders are sent in batches; all other payments are sent one by one.
            return ehOrdemDePagmento
                ? EnviarPagamentosEmLote(documentos, contrato, sequenciaInicial, barraProgresso, restricaoDeLancamento)
                : EnviarPagamentosUnitarios(
                    documentos,
                    contrato,
                    sequenciaInicial,
                    ehOrdemDePagmento,
                    barraProgresso,
                    restricaoDeLancamento);
        }

        /// <summary>
        /// Each document is blocked, numbered, sent alone and has its return processed before the
        /// next one starts. Any exception affects only that document, which is released and
        /// reported with the exception message, and the loop continues.
        /// </summary>
        private List<PagamentoExcessao> EnviarPagamentosUnitarios(
            List<DocumentoPagamento> documentos,
            ContratoBancarioDePagamento contrato,
            int sequenciaInicial,
            bool ehOrdemDePagmento,
            Action<int, int, string> barraProgresso,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            int progressoContador = 0;
            int total = documentos.Count();

            var retornoPagamentoExcessoes = new List<PagamentoExcessao>();
            var pagamentosParaLogSimulado = new List<PagamentoSelecao>();

            foreach (var documento in documentos)
            {
                var pagamentoParaBloqueio = ConverterParaBloqueio(documento);

                try
                {
                    _servicoDeBloqueioDePagamento.Bloquear(new List<PagamentoParaBloqueio> { pagamentoParaBloqueio },
                        ProcessamentoOrigemEnum.ProcessamentoApiPagamento);

                    // The counter is 1-based, so the first document reports progress 1 of total.
                    progressoContador++;
                    barraProgresso?.Invoke(total, progressoContador,
                        $"Aguarde....Enviando o Pagamento [{documento.TipoPagamento.GetDescription()}] do contrato [{contrato.Codigo} - {contrato.Descricao}]");

                    // Pre-increment, so the first document receives `sequenciaInicial + 1`.
                    sequenciaInicial++;
                    documento.SequencialPagamentoOnline = sequenciaInicial;

                    // Clearing the shared list makes index 0 after the send hold this document's
                    // return.
                    _pagamentoOnline.DocumentosPagamento.Clear();

                    var operacao = ObterOperacao(documento, ProcessoEnvio);
                    ProcessarEnvioNoWebService(new List<DocumentoPagamento> { documento }, operacao);

                    // In simulation the return is not processed; the payment is only collected for
                    // the simulated occurrence log.
                    if (EmSimulacaoDeApi)
                    {
                        pagamentosParaLogSimulado.Add(PrepararPagamentoDoEnvioSimulado(documento));
                        continue;
                    }

                    var documentoParaRetorno = _pagamentoOnline.DocumentosPagamento[0];

                    var pagamentoExcessao = ProcessarRetornoPagamentoOnline(documentoParaRetorno, ProcessoEnvio,
                        contrato, restricaoDeLancamento, barraProgresso, progressoContador, total, ehOrdemDePagmento);

                    retornoPagamentoExcessoes.AddRange(pagamentoExcessao);
                }
                catch (Exception e)
                {
                    _servicoDeBloqueioDePagamento.Desbloquear(new List<PagamentoParaBloqueio> { pagamentoParaBloqueio },
                        ProcessamentoOrigemEnum.ProcessamentoApiPagamento);
                    var listaPagamentoSelecao = new List<PagamentoSelecao>
                        {(PagamentoSelecao) documento.DocumentoOrigem};
                    var excessoes =
                        ObterPagamentoExcessao(listaPagamentoSelecao, ProcessoEnvio, false, e.Message);
                    retornoPagamentoExcessoes.AddRange(excessoes);
                }
            }

            // Called on every run; outside simulation the list is empty.
            GerarOcorrenciaDoEnvioSimulado(pagamentosParaLogSimulado, ProcessoEnvio);

            return retornoPagamentoExcessoes;
        }

        /// <summary>
        /// All documents are numbered first, in list order, before grouping. A document's number
        /// therefore depends on its position in the full list, not in its group.
        /// </summary>
        private List<PagamentoExcessao> EnviarPagamentosEmLote(
            List<DocumentoPagamento> documentos,
            ContratoBancarioDePagamento contrato,
            int sequenciaInicial,
            Action<int, int, string> barraProgresso,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            foreach (var documento in documentos)
            {
                sequenciaInicial++;
                documento.SequencialPagamentoOnline = sequenciaInicial;
            }

            // Each operation returned by ObterOperacao gets one batch send; the groups' exception
            // lists are flattened into one result.
            var retornoPagamentoExcessoes = documentos
                .GroupBy(documento => ObterOperacao(documento, ProcessoEnvio))
                .SelectMany(grupo =>
                    EnviarLoteDaOperacao(grupo.Key, grupo.ToList(), contrato, barraProgresso,
                        restricaoDeLancamento))
                .ToList();

            return retornoPagamentoExcessoes;
        }

        /// <summary>
        /// The whole group is blocked together, sent in one call, and then each document's return
        /// is processed. An exception during blocking, the progress call, clearing or sending
        /// switches to failure handling for the whole group.
        /// </summary>
        private List<PagamentoExcessao> EnviarLoteDaOperacao(
            EnumTipoProcessoWebService operacao,
            List<DocumentoPagamento> documentos,
            ContratoBancarioDePagamento contrato,
            Action<int, int, string> barraProgresso,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            var pagamentosParaBloqueio = documentos
                .Select(ConverterParaBloqueio)
                .ToList();

            try
            {
                _servicoDeBloqueioDePagamento.Bloquear(pagamentosParaBloqueio,
                    ProcessamentoOrigemEnum.ProcessamentoApiPagamento);

                // A single progress call with current value 0 announces the batch; per-document
                // progress comes later from return processing.
                barraProgresso?.Invoke(documentos.Count(), 0,
                    $"Aguarde....Enviando o lote com [{documentos.Count()}] pagamento(s) do contrato [{contrato.Codigo} - {contrato.Descricao}]");

                _pagamentoOnline.DocumentosPagamento.Clear();

                ProcessarEnvioNoWebService(documentos, operacao);
            }
            catch (Exception e)
            {
                return ProcessarFalhaDoEnvioDoLote(
                    documentos,
                    contrato,
                    barraProgresso,
                    e.Message,
                    restricaoDeLancamento);
            }

            // In simulation the batch is logged as a simulated occurrence and no exceptions are
            // reported for it.
            if (EmSimulacaoDeApi)
            {
                GerarOcorrenciaDoEnvioSimulado(PrepararPagamentosDoLoteSimulado(documentos), ProcessoEnvio);
                return new List<PagamentoExcessao>();
            }

            // Processes what the send left in the shared list, copied first so later clears do not
            // affect the loop.
            return ProcessarRetornoDoLote(_pagamentoOnline.DocumentosPagamento.ToList(), contrato, barraProgresso,
                restricaoDeLancamento);
        }

        /// <summary>
        /// After a failed batch, documents that EhDocumentoAceitoPeloBanco accepts still have their
        /// returns processed. The rest are released and reported with the failure message. Failure
        /// entries come before the processed returns in the result.
        /// </summary>
        private List<PagamentoExcessao> ProcessarFalhaDoEnvioDoLote(
            List<DocumentoPagamento> documentos,
            ContratoBancarioDePagamento contrato,
            Action<int, int, string> barraProgresso,
            string mensagemDaFalha,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            var documentosAceitosPeloBanco = documentos
                .Where(EhDocumentoAceitoPeloBanco)
                .ToList();

            // Except removes the accepted documents by equality, leaving only the ones treated as
            // failed.
            var documentosComFalha = documentos.Except(documentosAceitosPeloBanco).ToList();
            var pagamentosComFalha = documentosComFalha.Select(ConverterParaBloqueio).ToList();

            _servicoDeBloqueioDePagamento.Desbloquear(pagamentosComFalha,
                ProcessamentoOrigemEnum.ProcessamentoApiPagamento);

            var excessoesDeFalha = ObterPagamentoExcessao(
                documentosComFalha.Select(documento => (PagamentoSelecao) documento.DocumentoOrigem).ToList(),
                ProcessoEnvio,
                false,
                mensagemDaFalha);

            return excessoesDeFalha
                .Concat(ProcessarRetornoDoLote(documentosAceitosPeloBanco, contrato, barraProgresso,
                    restricaoDeLancamento))
                .ToList();
        }

        private static bool EhDocumentoAceitoPeloBanco(DocumentoPagamento documento)
        {
            // A document counts as accepted only when it is Liquidado and carries a non-empty
            // protocol; Liquidado with an empty protocol counts as failed.
            return documento.SituacaoPagamento == SituacaoDaOcorrenciaEnum.Liquidado &&
                   !string.IsNullOrEmpty(documento.ProtocoloPagamentoOnline);
        }

        private List<PagamentoExcessao> ProcessarRetornoDoLote(
            List<DocumentoPagamento> documentosRegistrados,
            ContratoBancarioDePagamento contrato,
            Action<int, int, string> barraProgresso,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            var retornoPagamentoExcessoes = new List<PagamentoExcessao>();
            // Progress is 1-based against the count of documents passed in, not the size of the
            // original batch.
            var progressoContador = 0;

            foreach (var documentoRegistrado in documentosRegistrados)
            {
                progressoContador++;
                retornoPagamentoExcessoes.AddRange(
                    ProcessarRetornoDoDocumentoDoLote(
                        documentoRegistrado,
                        contrato,
                        barraProgresso,
                        progressoContador,
                        documentosRegistrados.Count(),
                        restricaoDeLancamento));
            }

            return retornoPagamentoExcessoes;
        }

        /// <summary>
        /// Isolates each document's return processing, so one exception releases and reports only
        /// that document. Passes `true` as the payment-order flag because only batch sending
        /// reaches here.
        /// </summary>
        private List<PagamentoExcessao> ProcessarRetornoDoDocumentoDoLote(
            DocumentoPagamento documentoRegistrado,
            ContratoBancarioDePagamento contrato,
            Action<int, int, string> barraProgresso,
            int progressoContador,
            int total,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            try
            {
                return ProcessarRetornoPagamentoOnline(documentoRegistrado, ProcessoEnvio, contrato,
                    restricaoDeLancamento, barraProgresso, progressoContador, total, true);
            }
            catch (Exception e)
            {
                _servicoDeBloqueioDePagamento.Desbloquear(
                    new List<PagamentoParaBloqueio> { ConverterParaBloqueio(documentoRegistrado) },
                    ProcessamentoOrigemEnum.ProcessamentoApiPagamento);

                return ObterPagamentoExcessao(
                    new List<PagamentoSelecao> { (PagamentoSelecao) documentoRegistrado.DocumentoOrigem },
                    ProcessoEnvio,
                    false,
                    e.Message);
            }
        }

        private PagamentoParaBloqueio ConverterParaBloqueio(DocumentoPagamento documento)
        {
            var pagamento = (PagamentoSelecao) documento.DocumentoOrigem;

            return new PagamentoParaBloqueio
            {
                Id = documento.ChaveDoBoleto > 0 ? documento.ChaveDoBoleto : documento.TecId,
                TipoDePagamento = (TiposDeMeioPagamento) pagamento.TipoMeioPagamento,
                SituacaoAnterior = pagamento.SituacaoEnum,
            };
        }

        /// <summary>
        /// Builds the list from three sources in a fixed order: boletos, then transfers between
        /// accounts, then client transfers.
        /// </summary>
        private List<PagamentoSelecao> ObterPagamentoSelecaoDoBanco(List<PagamentoSelecao> pagamentos)
        {
            var pagamentosDoBanco = new List<PagamentoSelecao>();

            PreencherPagamentoBoleto(pagamentos, pagamentosDoBanco);
            PreencherPagamentoTransferenciaEntreContas(pagamentos, pagamentosDoBanco);
            PreencherPagamentoTransferenciaClientes(pagamentos, pagamentosDoBanco);

            return pagamentosDoBanco;
        }
    }
}
