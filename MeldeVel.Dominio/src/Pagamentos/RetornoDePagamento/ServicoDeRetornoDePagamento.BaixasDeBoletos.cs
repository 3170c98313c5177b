/*
 * Processes a bank payment return for slips in one of two ways: grouped, where liquidated
 * occurrences become status transactions per bank, payment date and branch, and individual, where
 * each occurrence is handled in its own transaction and failures are collected. Before either path
 * works on an occurrence, ObterSituacaoDoBoletoTrataTitulosEnviadosEmBatchSap fills in its missing
 * situation and payable code from the slip. Slip lists are loaded once and handed to the helpers,
 * which find the matching slip by its BoeKey. An anticipated slip gets an accounting entry: built
 * here from the contract's bank account and risk account, or passed to the payment service when
 * the contract names a risk partner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public partial class ServicoDeRetornoDePagamento : IServicoDeRetornoDePagamento
    {
        /// <summary>
        /// Grouped path: liquidations become one Gerado-to-Pago status transaction per bank,
        /// payment date and branch. After that, every reversal and every cancellation is handled on
        /// its own. Here the slips are loaded by payable code, and no error list is passed on.
        /// </summary>
        private void ProcessarBaixasAgrupadasBoletos(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno, ContratoBancarioDePagamento contrato, List<Boleto> boletos, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // The grouping is built here, before the situations are filled in below, so the group
            // keys come from each occurrence's situation as it was received.
            var transBaixas = ocorrenciasDoRetorno
                .OrderBy(r => r.CodigoDoBanco)
                .Where(r => r.Situacao == (int)BoletoSituacao.Liquidado)
                .GroupBy(r => new { r.CodigoDoBanco, r.DataPagamento, r.CodigoDaFilial })
                .ToList();

            // The loaded slips are passed in, so each occurrence is matched in memory and does not
            // cost a separate read.
            ocorrenciasDoRetorno.ForEach(o => { ObterSituacaoDoBoletoTrataTitulosEnviadosEmBatchSap(o, boletos); });

            // The license check covers every branch in the return, in any situation, not only the
            // liquidated ones.
            _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLicenca(ocorrenciasDoRetorno));

            foreach (var transBaixa in transBaixas)
            {
                var transacaoBaixa = new TransacaoDeStatusDeBaixa
                {
                    StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
                    StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
                    DataPagamento = transBaixa.Key.DataPagamento
                };

                // This filter runs again on the completed situations for this group's key and
                // keeps one entry per payable code, taking the slip number of that code's first
                // occurrence. Example: three occurrences with payable codes 10, 10 and 12 give two
                // entries.
                var contaAPagarBoletoSaps = ocorrenciasDoRetorno
                    .Where(r => r.Situacao == (int)BoletoSituacao.Liquidado && 
                                r.CodigoDoBanco == transBaixa.Key.CodigoDoBanco &&
                                r.CodigoDaFilial == transBaixa.Key.CodigoDaFilial && 
                                r.DataPagamento == transBaixa.Key.DataPagamento)
                    .GroupBy(o => new { o.CodigoContasAPagar })
                    .Select(o => new ContaAPagarBoletoSap
                    {
                        CodigoContasAPagar = o.Key.CodigoContasAPagar,
                        CodigoDoBoleto = o.First().NumeroDoBoleto
                    })
                    .ToList();

                // If no occurrence matches the key, no transaction is recorded and no receipt is
                // produced for this group.
                if (!contaAPagarBoletoSaps.Any())
                    continue;

                transacaoBaixa.Contrato = contrato;
                transacaoBaixa.ContasAPagas = contaAPagarBoletoSaps;
                _todasAsTransacoesDeStatusDeBaixa.AtualizarStatus(transacaoBaixa);

                // The IDs are payable codes, not slip keys, and they are already distinct because
                // the entries above were grouped by payable code.
                var boletosIds = transacaoBaixa.ContasAPagas.GroupBy(c => c.CodigoContasAPagar).Select(c => (long)c.Key).ToList();

                var boletosDaTransacao = _servicoDePagamento.ObterPor(boletosIds, false);

                // A null contract turns off both the email and the attachment. If email is on,
                // receipts are not generated separately, even when attaching is also on.
                var enviarEmail = contrato?.EnviarComprovanteProcessamentoRetorno ?? false;
                if (enviarEmail)
                    _servicoComprovanteDePagamento.EnviarEmailComprovante(boletosDaTransacao, null, false);

                var anexarComprovante = contrato?.AnexarComprovanteDocumentos ?? false;
                if (!enviarEmail && anexarComprovante)
                    _servicoComprovanteDePagamento.GerarComprovantes(boletosDaTransacao);
            }

            // Reversals do not depend on the grouping. Each one is passed with a null error list,
            // so this path collects no per-occurrence failures.
            var ocorrenciasProcessamento = ocorrenciasDoRetorno.Where(r => r.Situacao == (int)BoletoSituacao.Estorno).ToList();
            var boletoIds = ocorrenciasProcessamento.Select(r => (long)r.CodigoContasAPagar).ToList();
            var boletosDosEstornos = _servicoDePagamento.ObterPor(boletoIds, false);
            foreach (var ocorrencia in ocorrenciasProcessamento)
            {
                EstornoDaPrevisao(contrato, ocorrencia, boletosDosEstornos, restricaoDeLancamento, null);
            }

            // Cancellations work like reversals: their slips are read by payable code and each
            // occurrence is handled with a null error list.
            var ocorrenciasCancelamento = ocorrenciasDoRetorno.Where(r => r.Situacao == (int)BoletoSituacao.Cancelado).ToList();
            boletoIds = ocorrenciasCancelamento.Select(r => (long)r.CodigoContasAPagar).ToList();
            var boletosDosCancelamentos = _servicoDePagamento.ObterPor(boletoIds, false);
            foreach (var ocorrencia in ocorrenciasCancelamento)
            {
                CancelamentoDaPrevisao(contrato, ocorrencia, boletosDosCancelamentos, restricaoDeLancamento, null);
            }
        }

        /// <summary>
        /// Builds one licensing entry per distinct branch, all pointing at the currently connected
        /// SAP company database.
        /// </summary>
        private List<EmpresaLicenciamento> ObterEmpresasParaValidarLicenca(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno)
            => ocorrenciasDoRetorno
                .GroupBy(r => r.CodigoDaFilial)
                .Select(o => new EmpresaLicenciamento()
                {
                    CodigoDaFilial = o.Key,
                    BancoDeDados = _empresaDoSapConectada.CompanyDb
                }).ToList();

        /// <summary>
        /// Completes an occurrence from its slip: a slip whose payable SAP already holds (titles
        /// sent in a batch) hands its payable code to the occurrence that lacks one, and a slip's
        /// situation fills an occurrence that has none. Without the loaded slips the slip is read
        /// by its key; an unknown slip leaves the occurrence as it is.
        /// </summary>
        private void ObterSituacaoDoBoletoTrataTitulosEnviadosEmBatchSap(OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia, List<Boleto> boletos)
        {
            // When the list is null, which is how the individual path calls it, each occurrence
            // causes its own read of the slip by key.
            var boleto = boletos != null ? boletos.FirstOrDefault(b => b.BoeKey == ocorrencia.Boleto) : _servicoDePagamento.ObterPor(ocorrencia.Boleto);
            if (boleto == null) return;

            if (ocorrencia.Situacao == 0)
                ocorrencia.Situacao = boleto.SituacaoDoBoleto;

            if (ocorrencia.CodigoContasAPagar.To<int>() <= 0 && boleto.ContaPagarId > 0)
                ocorrencia.CodigoContasAPagar = boleto.ContaPagarId;
        }

        /// <summary>
        /// Individual path: each slip occurrence runs in its own transaction. A failure is recorded
        /// on the occurrence and processing continues, so one bad occurrence does not stop the
        /// others. After the loop, the transitory-account entries are generated for all filtered
        /// occurrences, including the ones that failed, and then the failed occurrences are
        /// persisted.
        /// </summary>
        private void ProcessarBaixasIndividualBoletos(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno, ContratoBancarioDePagamento contrato, Action<string, object> logDeErro, RetornoDeOrdemDePagamento retorno, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // Only the slips' occurrences are processed here: those with a transfer (TecId) go
            // through ProcessarBaixasIndividualTransferencia.
            var ocorrenciasDoRetornoOrdenadas = ocorrenciasDoRetorno
                .Where(o => o.TecId == 0)
                .OrderBy(r => r.CodigoDoBanco)
                .ToList();

            // The situations have to be filled in before the loop below, because the loop sorts
            // and switches on Situacao.
            ocorrenciasDoRetornoOrdenadas.ForEach(o => { ObterSituacaoDoBoletoTrataTitulosEnviadosEmBatchSap(o, null); });

            // The slips are read by the occurrences' slip keys, as the transitory-account entries
            // below read them: an occurrence whose payment was not posted yet has no payable code.
            var boletosIds = ocorrenciasDoRetornoOrdenadas.Select(o => (long)o.Boleto).ToList();
            var boletos = _servicoDePagamento.ObterPor(boletosIds, false);
            var ocorrenciasComErrosDeProcessamento = new List<OcorrenciaDoRetornoDeOrdemDePagamento>();

            // OrderBy is stable, so occurrences that share a situation keep their bank-code order.
            foreach (var ocorrencia in ocorrenciasDoRetornoOrdenadas.OrderBy(r => r.Situacao))
            {
                try
                {
                    // Complete is only reached when the switch finishes without throwing, so an
                    // occurrence that fails inside the switch never completes its transaction.
                    using (var controleTransaco = _controleDeTransacao.Crie())
                    {
                        switch (ocorrencia.Situacao)
                        {
                            case (int)BoletoSituacao.Estorno :
                            {
                                EstornoDaPrevisao(contrato, ocorrencia, boletos, restricaoDeLancamento, ocorrenciasComErrosDeProcessamento);
                                break;
                            }
                            case (int)BoletoSituacao.Cancelado :
                            {
                                CancelamentoDaPrevisao(contrato, ocorrencia, boletos, restricaoDeLancamento, ocorrenciasComErrosDeProcessamento);
                                break;
                            }
                            default:
                            {
                                // This test reads Status, not Situacao, against the Antecipado
                                // value. An occurrence that is paid or anticipated gets its
                                // anticipation entry first and is then written off.
                                // GerarLancamentoContabilPosAntecipacao catches its own errors, so
                                // the write-off still runs after it fails.
                                if (ocorrencia.Pago || ocorrencia.Status == (int)BoletoSituacao.Antecipado)
                                {
                                    GerarLancamentoContabilPosAntecipacao(contrato, ocorrencia, boletos, ocorrenciasComErrosDeProcessamento, retorno, restricaoDeLancamento);
                                    BaixarBoletoIndividual(contrato, ocorrencia, boletos, ocorrenciasComErrosDeProcessamento, retorno, restricaoDeLancamento);
                                }
                                else
                                {
                                    // For an occurrence that is not paid, a slip already in Pago
                                    // status blocks the change of situation. The exception message
                                    // names both situations.
                                    var boletoAtual = boletos.FirstOrDefault(b => b.BoeKey == ocorrencia.Boleto);
                                    var boletoComOcorrencia = ObterBoletoComOcorrencia(ocorrencia);
                                    if (boletoAtual?.BoeStatusEnum == BoletoStatus.Pago)
                                        throw new Exception($"Boleto [{boletoAtual.BoeKey}] com situação [{boletoAtual.BoletoSituacaoEnum.GetDescription()}] não pode ser alterado para situação [{boletoComOcorrencia.BoletoSituacaoEnum.GetDescription()}] ");
                                    var boletosParaAtualizar = new List<Boleto> { boletoComOcorrencia };
                                    AtualizarSituacaoBoleto(boletosParaAtualizar);
                                }

                                break;
                            }
                        }

                        controleTransaco.Complete();
                    }

                    // Receipts are sent after the transaction block has ended. If sending fails,
                    // the catch below still records it, even though Complete was already called.
                    if (ocorrencia.Pago)
                        EnviarEAnexarComprovanteCasoNecessario(contrato, ocorrencia);
                }
                catch (Exception ex)
                {
                    // The flag is assigned, not accumulated. A failing occurrence that has a
                    // payable code sets it to false, and one without a code sets it to true, so
                    // the last failure decides the value.
                    retorno.ErroDeProcessamento = !(ocorrencia.CodigoContasAPagar > 0);
                    // Line breaks are removed and the message is cut to TamamhoLogProcessamento so
                    // that it fits the occurrence's log field.
                    ocorrencia.LogDoProcessamento = ex.Message.Replace("\n", "").Replace("\r", "").MaxLength(TamamhoLogProcessamento);
                    ocorrenciasComErrosDeProcessamento.Add(ocorrencia);
                    logDeErro?.Invoke("Erro: " + ex.Message, ex);
                }
            }

            GerarLancamentosContaTransitoria(ocorrenciasDoRetornoOrdenadas, contrato);

            // Only failed occurrences are written back here, in a single batch.
            if(ocorrenciasComErrosDeProcessamento.Any())
                _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(ocorrenciasComErrosDeProcessamento);
        }

        /// <summary>
        /// Cancels the payable behind the occurrence's slip, but only when
        /// NaoUtilizarFuncionalidadeBoletosSap is true; otherwise it does nothing.
        /// </summary>
        private void CancelarContasAPagar(List<Boleto> boletos, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia)
        {
            try
            {
                if (!_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
                    return;

                using (var controleTransacao = _controleDeTransacao.Crie())
                {
                    var boleto = boletos.FirstOrDefault(b => b.BoeKey == ocorrencia.Boleto);
                    _todasAsContasAPagar.Cancelar(boleto.ContaPagarId, null);
                    controleTransacao.Complete();
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the whole exception text, stack trace included, in
                // the message.
                throw new Exception($"Não foi possivel cancelar Contas a Pagar. Erro:[{ex}]");
            }
        }

        /// <summary>
        /// Runs only for occurrences whose Status is Antecipado and whose slip is in the loaded
        /// list. It posts the anticipation, copies the slip's payable ID onto the slip built from
        /// the occurrence, and updates its situation. Errors are caught and not rethrown: the
        /// occurrence gets the log text, the return is marked as failed, and the occurrence is
        /// added to the error list.
        /// </summary>
        private void GerarLancamentoContabilPosAntecipacao(ContratoBancarioDePagamento contrato, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia, List<Boleto> boletos, List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrenciasComErros, RetornoDeOrdemDePagamento retorno, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            try
            {
                if (ocorrencia.Status != (int)BoletoSituacao.Antecipado)
                    return;

                var boleto = boletos.FirstOrDefault(b => b.BoeKey == ocorrencia.Boleto);
                if (boleto == null)
                    return;

                ProcessarContabilizacaoDeAntecipacao(contrato, ocorrencia, retorno, boleto, restricaoDeLancamento);

                var boletoComOcorrencia = ObterBoletoComOcorrencia(ocorrencia);
                boletoComOcorrencia.ContaPagarId = boleto.ContaPagarId;

                // The payable code is saved to the occurrence only when it was missing. Example: a
                // code of 0 and a slip ContaPagarId of 57 store 57.
                if (ocorrencia.CodigoContasAPagar.To<int>() <= 0)
                {
                    ocorrencia.CodigoContasAPagar = boleto.ContaPagarId;
                    _todasAsOcorreceniasDeRetornoDePagamento.Atualizar(ocorrencia);
                }

                AtualizarSituacaoBoleto(new List<Boleto> { boletoComOcorrencia });
            }
            catch (Exception ex)
            {
                ocorrencia.LogDoProcessamento = ex.Message.Replace("\n", "").Replace("\r", "").MaxLength(TamamhoLogProcessamento);
                retorno.ErroDeProcessamento = true;
                listaDeOcorrenciasComErros.Add(ocorrencia);
            }
        }

        private void ProcessarContabilizacaoDeAntecipacao(ContratoBancarioDePagamento contrato, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia, RetornoDeOrdemDePagamento retorno, Boleto boleto, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // An empty risk-partner code means the entry is built locally. Otherwise the payment
            // service writes off the risk entry from Gerado to Pago on the occurrence date, with
            // the return code as text.
            if (string.IsNullOrEmpty(contrato.ParceiroRiscoSacadoCodigo))
            {
                GerarLancamentoContabilDeAntecipacao(contrato, ocorrencia, retorno, boleto);
            }
            else
            {
                _servicoDePagamento.BaixarLancamentoContabilDeRiscoSacado(contrato, boleto, ocorrencia.Data, StatusDasTransacaosDeBaixa.Gerado, StatusDasTransacaosDeBaixa.Pago, restricaoDeLancamento, retorno.Codigo.ToString());
            }
        }

        /// <summary>
        /// Builds a two-line entry that credits the contract's bank account and debits the
        /// contract's risk account for the occurrence value. If the entry is created, it is then
        /// linked to the slip and the partner through a payment record.
        /// </summary>
        private void GerarLancamentoContabilDeAntecipacao(ContratoBancarioDePagamento contrato, OcorrenciaDoRetornoDeOrdemDePagamento ocorrencia, RetornoDeOrdemDePagamento retorno, Boleto boleto)
        {
            var listaContasBancarias = _todasAsContasBancariasDaEmpresa.ObterTodasPor(new List<string> { contrato.CodigoDoBanco });
            // Account and agency are compared after trimming, removing leading zeros and keeping
            // only the part before the first '-'. Example: "00012345-6" and "12345-9" both become
            // "12345" and match. If no account matches, the credit line has no ledger account.
            var contaBancaria = listaContasBancarias?
                .FirstOrDefault(conta =>
                    conta.CodigoDoPais.Trim() == contrato.PaisDoBanco?.Trim() &&
                    conta.CodigoDoBanco.Trim() == contrato.CodigoDoBanco?.Trim() &&
                    conta.NumeroDaConta?.Trim().TrimStart('0').Split('-')[0] == contrato.ContaCorrente?.Trim().TrimStart('0').Split('-')[0] &&
                    conta.NumeroDaAgencia?.Trim().TrimStart('0').Split('-')[0] == contrato.Agencia?.Trim().TrimStart('0').Split('-')[0]);

            var lancamento = new LancamentoContabil
            {
                DataLancamento = ocorrencia.Data,
                DataVencimento = boleto.DataVencimento,
                DataReferencia = ocorrencia.Data,
                Referencia = boleto.DocumentoId.ToString(),
                Historico = $"Risco Sacado - {retorno.Codigo}"
            };
            lancamento.Linhas.Add(new LancamentoContabilLinha
            {
                FilialId = contrato.CodigoDaFilial,
                ContaContabil = contaBancaria?.ContaContabil,
                ValorCredito = ocorrencia.ValorLancamento,
                DataLancamento = ocorrencia.Data,
                DataReferencia = ocorrencia.Data
            });
            // The debit line sets no dates, unlike the credit line.
            lancamento.Linhas.Add(new LancamentoContabilLinha
            {
                FilialId = contrato.CodigoDaFilial,
                ContaContabil = contrato.ContaRiscoSacadoCodigo,
                ValorDebito = ocorrencia.ValorLancamento
            });

            var idLancamentoContabil = _todosOsLancamentosContabil.Incluir(lancamento, null);

            // A non-positive ID from Incluir means the entry was not created, so no payment record
            // is written.
            if (idLancamentoContabil <= 0)
                return;

            // The payment record links the created entry to the slip key, the slip number, the
            // partner, the branch, the return code and the slip's payable ID.
            var lancamentoPagamento = new LancamentoPagamento
            {
                TipoLancamento = TipoLancamentoPagamentoEnum.RiscoSacado.GetDescription(),
                NumeroPagamento = ocorrencia.Boleto,
                NumeroDocumento = ocorrencia.NumeroDoBoleto,
                NumeroParceiro = ocorrencia.ParceiroCodigo,
                NomeParceiro = ocorrencia.ParceiroNome,
                CodigoDaFilial = ocorrencia.CodigoDaFilial,
                Observacao = $"Risco Sacado - {retorno.Codigo}",
                CodigoRetorno = retorno.Codigo,
                IdLancamentoContabil = idLancamentoContabil,
                CodigoContasPagar = boleto.ContaPagarId
            };
            _todosOsLancamentoPagamento.IncluirListaDeLancamento(lancamentoPagamento);
        }
    }
}
