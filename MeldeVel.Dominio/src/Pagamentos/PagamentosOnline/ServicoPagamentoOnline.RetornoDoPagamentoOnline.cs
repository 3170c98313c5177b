/*
 * Processes the reply an online payment API gives for one payment document. The reply's occurrence
 * status and the payment's current situation decide whether the payment is settled, cancelled,
 * reversed, only has its occurrence recorded, or is reported back as an exception.
 * ProcessarRetornoPagamentoOnline is the entry point: it copies the sent and received JSON onto
 * the PagamentoSelecao held in DocumentoOrigem and passes it to the settle or cancel/reverse
 * paths. Those paths run inside try blocks and turn any thrown exception into a PagamentoExcessao
 * entry. For boletos, cancel and reversal choose between the accounts-payable cancel and
 * ProcessarBoletoPagamento status moves according to the NaoUtilizarFuncionalidadeBoletosSap
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using B = MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using E = MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
    public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
    {
        /// <summary>
        /// Dispatches on the reply's SituacaoPagamento, and checks the document's current Situacao
        /// against a list of situations allowed or refused for that reply. DocumentoOrigem must be
        /// a PagamentoSelecao: each branch casts it outside any try block, so a different type
        /// throws an InvalidCastException to the caller. The progress counter and total are only
        /// passed to the callback and never advanced here. ehOrdemDePagamento is not read in this
        /// method.
        /// </summary>
        private List<PagamentoExcessao> ProcessarRetornoPagamentoOnline(E.DocumentoPagamento documentoPagamento, string processo, ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, Action<int, int, string> barraProgresso, int progressoContador, int total, bool ehOrdemDePagamento = false)
        {
            // Builds the process phrase with a leading space, using "no" for the send and cancel
            // processes and "na" otherwise. For example, a processo equal to ProcessoEnvio gives "
            // no " plus processo. The comparison ignores case under the current culture. Later
            // messages call Trim() on it where the leading space is not wanted.
            var stsPagamentoOnlinePorApis = string.Equals(processo, ProcessoEnvio, StringComparison.CurrentCultureIgnoreCase) ||
                                            string.Equals(processo, ProcessoCancelamento, StringComparison.CurrentCultureIgnoreCase)
                ? $" no {processo}"
                : $" na {processo}";

            // The callback is optional; a null barraProgresso skips the progress message.
            barraProgresso?.Invoke(total, progressoContador, $"Aguarde....Processando o retorno Pagamento [{documentoPagamento.TipoPagamento.GetDescription()}] do contrato [{contrato.Codigo} - {contrato.Descricao}]");

            // Situations, as int values, in which a "processing" or "paid" reply only records an
            // occurrence. A reply in any other situation falls through to the default branch.
            var situacoesIgnorar = new List<int>
            {
                BoletoSituacao.Gerado.To<int>(),
                BoletoSituacao.Agendado.To<int>(),
                BoletoSituacao.VinculadoOp.To<int>(),
                BoletoSituacao.Rejeitado.To<int>(),
                BoletoSituacao.AguardandoLiberacao.To<int>()
            };

            // Each case guard compares int Situacao values, and the casts between
            // SituacaoDaOcorrenciaEnum, int and BoletoSituacao go by numeric value. The enums must
            // therefore keep matching numbers.
            switch (documentoPagamento.SituacaoPagamento)
            {
                // Both guarded labels share one body. A ProcessamentoBaixa or PagamentoPago reply
                // whose Situacao is not in situacoesIgnorar matches neither label and reaches
                // default.
                case B.SituacaoDaOcorrenciaEnum.ProcessamentoBaixa when situacoesIgnorar.Contains(documentoPagamento.Situacao):
                case B.SituacaoDaOcorrenciaEnum.PagamentoPago when situacoesIgnorar.Contains(documentoPagamento.Situacao):
                    {
                        var pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;
                        // The returned occurrence status is converted straight to BoletoSituacao
                        // by value and passed as the new situation, with the final flag set to
                        // true.
                        return GerarOcorrenciaEAtualizarSeNecessario(documentoPagamento, pagamentoSelecao, (BoletoSituacao)documentoPagamento.SituacaoPagamento, stsPagamentoOnlinePorApis, true);
                    }

                case B.SituacaoDaOcorrenciaEnum.Liquidado:
                    {
                        var pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                            pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                            pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;

                        // Situations in which a settlement reply is refused: a payment already
                        // settled, reversed, awaiting approval or cancelled cannot be settled
                        // again.
                        var listaExcessao = new List<BoletoSituacao>
                        {
                            BoletoSituacao.Liquidado,
                            BoletoSituacao.Estorno,
                            BoletoSituacao.AguardandoAprovacao,
                            BoletoSituacao.Cancelado,
                        };

                        // A refused settlement returns a one-entry exception list built from the
                        // error text, and nothing is written.
                        if (listaExcessao.Contains((BoletoSituacao)documentoPagamento.Situacao))
                        {
                            var erro = $"Erro: [Pagamento com situação {((BoletoSituacao)documentoPagamento.Situacao).GetDescription()} não pode ser Liquidado], n{stsPagamentoOnlinePorApis.Trim()} de pagamento Online por API";
                            var listaAll = new List<PagamentoSelecao> { pagamentoSelecao };
                            var listaExcessoes = ObterPagamentoExcessao(listaAll, stsPagamentoOnlinePorApis, false, erro);

                            return listaExcessoes;
                        }

                        pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;

                        // Settlement passes the contract and the period-closing restriction on,
                        // because posting a payment may hit accounting periods.
                        return BaixarEAtualizarSeNecessario(documentoPagamento, pagamentoSelecao, stsPagamentoOnlinePorApis, contrato, restricaoDeLancamento);
                    }

                case B.SituacaoDaOcorrenciaEnum.Cancelado:
                    {
                        var pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;

                        // A cancel reply is refused only when the payment is already settled or
                        // already cancelled.
                        var listaExcessao = new List<BoletoSituacao>
                        {
                            BoletoSituacao.Liquidado,
                            BoletoSituacao.Cancelado,
                        };

                        if (listaExcessao.Contains((BoletoSituacao)documentoPagamento.Situacao))
                        {
                            var erro = $"Erro: [Pagamento com situação {((BoletoSituacao)documentoPagamento.Situacao).GetDescription()} não pode ser Cancelado],  n{stsPagamentoOnlinePorApis.Trim()} de pagamento Online por API";
                            var listaAll = new List<PagamentoSelecao> { pagamentoSelecao };
                            var listaExcessoes = ObterPagamentoExcessao(listaAll, stsPagamentoOnlinePorApis, false, erro);

                            return listaExcessoes;
                        }

                        pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;

                        // Passes ehCancelamento as true, so the cancel path runs and the reversal
                        // path returns at once.
                        return CancelarOuEstornarEAtualizarSeNecessario(documentoPagamento, pagamentoSelecao, stsPagamentoOnlinePorApis, contrato, restricaoDeLancamento, true);
                    }

                case B.SituacaoDaOcorrenciaEnum.Estorno:
                    {
                        var pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;

                        // The list here is inverted: a reversal reply is accepted only for these
                        // two situations, and the negated check below refuses everything else.
                        var listaExcessao = new List<BoletoSituacao>
                        {
                            BoletoSituacao.Liquidado,
                            BoletoSituacao.Agendado,
                        };

                        if (!listaExcessao.Contains((BoletoSituacao)documentoPagamento.Situacao))
                        {
                            var erro = $"Erro: [Pagamento com situação {((BoletoSituacao)documentoPagamento.Situacao).GetDescription()} não pode ser Estornado],  n{stsPagamentoOnlinePorApis.Trim()} de pagamento Online por API";
                            var listaAll = new List<PagamentoSelecao> { pagamentoSelecao };
                            var listaExcessoes = ObterPagamentoExcessao(listaAll, stsPagamentoOnlinePorApis, false, erro);

                            return listaExcessoes;
                        }

                        pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;
                        // The reply decides the path: a scheduled (Agendado) payment is cancelled,
                        // and a settled (Liquidado) one is reversed. For example, Situacao equal
                        // to Agendado gives ehCancelamento true, so CancelarPagamento acts;
                        // Liquidado gives false, so EstornarPagamento acts.
                        var ehCancelamento = documentoPagamento.Situacao == BoletoSituacao.Agendado.To<int>();
                        return CancelarOuEstornarEAtualizarSeNecessario(documentoPagamento, pagamentoSelecao, stsPagamentoOnlinePorApis, contrato, restricaoDeLancamento, ehCancelamento);
                    }

                case B.SituacaoDaOcorrenciaEnum.Rejeitado:
                    {
                        var pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;

                        // A rejection reply is refused for payments that have already reached a
                        // final or approval situation. Otherwise it is recorded like an
                        // occurrence.
                        var listaExcessao = new List<BoletoSituacao>
                        {
                            BoletoSituacao.Liquidado,
                            BoletoSituacao.Cancelado,
                            BoletoSituacao.AguardandoAprovacao,
                            BoletoSituacao.Estorno,
                        };

                        if (listaExcessao.Contains((BoletoSituacao)documentoPagamento.Situacao))
                        {
                            var erro = $"Erro: [Pagamento com situação {((BoletoSituacao)documentoPagamento.Situacao).GetDescription()} não pode ser Rejeitado], {stsPagamentoOnlinePorApis.Trim()} de pagamento Online por API";
                            var listaAll = new List<PagamentoSelecao> { pagamentoSelecao };
                            var listaExcessoes = ObterPagamentoExcessao(listaAll, stsPagamentoOnlinePorApis, false, erro);

                            return listaExcessoes;
                        }

                        pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;
                        return GerarOcorrenciaEAtualizarSeNecessario(documentoPagamento, pagamentoSelecao, (BoletoSituacao)documentoPagamento.SituacaoPagamento, stsPagamentoOnlinePorApis, true);
                    }

                // Any other reply, including unguarded processing or paid replies, is treated as
                // an error. It yields an exception entry, and the occurrence is still recorded.
                default:
                    {
                        var pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;

                        // Adds the API message to the document's own ErrosPagamento list, which
                        // changes the input document. The occurrence text built later from this
                        // list will include it.
                        if (!string.IsNullOrEmpty(documentoPagamento.MensagemPagamento))
                            documentoPagamento.ErrosPagamento.Add(documentoPagamento.MensagemPagamento);

                        // Trims each error before joining with a comma. An empty error list gives
                        // "Erro: []" in the message.
                        var stringJuncao = string.Join(",", documentoPagamento.ErrosPagamento.Select(x => x.Trim()));

                        // The combined message goes through MaxLength(1000) before it becomes the
                        // exception text.
                        var mensagemErro = $"Erro: [{stringJuncao}] {stsPagamentoOnlinePorApis.Trim()} de Pagamento Online por API".MaxLength(1000);

                        var listaAll = new List<PagamentoSelecao> { pagamentoSelecao };
                        var listaExcessoes = ObterPagamentoExcessao(listaAll, stsPagamentoOnlinePorApis, false, mensagemErro);

                        pagamentoSelecao = (PagamentoSelecao)documentoPagamento.DocumentoOrigem;
                        pagamentoSelecao.JsonEnviadoNaApi = documentoPagamento.JsonEnviadoNaApi;
                        pagamentoSelecao.JsonRetornoApi = documentoPagamento.JsonRetornoApi;
                        // Records the occurrence with the selection's existing SituacaoEnum and
                        // false as the final flag, so the payment keeps its current situation. Its
                        // return value is ignored; only the exception list built above is
                        // returned.
                        GerarOcorrenciaEAtualizarSeNecessario(documentoPagamento, pagamentoSelecao, pagamentoSelecao.SituacaoEnum, stsPagamentoOnlinePorApis, false);
                        return listaExcessoes;
                    }
            }
        }

        /// <summary>
        /// Cancels or reverses the payment named by the selection, working on a boleto origin first
        /// and a transfer origin second. Writes happen inside a single transaction from
        /// _controleDeTransacao. On any exception Complete is not reached, and the message is
        /// returned as a one-entry exception list.
        /// </summary>
        private List<PagamentoExcessao> CancelarOuEstornarEAtualizarSeNecessario(E.DocumentoPagamento documentoPagamento, PagamentoSelecao pagamentoSelecao,
            string processoDescricao, ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, bool ehCancelamento = false)
        {
            List<PagamentoExcessao> listaExcessoes = new List<PagamentoExcessao>();

            try
            {

                // The occurrence text is built before the transaction and includes the reply's
                // error reasons, if any.
                var ocorrenciaDoPagamentoOnline = ObterOcorrenciaDoPagamentoOnline(documentoPagamento, processoDescricao);

                using (var transacao = _controleDeTransacao.Crie())
                {
                    // A boleto origin with a positive BoeKey takes priority. In that case the
                    // transfer branches below are not reached.
                    if (pagamentoSelecao.BoletoOrigem?.BoeKey > 0)
                    {
                        var boletoOrigem = PreencherOcorrencia(pagamentoSelecao.BoletoOrigem, ocorrenciaDoPagamentoOnline, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);

                        // Both calls are made, but each returns immediately for the other value of
                        // ehCancelamento, so only one acts. Their order only matters if both were
                        // to act.
                        CancelarPagamento(documentoPagamento, contrato, boletoOrigem, ehCancelamento, restricaoDeLancamento);
                        EstornarPagamento(documentoPagamento, contrato, boletoOrigem, ehCancelamento, restricaoDeLancamento);

                        // Runs after the cancel or reversal, so the stored payment situation and
                        // status reflect the reply only once the boleto postings are done.
                        AtualizarStatusSituacao(documentoPagamento, boletoOrigem);

                        transacao.Complete();
                        return listaExcessoes;
                    }

                    // This result is what the method returns from here on. It is empty only when
                    // the selection has a client transfer with a positive Id; otherwise it holds
                    // the "situation not allowed" error.
                    listaExcessoes = ProcessarExcessaoTransferenciaClienteOrigem(documentoPagamento, pagamentoSelecao, processoDescricao);

                    if (pagamentoSelecao.TransferenciaOrigem?.Id > 0)
                    {
                        var transferenciaOrigem = _todasTransferenciaEntreConta.ObterPor(pagamentoSelecao.TransferenciaOrigem.Id);
                        // Only a settled transfer may be cancelled through this path. Any other
                        // situation throws, and the catch below turns it into an exception entry.
                        if (transferenciaOrigem.SituacaoEnum != BoletoSituacao.Liquidado)
                            throw new Exception("Transferência com situação não permitida para cancelamento via API");

                        transferenciaOrigem = PreencherOcorrenciaTransferencia(transferenciaOrigem, ocorrenciaDoPagamentoOnline, pagamentoSelecao.JsonEnviadoNaApi, pagamentoSelecao.JsonRetornoApi);

                        // Copies the protocol into both the protocol and authentication fields,
                        // and the creation date with it, only when the reply carries a protocol.
                        if (!string.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
                        {
                            transferenciaOrigem.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                            transferenciaOrigem.AutenticacaoDoPagamento = documentoPagamento.ProtocoloPagamentoOnline;
                            transferenciaOrigem.DataCriacaoPagamento = documentoPagamento.DataCriacaoPagamento;
                        }

                        if (ehCancelamento)
                        {

                            // Sets the transfer back to Gerado before passing it to the transfer
                            // service's Cancelar. A reversal (ehCancelamento false) fills the
                            // occurrence and protocol but does not call Cancelar.
                            transferenciaOrigem.SituacaoEnum = BoletoSituacao.Gerado;

                            _servicoDeTransferenciaEntreConta.Cancelar(new List<TransferenciaEntreConta>() { transferenciaOrigem });

                        }
                        transacao.Complete();
                    }

                    transacao.Complete();

                    return listaExcessoes;
                }

            }

            catch (Exception ex)
            {
                // The exception message becomes the text of a one-entry exception list and is
                // appended to any errors already collected.
                var erro = ObterPagamentoExcessao(new List<PagamentoSelecao> { pagamentoSelecao }, processoDescricao, false, ex.Message);
                listaExcessoes.AddRange(erro);
                return listaExcessoes;
            }
        }

        /// <summary>
        /// Builds the occurrence text from the reply status description and the process phrase.
        /// When the reply carries errors, it appends them after ", motivos: ", separated by a comma
        /// and a space.
        /// </summary>
        private static string ObterOcorrenciaDoPagamentoOnline(E.DocumentoPagamento documentoPagamento, string processoDescricao)
        {
            if (!documentoPagamento.ErrosPagamento.Any())
                return $"[{documentoPagamento.SituacaoPagamento.GetDescription()}], {processoDescricao} de pagamento online por API";

            var juncao = string.Join(", ", documentoPagamento.ErrosPagamento);
            return $"[{documentoPagamento.SituacaoPagamento.GetDescription()}], {processoDescricao} de pagamento online por API, motivos: {juncao}";
        }
        /// <summary>
        /// Writes the reply back to the stored payment. It adds the occurrence, reloads the payment
        /// by BoeKey, sets its situation from the reply status converted by value, derives Status
        /// from that situation, copies the protocol, and saves situation and authorization in one
        /// call.
        /// </summary>
        private void AtualizarStatusSituacao(E.DocumentoPagamento documentoPagamento, Boleto boletoOrigem)
        {
            // The occurrence is added before the payment is reloaded, so the reload below sees the
            // stored record after this call.
            _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<Boleto>() { boletoOrigem });

            var pagamento = _todosOsPagamento.ObterPor(boletoOrigem.BoeKey);

            pagamento.BoletoSituacao = (BoletoSituacao)documentoPagamento.SituacaoPagamento;

            PreencherStatusPagamento(pagamento);

            if (!string.IsNullOrEmpty(documentoPagamento.ProtocoloPagamentoOnline))
            {
                pagamento.ProtocoloPagamentoOnline = documentoPagamento.ProtocoloPagamentoOnline;
                // Authentication falls back to the protocol when the reply has no authentication
                // value. Both are set only if a protocol is present.
                pagamento.AutenticacaoPagamento = !string.IsNullOrEmpty(documentoPagamento.AutenticacaoPagamento) ? documentoPagamento.AutenticacaoPagamento : documentoPagamento.ProtocoloPagamentoOnline;
            }

            _todosOsPagamento.AtualizacaoSituacaoEAutorizacaoPagamento(new List<Pagamento>() { pagamento });
        }

        /// <summary>
        /// Returns an empty list when the selection has a client transfer with a positive Id. A
        /// null client transfer makes the lifted comparison false, so it produces the one-entry
        /// error list.
        /// </summary>
        private List<PagamentoExcessao> ProcessarExcessaoTransferenciaClienteOrigem(E.DocumentoPagamento documentoPagamento, PagamentoSelecao pagamentoSelecao, string processoDescricao)
        {
            if (pagamentoSelecao.TransferenciaClienteOrigem?.Id > 0)
                return new List<PagamentoExcessao>();

            var erro = $"Transferencia para cliente retornando com situação {((BoletoSituacao)documentoPagamento.Situacao).GetDescription()} não permitida! N{processoDescricao.Trim()} de pagamento Online por API";

            var listaExcessoes = ObterPagamentoExcessao(new List<PagamentoSelecao> { pagamentoSelecao }, processoDescricao, false, erro);

            return listaExcessoes;
        }

        /// <summary>
        /// Returns an empty list only when the selection's transfer has an Id of zero or less. A
        /// null transfer makes the lifted comparison false, so it produces the error, as does a
        /// positive Id.
        /// </summary>
        private List<PagamentoExcessao> ProcessarExcessaoTransferenciaOrigem(E.DocumentoPagamento documentoPagamento, PagamentoSelecao pagamentoSelecao, string processoDescricao)
        {
            if (pagamentoSelecao.TransferenciaOrigem?.Id <= 0)
                return new List<PagamentoExcessao>();

            var erro = $"Transferencia entra contas retornando com situação {((BoletoSituacao)documentoPagamento.Situacao).GetDescription()} não permitida! N{processoDescricao.Trim()} de pagamento Online por API";

            var listaExcessoes = ObterPagamentoExcessao(new List<PagamentoSelecao> { pagamentoSelecao }, processoDescricao, false, erro);

            return listaExcessoes;
        }

        /// <summary>
        /// Acts only for a cancellation. With NaoUtilizarFuncionalidadeBoletosSap set, it cancels
        /// the linked accounts-payable entry; otherwise it moves the boleto through
        /// ProcessarBoletoPagamento with the Gerado and Cancelado status pair.
        /// </summary>
        private void CancelarPagamento(E.DocumentoPagamento documentoPagamento, ContratoBancarioDePagamento contrato, Boleto boletoOrigem, bool ehCancelamento, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            if (!ehCancelamento)
                return;

            if (_parametro.NaoUtilizarFuncionalidadeBoletosSap)
            {
                CancelarContasAPagar(boletoOrigem);
            }
            else
            {
                // The payment date from the reply and the period-closing restriction are passed on
                // with the status pair.
                _servicoDePagamento.ProcessarBoletoPagamento(contrato, boletoOrigem, documentoPagamento.DataPagamento,
                    StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Cancelado, restricaoDeLancamento);
            }

        }

        /// <summary>
        /// Acts only for a reversal. Under the same parameter as CancelarPagamento it cancels the
        /// accounts-payable entry; otherwise it makes two status moves on the boleto.
        /// </summary>
        private void EstornarPagamento(E.DocumentoPagamento documentoPagamento, ContratoBancarioDePagamento contrato, Boleto boletoOrigem, bool ehCancelamento, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            if (ehCancelamento)
                return;

            if (_parametro.NaoUtilizarFuncionalidadeBoletosSap)
            {
                CancelarContasAPagar(boletoOrigem);
            }
            else
            {
                // First uses the Pago and Gerado pair. The second call then uses the same Gerado
                // and Cancelado pair as a plain cancel, so a paid boleto passes through Gerado on
                // its way to cancelled.
                _servicoDePagamento.ProcessarBoletoPagamento(contrato, boletoOrigem, documentoPagamento.DataPagamento,
                    StatusDasTransacaosDeBaixa.Pago, StatusDasTransacaosDeBaixa.Gerado, restricaoDeLancamento);

                _servicoDePagamento.ProcessarBoletoPagamento(contrato, boletoOrigem, documentoPagamento.DataPagamento,
                    StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Cancelado, restricaoDeLancamento);
            }
        }

        /// <summary>
        /// Cancels the boleto's accounts-payable entry. It does nothing when the parameter is off
        /// or when ContaPagarId is zero or less.
        /// </summary>
        private void CancelarContasAPagar(Boleto boletoOrigem)
        {
            try
            {
                // Repeats the parameter check made by both callers, so the method is also a no-op
                // if it is called with the parameter off.
                if (!_parametro.NaoUtilizarFuncionalidadeBoletosSap || boletoOrigem.ContaPagarId <= 0M)
                    return;

                _todasAsContasAPagar.Cancelar(boletoOrigem.ContaPagarId);
            }
            catch (Exception e)
            {
                // Wraps any failure in a new exception whose message embeds the full exception
                // text. The callers' catch blocks then report that text as the exception entry.
                throw new Exception($"Não foi possivel cancelar Contas a Pagar. Erro:[{e}]");
            }
        }

        /// <summary>
        /// Maps the situation to a status: Cancelado or Estorno gives Cancelado, Liquidado gives
        /// Pago, and every other situation gives Gerado.
        /// </summary>
        private static void PreencherStatusPagamento(Pagamento pagamento)
        {
            switch (pagamento.BoletoSituacao)
            {
                case BoletoSituacao.Cancelado:
                case BoletoSituacao.Estorno:
                    pagamento.Status = BoletoStatus.Cancelado;
                    break;
                case BoletoSituacao.Liquidado:
                    pagamento.Status = BoletoStatus.Pago;
                    break;
                default:
                    pagamento.Status = BoletoStatus.Gerado;
                    break;

            }

        }

        /// <summary>
        /// Settles the payment named by the selection. It loads the stored payment by the boleto's
        /// BoeKey, updates the forecast protocol and the receipt link, then settles whichever
        /// origin is present, checked in the order boleto, account transfer, client transfer. When
        /// none has a positive key it returns an empty list; an exception becomes a one-entry
        /// exception list.
        /// </summary>
        private List<PagamentoExcessao> BaixarEAtualizarSeNecessario(
            E.DocumentoPagamento documentoPagamento,
            PagamentoSelecao pagamentoSelecao,
            string processoDescricao,
            ContratoBancarioDePagamento contrato,
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            List<PagamentoExcessao> listaExcessoes = new List<PagamentoExcessao>();

            try
            {

                // Unlike the cancel path, this occurrence text carries no error reasons.
                var ocorrenciaDoPagamentoOnline = $"[{documentoPagamento.SituacaoPagamento.GetDescription()}], {processoDescricao} de pagamento online por API";


                var pagamento = _todosOsPagamento.ObterPor(pagamentoSelecao.BoletoOrigem.BoeKey);

                // The protocol and receipt-link updates run before the origin checks, so they
                // happen whichever origin is then settled.
                AtualizarProtocoloDePagamentoNaPrevisaoCasoNecessario(pagamentoSelecao, documentoPagamento, processoDescricao, pagamento);

                AtualizarLinkComprovanteSeNecessario(documentoPagamento, pagamento);

                // Each branch returns straight after its settlement, so at most one origin is
                // settled for a selection.
                if (pagamentoSelecao.BoletoOrigem?.BoeKey > 0)
                {
                    BaixarEAtualizarBoletoSeNecessario(documentoPagamento, pagamentoSelecao, contrato, ocorrenciaDoPagamentoOnline, pagamento, restricaoDeLancamento);

                    return listaExcessoes;
                }

                if (pagamentoSelecao.TransferenciaOrigem?.Id > 0)
                {
                    BaixarEAtualizarTransferenciaSeNecessario(documentoPagamento, pagamentoSelecao, ocorrenciaDoPagamentoOnline, restricaoDeLancamento);

                    return listaExcessoes;
                }

                if (pagamentoSelecao.TransferenciaClienteOrigem?.Id > 0)
                {
                    BaixarEAtualizarTransferenciaParaClienteSeNecessario(documentoPagamento, pagamentoSelecao, contrato, ocorrenciaDoPagamentoOnline, restricaoDeLancamento);

                    return listaExcessoes;
                }

                return listaExcessoes;

            }

            catch (Exception ex)
            {
                listaExcessoes = ObterPagamentoExcessao(new List<PagamentoSelecao> { pagamentoSelecao }, processoDescricao, false, ex.Message);
                return listaExcessoes;
            }
        }
    }
}
