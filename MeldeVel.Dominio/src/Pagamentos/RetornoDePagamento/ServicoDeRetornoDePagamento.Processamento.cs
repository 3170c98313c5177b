/*
 * Settles a batch of validated payment returns. The public Processar rejects the whole batch if
 * any return is not Validado. It loads contracts, return occurrences and the accounting-period
 * restriction once, then handles each return in code order. Each return takes one of two paths:
 * individual settlement, or grouped settlement of boletos, transfers between accounts and
 * transfers to clients. Either way the return is then marked Processado, stamped with user and
 * time, and saved. Transfer-to-client settlement first settles paid, identified occurrences in
 * groups, then copies bank data onto the transfers, saves them and may email receipts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public partial class ServicoDeRetornoDePagamento : IServicoDeRetornoDePagamento
    {
        public void Processar(List<RetornoDeOrdemDePagamento> retornosDeOrdemDePagamento
            , Action<string, object> logDeErro = null)
        {
            // Collects the codes of returns that are not Validado. A single such return aborts the
            // whole batch before any return is processed; codes 7 and 9 give the message
            // "Retorno(s) [7,9] ...".
            var retornosComStatusDiferenteDeValidado = retornosDeOrdemDePagamento.Where(x => x.StatusEnum != StatusDoRetornoDeOrdemDePagamento.Validado).Select(x => x.Codigo).ToList();
            if (((Decimal)retornosComStatusDiferenteDeValidado.Count) > 0)
            {
                var codigoDosRetornos = string.Join(",", retornosComStatusDiferenteDeValidado.Select(x => x));
                var mensaError = "Retorno(s) [" + codigoDosRetornos + "] com status diferente de Validado, não permitidos para Processamento!";
                throw new Exception(mensaError);
            }
            // Contracts are fetched once for the distinct contract codes, so the per-return step
            // only searches this list in memory.
            var codigoDosContratos = retornosDeOrdemDePagamento.Select(x => x.CodigoDoContrato).Distinct().ToArray();
            var contratos = _todosOsContratos.ObterPor(codigoDosContratos);
            var codigoDosRetornados = retornosDeOrdemDePagamento.Select(x => x.Codigo).Distinct().ToList();
            // Occurrences for every return are loaded in one call; the per-return step filters
            // them by RetornoDeOrdemDePagamentoId.
            var ocorrenciasDosRetornos = _todasAsOcorreceniasDeRetornoDePagamento.ObterTodasCodigosRetornos(codigoDosRetornados);
            
            // The restriction is read once, so every settlement call in this batch receives the
            // same restriction object.
            var restricaoDeLancamento = _servicoDeAutorizacaoDePeriodoContabil.ObterRestricaoDeLancamento();

            // Each return is saved on its own inside the loop. If a later return throws, the
            // earlier ones have already been passed to Atualizar.
            foreach (var retorno in retornosDeOrdemDePagamento.OrderBy(x => x.Codigo))
            {
                Processar(retorno, logDeErro, contratos, ocorrenciasDosRetornos, restricaoDeLancamento);
            }
        }

        private void Processar(RetornoDeOrdemDePagamento retorno, Action<string, object> logDeErro, List<ContratoBancarioDePagamento> contratos, List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDosRetornos, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            try
            {
                // A return whose contract is not found gets a new default contract, so the flag
                // reads below do not hit a null reference.
                var contrato = contratos.FirstOrDefault(x => x.Codigo == retorno.CodigoDoContrato) ?? new ContratoBancarioDePagamento();

                var ocorrenciasDoRetorno = ocorrenciasDosRetornos.Where(x => x.RetornoDeOrdemDePagamentoId == retorno.Codigo).ToList();
                // The individual path is taken when either the contract flag or the payment
                // parameter is set; otherwise the grouped path below runs.
                if (contrato.ProcessarBaixaIndividualRetorno || _parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
                {
                    retorno.ErroDeProcessamento = false;
                    ProcessarBaixasIndividualBoletos(ocorrenciasDoRetorno, contrato, logDeErro, retorno, restricaoDeLancamento);
                    ProcessarBaixasIndividualTransferencia(ocorrenciasDoRetorno, logDeErro, retorno, contrato, restricaoDeLancamento);
                    retorno.StatusEnum = StatusDoRetornoDeOrdemDePagamento.Processado;
                    retorno.UsuarioProcesso = ObterUsuarioDoProcesso();
                    retorno.DataDeCriacao = DateTime.Now;
                    _todosOsRetornoDePagamento.Atualizar(retorno);
                    return;
                }
                retorno.ErroDeProcessamento = false;
                // Keeps only occurrences that have a boleto number and no transfer number; reading
                // .Value is covered by the null check in the same filter.
                var transEntreCtaBoleto = ocorrenciasDoRetorno.Where(x => x.NrBoleto != null && x.NrTransferencia == null).Select(x => x.NrBoleto.Value).ToList();
                
                var boletos = _servicoDePagamento.ObterPor(transEntreCtaBoleto, false);

                // Boletos are settled first, then transfers between accounts, then transfers to
                // clients, all against the same occurrence list.
                ProcessarBaixasDeBoletos(ocorrenciasDoRetorno, contrato, boletos, restricaoDeLancamento);
                
                ProcessarBaixasDeTransferenciaEntreContas(ocorrenciasDoRetorno, restricaoDeLancamento);
                
                ProcessarBaixasDeTransferenciaParaCliente(ocorrenciasDoRetorno, contrato, restricaoDeLancamento);

                retorno.StatusEnum = StatusDoRetornoDeOrdemDePagamento.Processado;
                retorno.UsuarioProcesso = ObterUsuarioDoProcesso();
                retorno.DataDeCriacao = DateTime.Now;
                _todosOsRetornoDePagamento.Atualizar(retorno);
            }
            catch (Exception ex)
            {
                // Prefixes the failing return's code so the caller can tell which return of the
                // batch broke; only the inner message text is kept.
                var mensagem = string.Format("Não foi possivel processar retorno {0}", retorno.Codigo) + "\nDetalhe: " + ex.Message;
                throw new Exception(mensagem);
            }
        }

        private void ProcessarBaixasDeTransferenciaParaCliente(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno, ContratoBancarioDePagamento contrato, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // Selects occurrences with a positive TecId, no observation and a transfer number
            // starting with "TPC".
            var transEntreCtaTransferencia = ocorrenciasDoRetorno.Where(x => x.TecId > 0 && string.IsNullOrEmpty(x.Observacao) && x.NrTransferencia.StartsWith("TPC")).ToList();
            var transferenciaClienteId = transEntreCtaTransferencia.Select(x => x.TecId).ToList();

            // ToDictionary throws if the service returns two transfers with the same Id.
            var transferenciasClientes = _servicoDeTransferenciaParaCliente.ObterPor(transferenciaClienteId, false).ToDictionary(t => t.Id, t => t);

            var transferenciasBaixadasAgrupadas = new List<TransferenciaParaCliente>();

            // The grouped pass fills transferenciasBaixadasAgrupadas, from which the SAP code and
            // form item are copied below.
            ProcessarBaixasAgrupadasTransferenciaParaCliente(transEntreCtaTransferencia, transferenciasClientes, transferenciasBaixadasAgrupadas, restricaoDeLancamento);

            var transferenciasBaixadas = new List<TransferenciaParaCliente>();
            // Only occurrences whose processing log is null or empty after MaxLength is applied
            // get bank data applied here.
            foreach (var tecIndividual in transEntreCtaTransferencia.Where(x => string.IsNullOrEmpty(x.LogDoProcessamento.MaxLength(TamamhoLogProcessamento))))
            {
                var ocorrencia = ObterOcorrenciasDoPagamentoParaTransferencia(tecIndividual);

                ocorrencia.ChaveTransferenciaCliente = tecIndividual.TecId;
                // Throws KeyNotFoundException if the service did not return this TecId; the outer
                // catch rethrows it with the return code.
                var transferencia = transferenciasClientes[tecIndividual.TecId];
                transferencia.NossoNumeroBanco = tecIndividual.NossoNumero;
                transferencia.Situacao = tecIndividual.Situacao;
                transferencia.AutenticacaoDoPagamento = tecIndividual.AutenticacaoDoPagamento;
                transferencia.Ocorrencias.Add(ocorrencia);

                // A transfer that the grouped pass did not settle gets a null SAP code and form
                // item.
                var transferenciaBaixada = transferenciasBaixadasAgrupadas.FirstOrDefault(x => x.Id == transferencia.Id);
                transferencia.CodigoTransferenciaSap = transferenciaBaixada?.CodigoTransferenciaSap;
                transferencia.ItemDeFormulario = transferenciaBaixada?.ItemDeFormulario;

                transferenciasBaixadas.Add(transferencia);
            }

            // With nothing settled, no update is made and no receipt is sent.
            if (!transferenciasBaixadas.Any()) return;
            _servicoDeTransferenciaParaCliente.Atualizar(transferenciasBaixadas);

            // A null contract or a false flag skips the receipt email.
            if (contrato?.EnviarComprovanteProcessamentoRetorno ?? false)
                _servicoComprovanteDePagamento.EnviarEmailComprovante(transferenciasBaixadas);
        }

        private void ProcessarBaixasAgrupadasTransferenciaParaCliente(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasAProcessar, Dictionary<int, TransferenciaParaCliente> transferenciasDasOcorrencias, List<TransferenciaParaCliente> transferenciasBaixadas, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // Occurrences that are not both paid and identified take no part in grouped
            // settlement.
            var pagamentosIdentificados = ocorrenciasAProcessar.Where(o => o.Pago && o.Identificado).ToList();

            // Occurrences sharing branch, payment date and payment form form one group. For
            // example, three paid transfers from branch 1 on the same day by the same form make a
            // single Baixar call.
            var transBaixas = pagamentosIdentificados.GroupBy(o => new { o.CodigoDaFilial, DataPagamento = o.Data, o.FormaDePagamento }).ToList();

            // Installments for all transfers are loaded in one call and split per transfer inside
            // the loop.
            var transferenciasParcelas = _servicoDeTransferenciaParaCliente.ObterTransferenciaClienteParcelasPor(transferenciasDasOcorrencias.Select(c => c.Key).ToList());

            foreach (var transBaixa in transBaixas)
            {
                // The group members are selected from the paid and identified occurrences only, so
                // only those are settled as Pago.
                var transferencias = pagamentosIdentificados.Where(x => x.CodigoDaFilial == transBaixa.Key.CodigoDaFilial && x.Data == transBaixa.Key.DataPagamento && x.FormaDePagamento == transBaixa.Key.FormaDePagamento).ToList();

                var transferenciasParaBaixas = new List<TransferenciaParaCliente>();

                foreach (var transferencia in transferencias)
                {
                    var transferenciaParaCliente = transferenciasDasOcorrencias[transferencia.TecId];
                    transferenciaParaCliente.Parcelas = transferenciasParcelas.Where(c => c.TransferenciaId == transferenciaParaCliente.Id).ToList();
                    transferenciaParaCliente.DataDoPagamento = transferencia.Data;
                    transferenciaParaCliente.StatusEnum = BoletoStatus.Pago;
                    transferenciasParaBaixas.Add(transferenciaParaCliente);
                }

                // The whole group is settled in one call, with the period restriction passed
                // along.
                _servicoDeTransferenciaParaCliente.Baixar(transferenciasParaBaixas, restricaoDeLancamento);
                var ocorrenciasNaoProcessadas = new List<OcorrenciaDoRetornoDeOrdemDePagamento>();
                foreach (var transferenciaEntreConta in transferenciasParaBaixas)
                {
                    // Each settled transfer is matched back to its occurrence by TecId so the SAP
                    // code, read after Baixar has run, is stored on the occurrence.
                    var ocorrencia = transferencias.FirstOrDefault(x => x.TecId == transferenciaEntreConta.Id);

                    if (ocorrencia == null)
                        continue;

                    ocorrencia.CodigoContasAPagar = transferenciaEntreConta.CodigoTransferenciaSap;
                    ocorrenciasNaoProcessadas.Add(ocorrencia);
                }

                // Occurrences are saved once per group, right after that group's settlement.
                _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(ocorrenciasNaoProcessadas);
                // Accumulates the settled transfers so the caller can reuse their SAP codes and
                // form items.
                transferenciasBaixadas.AddRange(transferenciasParaBaixas);
            }
        }

        private void ProcessarBaixasDeBoletos(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno, ContratoBancarioDePagamento contrato
            , List<Boleto> boletos, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento)
        {
            // With no boletos, neither the grouped pass nor the situation update runs.
            if (!boletos.Any()) return;
            ProcessarBaixasAgrupadasBoletos(ocorrenciasDoRetorno, contrato, boletos, restricaoDeLancamento);

            // Only occurrences with no observation and an empty processing log after MaxLength are
            // linked to boletos for the situation update.
            var ocorrenciasVinculadas = ocorrenciasDoRetorno.Where(x => string.IsNullOrEmpty(x.Observacao) && string.IsNullOrEmpty(x.LogDoProcessamento.MaxLength(TamamhoLogProcessamento))).ToList();
            var boletosComOcorrenciasEncontradas = ObterBoletosComOcorrencias(ocorrenciasVinculadas, boletos);
            if (!boletosComOcorrenciasEncontradas.Any()) return;
            AtualizarSituacaoBoleto(boletosComOcorrenciasEncontradas);
        }
    }
}
