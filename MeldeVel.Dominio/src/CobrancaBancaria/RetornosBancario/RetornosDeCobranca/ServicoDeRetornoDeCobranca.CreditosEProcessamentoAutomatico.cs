/*
 * Imports bank collection return files and processes them, and handles the closed-instalment
 * decisions and fee postings used along the way. ImportacaoRetorno reads files matching each
 * contract's filter from its return directory into returns, then moves each file to the imported
 * or error folder. ProcessarAutomatico later runs the stored returns through ProcessarRetorno,
 * with a retry limit. Before processing, the guard methods throw when occurrences hold closed
 * instalments that have no decision, or when values diverge. The Definir methods record those
 * decisions by reloading the return, flagging occurrences and writing them inside a transaction.
 * Methods that take a log callback store it in the shared LogDeErroServico property.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Excecoes;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Builds a two-line journal entry for the occurrence's TaxaBancaria and returns the number
        /// that Incluir gives back. Both lines carry the same amount, so debit always equals
        /// credit. If TipoContabilizacaoDespesaCartorioEnum matches neither case, the entry still
        /// goes to Incluir, but with no lines.
        /// </summary>
        private int PrepararEGravarLcmDespesaEmCartorio(EmpresaLocal empresaLocal, RetornoCobrancaOcorrencia ocorrencia, ContratoBancario contratoBancario, string historico)
        {
            // Zero is the "nothing posted" result for contracts that do not account bank fees, and
            // no entry is created.
            if (contratoBancario.NaoContabilizarTarifaBancaria)
                return 0;

            // One date serves as posting, due and reference date on the header, and each line
            // copies it from there.
            var dataLancamentoContabil = ObterDataLancamentoContabil(ocorrencia);

            var lancamentoContabil = new LancamentoContabil
            {
                DataLancamento = dataLancamentoContabil,
                DataVencimento = dataLancamentoContabil,
                DataReferencia = dataLancamentoContabil,
                Historico = historico
            };

            switch (contratoBancario.TipoContabilizacaoDespesaCartorioEnum)
            {
                // The debit line names the partner through ParceiroCodigo rather than an account,
                // and the credit goes to the contract's notary write-off account.
                case(TipoContabilizacaoDespesaCartorioEnum.LancarDespesaCartorioContaCartorioEParceiro):
                    // débito do parceiro
                    lancamentoContabil.Linhas.Add(new LancamentoContabilLinha
                    {
                        DataVencimento = lancamentoContabil.DataVencimento,
                        DataLancamento = lancamentoContabil.DataLancamento,
                        DataReferencia = lancamentoContabil.DataReferencia,
                        ParceiroCodigo = ocorrencia.ParceiroCodigo,
                        ValorDebito = ocorrencia.TaxaBancaria,
                        FilialId = empresaLocal.CodigoDaFilial,
                        Historico = historico
                    });

                    // crédito da conta de baixa de cartório
                    lancamentoContabil.Linhas.Add(new LancamentoContabilLinha
                    {
                        DataVencimento = lancamentoContabil.DataVencimento,
                        DataLancamento = lancamentoContabil.DataLancamento,
                        DataReferencia = lancamentoContabil.DataReferencia,
                        ContaContabil = contratoBancario.ContaContabilBaixaCartorio,
                        ValorCredito = ocorrencia.TaxaBancaria,
                        FilialId = empresaLocal.CodigoDaFilial,
                        Historico = historico
                    });

                    break;

                // Both sides are accounts here. With CreditarCustaComCartorio true, ContaContabil
                // is debited and ContaContabilBaixaCartorio credited; with it false the two swap.
                case(TipoContabilizacaoDespesaCartorioEnum.LancarDespesaCartorioContaCartorioEContaBanco):

                    // o flag CreditarCustaComCartorio inverte as contas de débito e crédito
                    var contaContabilBancoDebito = contratoBancario.CreditarCustaComCartorio ? contratoBancario.ContaContabil : contratoBancario.ContaContabilBaixaCartorio;

                    var contaContabilBancoCredito = contratoBancario.CreditarCustaComCartorio ? contratoBancario.ContaContabilBaixaCartorio : contratoBancario.ContaContabil;

                    // débito
                    lancamentoContabil.Linhas.Add(new LancamentoContabilLinha
                    {
                        DataVencimento = lancamentoContabil.DataVencimento,
                        DataLancamento = lancamentoContabil.DataLancamento,
                        DataReferencia = lancamentoContabil.DataReferencia,
                        ContaContabil = contaContabilBancoDebito,
                        ValorDebito = ocorrencia.TaxaBancaria,
                        FilialId = empresaLocal.CodigoDaFilial,
                        Historico = historico
                    });

                    // crédito
                    lancamentoContabil.Linhas.Add(new LancamentoContabilLinha
                    {
                        DataVencimento = lancamentoContabil.DataVencimento,
                        DataLancamento = lancamentoContabil.DataLancamento,
                        DataReferencia = lancamentoContabil.DataReferencia,
                        ContaContabil = contaContabilBancoCredito,
                        ValorCredito = ocorrencia.TaxaBancaria,
                        FilialId = empresaLocal.CodigoDaFilial,
                        Historico = historico
                    });

                    break;
            }

            // The entry is posted under contratoBancario.EmpresaLocal; the empresaLocal parameter
            // only supplies the branch code on the lines.
            var lcmNumero= _todosOsLancamentoContabilDoSap.Incluir(lancamentoContabil, contratoBancario.EmpresaLocal);

            return lcmNumero;
        }

        private string ObterDescricaoDaOcorrencia(RetornoCobrancaOcorrencia ocorrencia)
        {
            // For example, a description of "Tarifa " and a name of " Entrada" give "Tarifa -
            // Entrada", and an empty or null description gives just "Entrada".
            return String.IsNullOrEmpty(ocorrencia.OcorrenciaDescricao) ? ocorrencia.OcorrenciaNome.Trim() : ocorrencia.OcorrenciaDescricao.Trim() + " - " + ocorrencia.OcorrenciaNome.Trim();
        }

        /// <summary>
        /// Returns unprocessed occurrences that are not flagged for a customer advance, in two
        /// blocks, with returned cheques placed after everything else. Write-off statuses without a
        /// divergence text fall into neither block and are left out.
        /// </summary>
        private static List<RetornoCobrancaOcorrencia> ObterListaDeOutrasOcorrenciasDoRetorno(RetornoCobranca retornoCobranca)
        {
            var listaDeStatusDeBaixa = new List<StatusDeBoletoEnum> { StatusDeBoletoEnum.Liquidado, StatusDeBoletoEnum.BaixaEmCartorio, StatusDeBoletoEnum.BaixaDescontado };

            // A Liquidado occurrence with an empty Divergencia is dropped, but the same occurrence
            // with any Divergencia text is kept. This block is ordered by ModalidadeId, then
            // Status, then BoletoId.
            var listaDePgtoEOutras = retornoCobranca.Ocorrencias.Where(p => (!listaDeStatusDeBaixa.Contains(p.StatusEnum) ||!String.IsNullOrEmpty(p.Divergencia)) && !p.Processado && !p.GeraAdiantamentoParaCliente && p.StatusEnum != StatusDeBoletoEnum.StatusChequesDevolvidos)
                                                                                  .OrderBy(x => x.ModalidadeId)
                                                                                  .ThenBy(x => x.Status)
                                                                                  .ThenBy(x => x.BoletoId)
                                                                                  .ToList();

            // Returned cheques are ordered by ModalidadeId and BoletoId only.
            var listaDeBaixa = retornoCobranca.Ocorrencias.Where(p => p.StatusEnum == StatusDeBoletoEnum.StatusChequesDevolvidos && !p.Processado && !p.GeraAdiantamentoParaCliente)
                                                          .OrderBy(x => x.ModalidadeId)
                                                          .ThenBy(x => x.BoletoId)
                                                          .ToList();
           
            // Appending the lists keeps every returned cheque after all other occurrences,
            // whatever its modality.
            var ocorrencias = new List<RetornoCobrancaOcorrencia>();
            ocorrencias.AddRange(listaDePgtoEOutras);
            ocorrencias.AddRange(listaDeBaixa);

            return ocorrencias;
        }

        /// <summary>
        /// Null arguments raise ArgumentNullException, and a contract mismatch raises a plain
        /// Exception whose message points the user to a wrongly chosen file.
        /// </summary>
        private void VerificaSeOContratoDoBoletoEhDiferenteDoContratoDoRetorno(RetornoCobranca retornoCobranca, BoletoDeCobranca boleto)
        {
            if (retornoCobranca == null)
                throw new ArgumentNullException(nameof(retornoCobranca));

            if (boleto == null)
                throw new ArgumentNullException(nameof(boleto));

            if (boleto.ContratoId != retornoCobranca.ContratoId)
                throw new Exception("Contrato do boleto não é igual ao contrato do retorno, você pode ter selecionado um arquivo inválido.");
        }

        /// <summary>
        /// The check is all-or-nothing: one offending occurrence rejects the whole list. An empty
        /// list passes.
        /// </summary>
        private void GerarExcessaoParaParcelasFechadasQueNaoGeraCreditoParaCliente(List<RetornoCobrancaOcorrencia> ocorrencias)
        {
            if (!ocorrencias.Any())
                return;

            // A closed instalment may go through only if it is marked for credit or advance, or
            // has status NaoAlterar (no action).
            if (ocorrencias.Any(c => c.ParcelaFechada && !c.GeraCreditoParaCliente && !c.GeraAdiantamentoParaCliente && c.StatusEnum != StatusDeBoletoEnum.NaoAlterar))
                throw new Exception("Boletos com parcelas fechadas não podem ser processados, verifique a necessidade de geração de crédito para o cliente está habilitado.");
        }

        /// <summary>
        /// Divergent values only block when ChamadoPeloServico is true; otherwise the same
        /// occurrences pass this check.
        /// </summary>
        private void GeraExcessaoParaParcelasComValoresDivergentesNoProcessamentoPeloServico(List<RetornoCobrancaOcorrencia> ocorrencias)
        {
            if (!ocorrencias.Any())
                return;

            if (ocorrencias.Any(c => c.ValorBoletoDivergenteRetorno && ChamadoPeloServico))
                throw new Exception("Valor do boleto diverge do valor do retorno bancário.");
        }

        /// <summary>
        /// Unlike the check for credit or advance, flags on the occurrence do not help here: under
        /// NaoPermitirProsseguir any closed instalment blocks the list, even one marked NaoAlterar
        /// or set to generate credit.
        /// </summary>
        private void GerarExcessaoParaParcelasFechadasCasoNecessario(ContratoBancario contratoBancario, List<RetornoCobrancaOcorrencia> ocorrencias)
        {
            if (contratoBancario == null)
                return;

            if (!ocorrencias.Any())
                return;

            // Only the NaoPermitirProsseguir behaviour blocks closed instalments. Other behaviours, or a
            // null contract, let them pass.
            if (contratoBancario.ComportamentoDaParcelaFechadaEnum == ComportamentoDaParcelaFechadaEnum.NaoPermitirProsseguir &&
                ocorrencias.Any(c => c.ParcelaFechada))
                throw new Exception("Algumas ocorrências possuem parcelas fechadas, as linhas em vermelho indicam isso.");
        }

        private string ObterObservacaoParaDiario(RetornoCobranca retornoCobranca)
        {
            // For example, return code 15 gives "Retorno Bancario 15".
            return $"Retorno Bancario {retornoCobranca.Codigo}";
        }

        /// <summary>
        /// Loads the return and its occurrences, then fetches the reasons for all occurrence codes
        /// in a single repository call and hands each occurrence its share. Returns null when the
        /// return does not exist.
        /// </summary>
        public RetornoCobranca ObterPor(int retornoId)
        {
            RetornoCobranca retornoCobranca = _todosOsRetornoCobranca.ObterPor(retornoId);
            if (retornoCobranca == null)
                return null;

            retornoCobranca.Ocorrencias = ObterOcorrencias(retornoId, false);

            // When Ocorrencias is null, the null-conditional operator makes ocorrenciaIds null as
            // well, and the ForEach below is skipped.
            List<int> ocorrenciaIds = retornoCobranca.Ocorrencias?.Select(s => s.Codigo).ToList();

            List<RetornoCobrancaOcorrenciaMotivo> motivosDasOcorrencias =
                _todosOsRetornoCobrancaOcorrenciaMotivo.ObterPor(ocorrenciaIds);

            retornoCobranca.Ocorrencias?.ForEach(o =>
            {
                // Reasons are matched by OcorrenciaId, so an occurrence with no reasons gets an
                // empty list rather than null.
                o.Motivos = motivosDasOcorrencias
                    .Where(m => m.OcorrenciaId == o.Codigo)
                    .ToList();
            });

            return retornoCobranca;
        }

        public void Atualizar(RetornoCobranca retornoCobranca)
        {
            _todosOsRetornoCobranca.Atualizar(retornoCobranca);
        }

        public void DefinirAdiantamentoParaCliente(RetornoCobranca retornoCobranca, bool gerarAdiantamento, List<RetornoCobrancaOcorrencia> documentosSelecionados, List<RetornoCobrancaOcorrencia> documentosNaoSelecionados)
        {
            // The return is reloaded by Codigo, so the flags are applied to stored occurrences and
            // the caller's object is left unchanged.
            retornoCobranca = ObterPor(retornoCobranca.Codigo);

            DefinirCriarAdiantamentoOuNaoAlterarParaDocumentos(retornoCobranca, gerarAdiantamento, documentosSelecionados, documentosNaoSelecionados);

            // Writes every reloaded occurrence, including ones the helper did not touch, and does
            // so outside the helper's transaction.
            AtualizarOcorrencias(retornoCobranca.Ocorrencias);
        }

        /// <summary>
        /// With gerarAdiantamento set, the selected closed instalments get
        /// GeraAdiantamentoParaCliente. Otherwise the unselected closed instalments get status
        /// NaoAlterar. Each branch ignores the other list, and the caller's objects only supply the
        /// codes used for matching.
        /// </summary>
        private void DefinirCriarAdiantamentoOuNaoAlterarParaDocumentos(RetornoCobranca retornoCobranca, bool gerarAdiantamento, List<RetornoCobrancaOcorrencia> documentosSelecionados, List<RetornoCobrancaOcorrencia> documentosNaoSelecionados)
        {
            var ocorrenciasSelecionadas = new List<RetornoCobrancaOcorrencia>();
            var ocorrenciasNaoSelecionadas = new List<RetornoCobrancaOcorrencia>();

            if (gerarAdiantamento)
            {
                var documentos = new List<RetornoCobrancaOcorrencia>();

                var idsDasOcorrencias = documentosSelecionados.Select(x => x.Codigo).ToList();

                // Matching by Codigo against the reloaded occurrences silently drops selected
                // codes that do not belong to this return.
                ocorrenciasSelecionadas.AddRange(retornoCobranca.Ocorrencias.Where(o => idsDasOcorrencias.Contains(o.Codigo)).ToList());

                // An empty selection ends here without any write.
                if (documentosSelecionados.IsEmpty())
                    return;

                foreach (var o in ocorrenciasSelecionadas.Where(c => c.ParcelaFechada))
                {
                    o.GeraAdiantamentoParaCliente = true;

                    documentos.Add(o);
                }

                // When none of the selected occurrences is a closed instalment, nothing is written
                // and no transaction is opened.
                if (!documentos.Any())
                    return;

                // Only the changed occurrences are written. Complete is reached only if
                // AtualizarOcorrencias returns without throwing.
                using (var controleDeTransacao = _controleDeTransacao.Crie())
                {
                    AtualizarOcorrencias(documentos);
                    controleDeTransacao.Complete();
                }
            }
            else
            {
                var documentos = new List<RetornoCobrancaOcorrencia>();

                var idsDasOcorrenciasNao = documentosNaoSelecionados.Select(x => x.Codigo).ToList();

                ocorrenciasNaoSelecionadas.AddRange(retornoCobranca.Ocorrencias.Where(o => idsDasOcorrenciasNao.Contains(o.Codigo)));

                // Same early exit as above: if no unselected code matches, nothing changes.
                if (ocorrenciasNaoSelecionadas.IsEmpty())
                    return;

                // Unselected closed instalments become NaoAlterar (no action). That status lets
                // them through GerarExcessaoParaParcelasFechadasQueNaoGeraCreditoParaCliente.
                foreach (var o in ocorrenciasNaoSelecionadas.Where(c => c.ParcelaFechada))
                {
                    // Open instalments keep their status. Only closed ones are set to NaoAlterar,
                    // which later exempts them from the closed-instalment check for credit or
                    // advance.
                    o.StatusEnum = StatusDeBoletoEnum.NaoAlterar;

                    documentos.Add(o);
                }

                if (!documentos.Any())
                    return;

                using (var controleDeTransacao = _controleDeTransacao.Crie())
                {
                    AtualizarOcorrencias(documentos);
                    controleDeTransacao.Complete();
                }
            }
        }

        /// <summary>
        /// Reloads the return by Codigo and applies the choice to every closed instalment in it,
        /// with no per-document selection.
        /// </summary>
        public void DefinirCreditoParaCliente(RetornoCobranca retornoCobranca, bool gerarCredito)
        {
            retornoCobranca = ObterPor(retornoCobranca.Codigo);
            var ocorrenciasParcelasFechadas = retornoCobranca.Ocorrencias.Where(c => c.ParcelaFechada);
            DefinirCreditoParaClienteDeParcelasFechadas(ocorrenciasParcelasFechadas, gerarCredito);
        }

        /// <summary>
        /// Either choice lets closed instalments pass
        /// GerarExcessaoParaParcelasFechadasQueNaoGeraCreditoParaCliente, one through the credit
        /// flag and the other through the NaoAlterar status. Setting the credit flag does not reset
        /// a status that is already NaoAlterar.
        /// </summary>
        private void DefinirCreditoParaClienteDeParcelasFechadas(IEnumerable<RetornoCobrancaOcorrencia> ocorrencias, bool gerarCredito)
        {
            var ocorrenciasParaAtualizar = new List<RetornoCobrancaOcorrencia>();

            if (gerarCredito)
            {
                foreach (var ocorrencia in ocorrencias.Where(c => c.ParcelaFechada))
                {
                    ocorrencia.GeraCreditoParaCliente = true;
                    ocorrenciasParaAtualizar.Add(ocorrencia);
                }
            }
            else
            {
                foreach (var ocorrencia in ocorrencias.Where(c => c.ParcelaFechada))
                {
                    ocorrencia.StatusEnum = StatusDeBoletoEnum.NaoAlterar;
                    ocorrenciasParaAtualizar.Add(ocorrencia);
                }
            }

            // A return with no closed instalments ends here, so no transaction is opened.
            if (!ocorrenciasParaAtualizar.Any())
                return;

            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                AtualizarOcorrencias(ocorrenciasParaAtualizar);
                controleDeTransacao.Complete();
            }
        }

        public void AtualizarOcorrencias(List<RetornoCobrancaOcorrencia> ocorrencias)
        {
            // Passes the list straight to the repository; the callers decide whether this runs
            // inside a transaction.
            _todosOsRetornoCobrancaOcorrencia.Atualizar(ocorrencias);
        }

        /// <summary>
        /// Checks the contract's directory settings, then imports each matching file in turn. A
        /// failure on one file moves that file to the error folder, reports it and continues with
        /// the next. The callback is stored in LogDeErroServico, which other methods of the class
        /// also use.
        /// </summary>
        public void ImportacaoRetorno(ContratoBancario contratoBancario, EmpresaLocal empresaLocal, Action<string, object> logDeErroServico = null, Action<int, int, string> barraDeProgresso = null)
        {
            LogDeErroServico = logDeErroServico;
           
            if (string.IsNullOrEmpty(contratoBancario.DiretorioParaRetorno))
            {
                var msg = $"Diretório de retorno não configurado no contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]";
                LogDeErroServico?.Invoke("Erro: " + msg, null);
                // Progress is reported as 1 of 1, so the bar shows as finished together with the
                // message.
                barraDeProgresso?.Invoke(1.To<int>(), 1.To<int>(), msg);
                return;
            }

            if (!_servicoDeInfraArquivo.VerificaSeODiretorioExiste(contratoBancario.DiretorioParaRetorno))
            {
                var msg = $"Diretório de retorno [" + contratoBancario.DiretorioParaRetorno + "] não encontrado";
                LogDeErroServico?.Invoke("Erro: " + msg, null);
                barraDeProgresso?.Invoke(1.To<int>(), 1.To<int>(), msg);
                return;
            }

            // A filter of only spaces counts as missing, because it is trimmed before the check.
            if (string.IsNullOrEmpty(contratoBancario.FiltroIdentificarArquivoRetorno?.Trim()))
            {
                var msg = $"Filtro para identificação automática de arquivos de retorno pelo serviço não informado no contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]";
                LogDeErroServico?.Invoke("Erro: " + msg, null);
                barraDeProgresso?.Invoke(1.To<int>(), 1.To<int>(), msg);
                return;
            }
            
            var arquivos = _servicoDeInfraArquivo.BuscarArquivos(contratoBancario.DiretorioParaRetorno, contratoBancario.FiltroIdentificarArquivoRetorno, 0);

            // Unlike the checks above, this does not return; the loop below simply has nothing to
            // run. The message also has no "Erro: " prefix.
            if (arquivos.Count() == 0)
            {
                var msg = $"Nenhum arquivo disponivel para processamento no contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]";
                LogDeErroServico?.Invoke(msg, null);
                barraDeProgresso?.Invoke(1.To<int>(), 1.To<int>(), msg);
            }

            foreach (string arquivo in arquivos)
            {
                try
                {
                    LogDeErroServico?.Invoke($"Aguarde..Importando arquivo [{arquivo}] de Retorno bancário para o contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]", null);

                    AdicionarRetorno(contratoBancario, arquivo, contratoBancario.ModalidadeEnum, barraDeProgresso);

                    // The file is moved to imported only after AdicionarRetorno returns, so a file
                    // that fails to import is never counted as imported.
                    _servicoDeInfraArquivo.MoverParaImportados(arquivo);

                    LogDeErroServico?.Invoke($"Arquivo [{arquivo}] importando para o contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]", null);
                }
                catch (NomeDoArquivoDeRetornoJaExiste arquivoJaExisteException)
                {
                    // Both handlers move the file to the error folder and report the message the
                    // same way; only the caught type differs.
                    _servicoDeInfraArquivo.MoverParaErros(arquivo);
                    LogDeErroServico?.Invoke("Erro: " + arquivoJaExisteException.Message, arquivoJaExisteException);
                    barraDeProgresso?.Invoke(1.To<int>(), 1.To<int>(), arquivoJaExisteException.Message);
                }
                catch (Exception exception)
                {
                    _servicoDeInfraArquivo.MoverParaErros(arquivo);
                    LogDeErroServico?.Invoke("Erro: " + exception.Message, exception);
                    barraDeProgresso?.Invoke(1.To<int>(), 1.To<int>(), exception.Message);
                }
            }
        }

        public void ProcessarAutomatico(EmpresaLocal empresaLocal, ContratoBancario contratoBancario, Action<string, object> logDeErroServico = null)
        {
            // Any exception from validation propagates to the caller, so processing does not
            // start.
            ValidarRetornoAutomatico(contratoBancario, logDeErroServico);
            
            ProcessarRetornoAutomatico(contratoBancario, logDeErroServico); // Processo para processar o retorno de cobranca
        }

        public void AdicionarTodosRetorno(Action<int, int, string> barraDeProgresso = null)
        {
            // Progress starts at 0 of 1 while contracts are loaded. Each contract's import later
            // reports 1 of 1 on errors or when it finds no files.
            barraDeProgresso?.Invoke(0.To<int>(), 1.To<int>(), "Aguarde preparando os contratos para importação!");

            // Only contracts with automatic return enabled are loaded, with ComLinhas also set in
            // the filter.
            var parametrosDeBusca = new FiltroContratoBancario
            {
                RetornoAutomatico = true, // Apenas com processamento automático ligado
                ComLinhas = true
            };
            
            var contratos = _servicoDeContratoBancario.ObterPor(parametrosDeBusca);
                
            // No log callback is passed, so each import resets LogDeErroServico to null, and
            // messages reach the user only through the progress bar.
            contratos.ForEach(c => { ImportacaoRetorno(c, c.EmpresaLocal, null, barraDeProgresso); });
        }

        private void ProcessarRetornoAutomatico(ContratoBancario contratoBancario, Action<string, object> logDeErroServico)
        {
            LogDeErroServico = logDeErroServico;
            
            // A missing parameters record falls back to one attempt.
            var parametroGeral = _todosOsParametrosGerais.Obter() ?? new ParametroGeral { NrTentativaProcessamentoRetorno = 1 };
            // For example, a stored value of 0 or -2 becomes 1, while 3 stays 3.
            var nrTentativaProcessamentoRetorno = parametroGeral.NrTentativaProcessamentoRetorno < 1 ? 1.To<int>() : parametroGeral.NrTentativaProcessamentoRetorno;

            // Only this contract's returns with status id 2 are fetched.
            var filtro = new FiltroRetornoCobranca { ContratoId = contratoBancario.Codigo, StatusIds = new List<int>{ 2 }};
            var retornos = ObterPor(filtro);

            if (retornos.Count == 0)
            {
                LogDeErroServico?.Invoke($"Nenhum retorno disponivel para processamento no contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}] ", null);
                return;
            }

            // A return without a processing error is always attempted. One with an error is
            // retried only while its attempt count is below the limit: with a limit of 3, it is
            // tried at 2 attempts and skipped at 3. The counter is not changed here.
            foreach (var retorno in retornos.Where(x => !x.ErroProcessamento || x.NrTentativaProcessamento < nrTentativaProcessamentoRetorno))
            {
                try
                {
                    LogDeErroServico?.Invoke($"Aguarde..Processando retorno bancário [{retorno.Codigo}] do contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]", null);

                    // An exception from one return is logged and the loop moves on to the next, so
                    // a single bad return does not stop the batch.
                    ProcessarRetorno(retorno, true, null);

                    LogDeErroServico?.Invoke($"Retorno bancário [{retorno.Codigo}] processado com sucesso", null);
                }
                catch (Exception exception)
                {
                    LogDeErroServico?.Invoke("Erro: " + exception.Message, exception);
                }
            }
        }
    }
}
