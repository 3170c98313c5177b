/*
 * Settles bank-returned payment occurrences against two kinds of transfers. Occurrences whose
 * NrTransferencia starts with "TEC" are matched to between-account transfers, and those starting
 * with "TPC" are matched to client transfers, both loaded by TecId. Paid occurrences are settled
 * through the transfer services under the given closing-period restriction. The transfer then gets
 * its situation, authentication and a new payment-occurrence record, and the occurrence stores the
 * resulting accounts-payable code. The grouped path settles batches by branch, date and payment
 * form, while the individual path uses one transaction per occurrence and records failures on the
 * occurrence and the return. The shared filter _filtraTransferenciaEntreContaPorIds is overwritten
 * before every query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public partial class ServicoDeRetornoDePagamento : IServicoDeRetornoDePagamento
    {
        /// <summary>
        /// Settles the between-account transfers in batches, then writes status, bank number,
        /// authentication and an occurrence record to every loaded transfer whose occurrence
        /// carries no processing log, and persists them in one update.
        /// </summary>
        private void ProcessarBaixasDeTransferenciaEntreContas(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno, 
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // Only occurrences with a positive TecId, no Observacao and a "TEC" transfer number
            // are handled here; "TPC" client transfers go only through the individual path.
            var ocorrenciasTransferencia = ocorrenciasDoRetorno
                .Where(x => ((decimal)x.TecId > 0) && string.IsNullOrEmpty(x.Observacao) && x.NrTransferencia.StartsWith("TEC")).ToList();

            // The filter is a shared field, so its id list must be set immediately before the
            // query that reads it.
            _filtraTransferenciaEntreContaPorIds.ListaDeIds = ocorrenciasTransferencia.Select(x => x.TecId).ToList();
            
            // ToDictionary throws if the query returns two transfers with the same Id; the
            // dictionary values are the same instances the grouped settlement mutates.
            var listaTransferencia = _todasTransferenciaEntreConta.ObterPor(_filtraTransferenciaEntreContaPorIds)
                .ToDictionary(t => t.Id, t => t);

            var transferenciasBaixadas = new List<TransferenciaEntreConta>();
            // Fills transferenciasBaixadas with the settled transfers and sets DataDoPagamento,
            // StatusEnum and ContasAPagarCodigo on the dictionary entries themselves.
            this.ProcessarBaixasAgrupadasTransferencia(ocorrenciasTransferencia, listaTransferencia, transferenciasBaixadas, restricaoDeLancamento);

            var transferenciasRegistradas = new List<TransferenciaEntreConta>();
            // Occurrences whose processing log holds text are skipped, so they are not registered
            // below.
            foreach (var ocorrencia in ocorrenciasTransferencia.Where(x => string.IsNullOrEmpty(x.LogDoProcessamento.MaxLength(TamamhoLogProcessamento))))
            {
                var ocorrenciasDoPagamento = ObterOcorrenciasDoPagamentoParaTransferencia(ocorrencia);

                // The indexer throws KeyNotFoundException when the transfer for this TecId was not
                // returned by the query.
                var transferencia = listaTransferencia[ocorrencia.TecId];

                transferencia.NossoNumeroBanco = ocorrencia.NossoNumero;

                transferencia.Situacao = ocorrencia.Situacao;
                
                transferencia.AutenticacaoDoPagamento = ocorrencia.AutenticacaoDoPagamento;

                transferencia.Ocorrencias = new List<OcorrenciasDoPagamento>()
                {
                    ocorrenciasDoPagamento
                };

                // For a settled transfer this finds the same instance, so the code is kept; for
                // one that was not settled (not paid, identified and validated) the lookup yields
                // null and ContasAPagarCodigo is cleared.
                var transferenciaBaixada = transferenciasBaixadas.FirstOrDefault(x => x.Id == transferencia.Id);
                transferencia.ContasAPagarCodigo = transferenciaBaixada?.ContasAPagarCodigo;

                transferenciasRegistradas.Add(transferencia);
            }

            // Avoids calling the repository and payment service with an empty list.
            if (!transferenciasRegistradas.Any()) return;

            // Persisting comes before IncluirOcorreciaNoPagamento, which receives the same list
            // with its single new occurrence per transfer.
            _todasTransferenciaEntreConta.Atualizar(transferenciasRegistradas);
            _servicoDePagamento.IncluirOcorreciaNoPagamento(transferenciasRegistradas);
        }

        /// <summary>
        /// Builds the payment-occurrence record linked to the transfer through ChaveTransferencia,
        /// stamped with the process user and local time. For example, code X, description Y and
        /// return id 7 give "X - Y [7]".
        /// </summary>
        private OcorrenciasDoPagamento ObterOcorrenciasDoPagamentoParaTransferencia(OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia)
        {
            var ocorrenciasDoPagamento = new OcorrenciasDoPagamento
            {
                ChaveTransferencia = ocorrencia.TecId,
                Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.RetornoRemessa),
                Ocorrencia = $"{ocorrencia.Ocorrencia} - {ocorrencia.DescricaoDaOcorrencia} [{ocorrencia?.RetornoPagamento_Id}]",
                UsuarioProcesso = ObterUsuarioDoProcesso(),
                DataProcesso = DateTime.Now
            };

            return ocorrenciasDoPagamento;
        }

        /// <summary>
        /// Settles paid, identified and validated occurrences in groups sharing branch, payment
        /// date and payment form, making one Baixar call per group. It copies each resulting
        /// accounts-payable code onto its occurrence and appends the settled transfers to
        /// transferenciasBaixadas. No transaction or catch is used here, so an exception stops the
        /// remaining groups and reaches the caller.
        /// </summary>
        private void ProcessarBaixasAgrupadasTransferencia(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasAProcessar, 
            Dictionary<int, TransferenciaEntreConta> transferenciasDasOcorrencias, List<TransferenciaEntreConta> transferenciasBaixadas, 
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            var ocorrenciasAprocessarLiquidar = ocorrenciasAProcessar.Where(o => o.Pago && o.Identificado && o.Validado).ToList();

            var listasGrupoTransferencia = ocorrenciasAprocessarLiquidar.GroupBy(o => new { o.CodigoDaFilial, DataPagamento = o.Data, o.FormaDePagamento }).ToList();

            foreach (var transBaixa in listasGrupoTransferencia)
            {
                // Re-selects the group's members from the filtered list with the same key values,
                // giving the same occurrences as the group itself.
                var ocorrenciasDaTransferenciaaSeremBaixadas = ocorrenciasAprocessarLiquidar.Where(x => 
                    x.CodigoDaFilial == transBaixa.Key.CodigoDaFilial && 
                    x.Data == transBaixa.Key.DataPagamento && x.FormaDePagamento == transBaixa.Key.FormaDePagamento).ToList();

                var transferenciasAProcessar = new List<TransferenciaEntreConta>();

                //Configura baixa dos lançamentos contábeis
                foreach (var ocorrenciaDoRetornoDeOrdemDePagamento in ocorrenciasDaTransferenciaaSeremBaixadas) {
                    // Throws KeyNotFoundException if the transfer was not loaded; date and status
                    // are set before Baixar so it settles with them.
                    var transferenciaEntreConta = transferenciasDasOcorrencias[ocorrenciaDoRetornoDeOrdemDePagamento.TecId];
                    transferenciaEntreConta.DataDoPagamento = ocorrenciaDoRetornoDeOrdemDePagamento.Data;
                    transferenciaEntreConta.StatusEnum = BoletoStatus.Pago;

                    transferenciasAProcessar.Add(transferenciaEntreConta);
                }

                _servicoDeTransferenciaEntreConta.Baixar(transferenciasAProcessar, restricaoDeLancamento);

                var ocorrenciasAtualizadas = new List<OcorrenciaDoRetornoDeOrdemDePagamento>();
                foreach (var transferenciaEntreConta in transferenciasAProcessar)
                {
                    // Maps the transfer back to its occurrence by TecId; with duplicate TecIds
                    // only the first occurrence receives the code.
                    var ocorrencia = ocorrenciasDaTransferenciaaSeremBaixadas.FirstOrDefault(x => x.TecId == transferenciaEntreConta.Id);
                    if (ocorrencia == null) continue;

                    ocorrencia.CodigoContasAPagar = transferenciaEntreConta.ContasAPagarCodigo;

                    ocorrenciasAtualizadas.Add(ocorrencia);
                }

                //atualiza o codigo SAP da ocorrência
                _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(ocorrenciasAtualizadas);

                // Exposes the settled transfers to the caller, which reads their
                // ContasAPagarCodigo.
                transferenciasBaixadas.AddRange(transferenciasAProcessar);
            }
        }

        /// <summary>
        /// Processes each identified and validated occurrence on its own: "TEC" ones first, then
        /// "TPC" ones, each inside its own transaction. A failure writes the cleaned message to the
        /// occurrence's log, flags the return with ErroDeProcessamento and continues with the next
        /// occurrence. The failed occurrences are saved together at the end.
        /// </summary>
        private void ProcessarBaixasIndividualTransferencia(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno, Action<string, object> logDeErro, 
            RetornoDeOrdemDePagamento retorno, ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // Ordering by Situacao fixes the processing order within each transfer kind.
            var ocorrenciasAProcessar = ocorrenciasDoRetorno.Where(x => ((decimal)x.TecId > 0) && string.IsNullOrEmpty(x.Observacao) && x.Identificado)
                .OrderBy(o => o.Situacao).ToList();

            _filtraTransferenciaEntreContaPorIds.ListaDeIds = ocorrenciasAProcessar.Where(c => c.NrTransferencia.StartsWith("TEC")).Select(x => x.TecId).ToList();

            // Client-transfer ids are kept apart because they are loaded through
            // _servicoDeTransferenciaParaCliente, not through the shared filter.
            var transferenciasTecIds = ocorrenciasAProcessar
                .Where(c => c.NrTransferencia.StartsWith("TPC")).Select(x => x.TecId).ToList();

            var listaTransferencia = _todasTransferenciaEntreConta.ObterPor(_filtraTransferenciaEntreContaPorIds)
                .ToDictionary(t => t.Id, t => t);

            var ocorrenciasAProcessarTransferenciasRetornadas = ocorrenciasAProcessar
                .Where(o => o.Identificado && o.Validado).ToList();

            var ocorrenciasDeTransferenciasProcessadas = new List<OcorrenciaDoRetornoDeOrdemDePagamento>();

            foreach(var ocorrenciaRetorno in ocorrenciasAProcessarTransferenciasRetornadas.Where(c => c.NrTransferencia.StartsWith("TEC")))
            {
                try
                {
                    // A TecId with no loaded transfer falls back to a new instance, and the Id
                    // check below then raises the not-found exception handled by the catch.
                    var transferencia = listaTransferencia.FirstOrDefault(x => x.Key == ocorrenciaRetorno.TecId).Value 
                        ?? new TransferenciaEntreConta();

                    if ((decimal)transferencia.Id <= 0) throw new Exception($"Transferencia [{ocorrenciaRetorno.TecId}] entre contas não econtrada");

                    // Complete is reached only after settlement and all updates succeed; an
                    // exception leaves the block without it.
                    using (var controleDeTransacao = _controleDeTransacao.Crie())
                    {
                        transferencia.Situacao = ocorrenciaRetorno.Situacao;

                        // Unpaid occurrences still update the situation and add an occurrence
                        // record, but are not settled.
                        if (ocorrenciaRetorno.Pago)
                        {
                            transferencia.DataDoPagamento = ocorrenciaRetorno.Data;
                            _servicoDeTransferenciaEntreConta.Baixar(new List<TransferenciaEntreConta>
                            {
                                transferencia
                            }, restricaoDeLancamento);

                            // ContasAPagarCodigo is read after Baixar, which is where it is
                            // filled.
                            ocorrenciaRetorno.CodigoContasAPagar = transferencia.ContasAPagarCodigo;

                            transferencia.StatusEnum = BoletoStatus.Pago;
                            transferencia.AutenticacaoDoPagamento = ocorrenciaRetorno.AutenticacaoDoPagamento;
                        }

                        transferencia.Ocorrencias = new List<OcorrenciasDoPagamento>
                        {
                            ObterOcorrenciasDoPagamentoParaTransferencia(ocorrenciaRetorno)
                        };

                        _todasTransferenciaEntreConta.Atualizar(new List<TransferenciaEntreConta>
                        {
                            transferencia
                        });

                        _servicoDePagamento.IncluirOcorreciaNoPagamento(new List<TransferenciaEntreConta>
                        {
                            transferencia
                        });

                        _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(new List<OcorrenciaDoRetornoDeOrdemDePagamento>()
                        {
                            ocorrenciaRetorno
                        });

                        controleDeTransacao.Complete();
                    }
                    
                }
                catch (Exception e)
                {
                    // Line breaks are removed and the message is cut to TamamhoLogProcessamento so
                    // it fits the log field.
                    ocorrenciaRetorno.LogDoProcessamento = e.Message.Replace("\n", "").Replace("\r", "").MaxLength(TamamhoLogProcessamento);
                    retorno.ErroDeProcessamento = true;

                    // Failed occurrences are saved in one batch at the end, because their
                    // transaction-scoped update did not complete.
                    ocorrenciasDeTransferenciasProcessadas.Add(ocorrenciaRetorno);
                    logDeErro?.Invoke("Erro: " + e.Message, e);
                }

            }

            // Client transfers and all their installments are loaded once for every "TPC" id;
            // installments are filtered per transfer when it is paid.
            var listaTransferenciasParaCliente = _servicoDeTransferenciaParaCliente.ObterPor(transferenciasTecIds)
                .ToDictionary(c => c.Id, c => c);

            var listaTransferenciasParaClienteParcelas = _servicoDeTransferenciaParaCliente.ObterTransferenciaClienteParcelasPor(transferenciasTecIds);

            foreach (var ocorrenciaRetorno in ocorrenciasAProcessarTransferenciasRetornadas.Where(c => c.NrTransferencia.StartsWith("TPC")))
            {
                try
                {
                    var transferencia = listaTransferenciasParaCliente.FirstOrDefault(x => x.Key == ocorrenciaRetorno.TecId).Value 
                        ?? new TransferenciaParaCliente();

                    if ((decimal)transferencia.Id <= 0) throw new Exception($"Transferencia [{ocorrenciaRetorno.TecId}] para cliente não econtrada");

                    using (var controleDeTransacao = _controleDeTransacao.Crie())
                    {
                        // Here the occurrence record is attached before settlement, and the
                        // situation is set only after it.
                        transferencia.Ocorrencias = new List<OcorrenciasDoPagamento>
                        {
                            ObterOcorrenciasDoPagamentoParaTransferencia(ocorrenciaRetorno)
                        };

                        if (ocorrenciaRetorno.Pago)
                        {
                            // The installments are attached just before Baixar, since settling a
                            // client transfer works with its Parcelas.
                            transferencia.Parcelas = listaTransferenciasParaClienteParcelas.Where(c => c.TransferenciaId == transferencia.Id).ToList();
                            transferencia.DataDoPagamento = ocorrenciaRetorno.Data;
                            _servicoDeTransferenciaParaCliente.Baixar(new List<TransferenciaParaCliente>
                            {
                                transferencia
                            }, restricaoDeLancamento);

                            // For client transfers the accounts-payable code comes from
                            // CodigoTransferenciaSap.
                            ocorrenciaRetorno.CodigoContasAPagar = transferencia.CodigoTransferenciaSap;

                            transferencia.StatusEnum = BoletoStatus.Pago;
                            transferencia.AutenticacaoDoPagamento = ocorrenciaRetorno.AutenticacaoDoPagamento;
                        }

                        transferencia.Situacao = ocorrenciaRetorno.Situacao;

                        _servicoDeTransferenciaParaCliente.Atualizar(new List<TransferenciaParaCliente>
                        {
                            transferencia
                        });

                        _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(new List<OcorrenciaDoRetornoDeOrdemDePagamento>()
                        {
                            ocorrenciaRetorno
                        });

                        controleDeTransacao.Complete();
                    }

                    //O email e anexar somente depois que concluir toda a baixa da transferencia
                    if (ocorrenciaRetorno.Pago) this.EnviarEAnexarComprovanteTransferenciaParaCliente(contrato, transferencia);
                }
                catch (Exception e)
                {
                    // Same handling as the "TEC" loop, so the return is flagged and the log is
                    // cleaned and truncated.
                    ocorrenciaRetorno.LogDoProcessamento = e.Message.Replace("\n", "").Replace("\r", "").MaxLength(TamamhoLogProcessamento);
                    retorno.ErroDeProcessamento = true;

                    ocorrenciasDeTransferenciasProcessadas.Add(ocorrenciaRetorno);
                }
            }

            // Successful occurrences were already saved inside their transactions, so this writes
            // only the failures' logs.
            if (ocorrenciasDeTransferenciasProcessadas.Any()) _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(ocorrenciasDeTransferenciasProcessadas);
        }

        /// <summary>
        /// A null contract sends nothing. When EnviarComprovanteProcessamentoRetorno is set, the
        /// receipt is emailed. Receipts are generated only when emailing is off and
        /// AnexarComprovanteDocumentos is on, so with both flags set only the email call runs.
        /// </summary>
        private void EnviarEAnexarComprovanteTransferenciaParaCliente(ContratoBancarioDePagamento contrato, TransferenciaParaCliente transferencia)
        {
            if (contrato == null) return;

            if (contrato.EnviarComprovanteProcessamentoRetorno)
                _servicoComprovanteDePagamento.EnviarEmailComprovante(new List<TransferenciaParaCliente> { transferencia });

            if (!contrato.EnviarComprovanteProcessamentoRetorno && contrato.AnexarComprovanteDocumentos)
                _servicoComprovanteDePagamento.GerarComprovantes(new List<TransferenciaParaCliente> { transferencia });
        }

        /// <summary>
        /// Creates an open return record for the contract and file. AnoMesArquivo is the file's
        /// creation year followed by its two-digit month, parsed as a six-digit integer, and
        /// DataDeCriacao is local time.
        /// </summary>
        private RetornoDeOrdemDePagamento InstanciaRetornoDePagamento(ContratoBancarioDePagamento contrato, FileInfo informacaoArquivo, string hashArquivo)
        {
            return new RetornoDeOrdemDePagamento()
            {
                CodigoDoContrato = contrato.Codigo, Descricao = informacaoArquivo.Name, StatusEnum = StatusDoRetornoDeOrdemDePagamento.Aberto,
                UsuarioProcesso = this.ObterUsuarioDoProcesso(), DataDeCriacao = DateTime.Now,
                AnoMesArquivo = Convert.ToInt32(informacaoArquivo.CreationTime.ToString("yyyyMM")), HashArquivo = hashArquivo
            };
        }
    }
}
