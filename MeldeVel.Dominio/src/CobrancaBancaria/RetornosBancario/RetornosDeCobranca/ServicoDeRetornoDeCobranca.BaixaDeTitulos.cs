/*
 * Settles bank-collection slips (boletos) from a bank return file: it picks the identified,
 * undiverged, unprocessed occurrences whose status is a settlement and runs each through its own
 * transaction. Shared lookups are loaded once up front and reused for every occurrence: the
 * boletos, their grouped instalments, the SAP documents and the manual journal-entry lines. Each
 * occurrence takes one of three paths by status: plain liquidation, notary settlement or
 * discounted-title settlement. Each path works on copies of the boleto and the occurrence, then
 * copies back only the receivable code, payment date and processing results. After the switch the
 * boleto's status, modality, situation and other fields are updated, history and received charges
 * are recorded, and the transaction is committed. The returned count includes occurrences refused
 * for licensing and those whose processing threw while running as a service.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    using Dominio.CobrancaBancaria.BoletosCobranca;
    using Dominio.CobrancaBancaria.ContratrosBancario;
    using Dominio.CobrancaBancaria.Empresa;
    using Dominio.DetalhesDaEmpresas;
    using Dominio.Integridade;
    using Dominio.Sbo;
    using Dominio.Sbo.Documentos;
    using Dominio.Sbo.LancamentosContabil;
    using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
    using MeldeVel.Dominio.Filiais;

    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Returns how many occurrences were not settled: those with an invalid license plus those
        /// that failed with an exception when ChamadoPeloServico is true. Outside service mode the
        /// first exception is rethrown, so the remaining occurrences of the loop are left
        /// untouched.
        /// </summary>
        private int ProcessarOcorrenciasDeBaixaDeTitulos(RetornoCobranca retornoCobranca,
            ContratoBancario contratoBancario,
            EmpresaLocal empresaLocal,
            string observacaoDiarioContabil,
            List<BoletoDeCobranca> boletosDasOcorrencias,
            Action<int, int, string> barraDeProgresso,
            IContaCorrenteCobranca contaCorrente = null)
        {
            // The return is reloaded by its code, so the filtering and every later update use the
            // stored occurrences rather than the caller's instance.
            retornoCobranca = ObterPor(retornoCobranca.Codigo);
            ValidaProcessamentoRetorno(retornoCobranca);

            // Despite its name, this counter is also incremented in the catch block for
            // occurrences that failed with an exception.
            int ocorrenciasComErroDelicenca = 0;

            // Only these three settlement statuses are handled here; each has its own case in the
            // switch below.
            var listaDeStatusDeBaixa = new List<StatusDeBoletoEnum>
            {
                StatusDeBoletoEnum.Liquidado,
                StatusDeBoletoEnum.BaixaEmCartorio,
                StatusDeBoletoEnum.BaixaDescontado
            };
            // An occurrence qualifies only if it is identified, has a blank divergence, has no
            // receivable code above Zero, is not yet processed and does not generate a customer
            // advance.
            var ocorrencias = retornoCobranca.Ocorrencias
                .Where(p => p.Identificado
                         && string.IsNullOrEmpty(p.Divergencia.Trim())
                         && p.CodigoContaReceber <= Zero
                         && listaDeStatusDeBaixa.Contains(p.StatusEnum)
                         && !p.Processado
                         && !p.GeraAdiantamentoParaCliente)
                .ToList();

            // With nothing to settle, the method returns 0 before reporting any progress or
            // loading any lookups.
            if (!ocorrencias.Any())
                return ocorrenciasComErroDelicenca;
            // Not a percentage: this is the 1-based position of the current occurrence, passed to
            // the progress callback together with the total count.
            var porcentagemAtual = 0;
            var mensagemBaixaDeBoletos = "Iniciando de baixa de boletos do retorno bancários!";
            barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemBaixaDeBoletos);
            // Only boletos from the caller's list that match an occurrence are kept; an occurrence
            // whose boleto is absent gets a null boleto and is rejected in the loop.
            var boletosIds = ocorrencias.Select(b => b.BoletoId).ToList();
            var boletos = boletosDasOcorrencias.Where(b => boletosIds.Contains(b.Codigo)).ToList();

            mensagemBaixaDeBoletos = "Aguarde..Preparando documentos dos boletos!";
            barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemBaixaDeBoletos);
            var parcelasDosBoletosAgrupados = ObterParcelasDosBoletos(boletos, barraDeProgresso);
            var documentosDoSap = ObterDocumentosDosBoletos(boletos, parcelasDosBoletosAgrupados, empresaLocal);

            // Collects the document ids of manual journal entries, both from grouped instalments
            // and from ungrouped boletos. Their lines are then fetched in one call, for use in
            // posting and for resolving the receiving branch.
            var documentosIds =
                parcelasDosBoletosAgrupados
                 .Where(b => b.TipoDocumento == (int)TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                 .Select(b => b.DocumentoId)
                 .ToList();

            documentosIds.AddRange(
                boletos
                 .Where(b => b.TipoDeDocumento == (int)TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
                          && !b.ParcelasAgrupadas)
                 .Select(b => b.DocumentoId)
                 .ToList()
                 );

            var documentosDoSapLcmLinha = _todosOsLancamentoContabilLinhaDoSap.ObterPor(documentosIds);

            // Progress is throttled by this value when there are more occurrences than it. For
            // example, with a limit of 50 and 120 occurrences, updates are reported only at
            // positions 50 and 100.
            var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            var contasDaEmpresa = new List<ContaBancariaDaEmpresa>();
            // Company bank accounts are loaded only when the contract settles into the return's
            // own account; otherwise an empty list is passed on to the posting methods.
            if (contratoBancario.BaixarCrNaContaDoRetorno)
            {
                contasDaEmpresa = _todasAsContasBancariasDaEmpresa.ObterTodas();
            }

            // The processing log is cleared before the license validation runs, so the log
            // persisted for a refused occurrence holds only this run's text.
            ocorrencias.ForEach(o => o.LogDoProcessamento = "");

            ValidaLicencaDasOcorrencias(ocorrencias, boletos);
            // Branches are loaded once for the whole batch; they are only used to look up the CNPJ
            // for the received charges.
            var filiais = _todasAsFiliais.ObterTodas(empresaLocal.BancoDeDados);
            foreach (var ocorrencia in ocorrencias)
            {
                // Snapshot taken before any change. If processing throws, this copy, with the
                // error message added, is what gets persisted, so the occurrence stays
                // unprocessed.
                var ocorrenciaAnterior = ocorrencia.Copy();
                var boleto = boletos.FirstOrDefault(b => b.Codigo == ocorrencia.BoletoId);
                porcentagemAtual++;


                // Occurrences marked with an invalid license are saved as they stand and counted.
                // No transaction is opened for them and nothing is posted.
                if (ocorrencia.LicenciamentoInvalido)
                {
                    AtualizarOcorrencias([ocorrencia]);
                    ocorrenciasComErroDelicenca++;
                    if (ChamadoPeloServico) LogDeErroServico?.Invoke("Erro: " + ocorrencia.LogDoProcessamento, new Exception(ocorrencia.LogDoProcessamento));
                    continue;
                }

                if (ocorrencias.Count > limiteAtualizacaoProgresso)
                {
                    if (porcentagemAtual % limiteAtualizacaoProgresso == 0)
                    {
                        mensagemBaixaDeBoletos = $"Correncias processadas {porcentagemAtual} de {ocorrencias.Count}";
                        barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemBaixaDeBoletos);
                    }
                }
                else
                {
                    mensagemBaixaDeBoletos = $"Processando Ocorrência do Nosso Número[{boleto?.NossoNumero}]";
                    barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemBaixaDeBoletos);
                }

                // Rejects the occurrence and marks it processed, so a later run will not pick it
                // up again. Its divergence is also no longer blank.
                if (boleto is null)
                {
                    ocorrencia.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                    ocorrencia.Divergencia = $"Boleto de Código [{ocorrencia.BoletoId}] do parceiro [{ocorrencia.ParceiroCodigo} - {ocorrencia.ParceiroNome}] não foi encontrado!";
                    ocorrencia.Processado = true;
                    ocorrencia.LogDoProcessamento = ocorrencia.Divergencia;
                    AtualizarOcorrencias([ocorrencia]);
                    continue;
                }

                // For a Santander contract using the vendor layout, the boleto is marked
                // liquidated and the occurrence processed without any receivable posting or
                // transaction. The common post-switch updates are also skipped.
                if (_servicoDeContratoBancario.EhSantanderComLayoutVendor(contratoBancario.BancoNumero, contratoBancario.LayoutDeRemessa))
                {
                    boleto.StatusEnum = StatusDeBoletoEnum.Liquidado;
                    ocorrencia.Processado = true;
                    GravarHistoricoDoBoletoEAtualizarBoleto(boleto, $"Boleto Liquidado pelo retorno Bancario [{retornoCobranca.Codigo}]", ObterDescricaoDaOcorrencia(ocorrencia));
                    AtualizarOcorrencias([ocorrencia]);
                    continue;
                }

                // The boleto's company may be absent from _empresasLocal, in which case null is
                // passed on to the project, branch and posting helpers.
                var empresaDoBoleto = _empresasLocal.FirstOrDefault(f => f.Codigo == boleto.EmpresaId);

                var codigoDoProjeto = ObterCodigoDoProjeto(empresaDoBoleto, boleto, contratoBancario, documentosDoSap, true);

                var filialId = ObterFilialId(empresaLocal, empresaDoBoleto);
                // Each occurrence gets its own transaction, so a failure rolls back only that
                // occurrence's postings and boleto changes.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        if (ocorrencias.Count > limiteAtualizacaoProgresso)
                        {
                            if (porcentagemAtual % limiteAtualizacaoProgresso == 0)
                            {
                                mensagemBaixaDeBoletos = $"Correncias processadas {porcentagemAtual} de {ocorrencias.Count}";
                                barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemBaixaDeBoletos);
                            }
                        }
                        else
                        {
                            mensagemBaixaDeBoletos = $"Processando Ocorrência do Nosso Número[{boleto?.NossoNumero}]";
                            barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemBaixaDeBoletos);
                        }

                        if (boleto is null)
                        {
                            ocorrencia.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                            ocorrencia.Divergencia = $"Boleto de Código [{ocorrencia.BoletoId}] do parceiro [{ocorrencia.ParceiroCodigo} - {ocorrencia.ParceiroNome}] não foi encontrado!";
                            ocorrencia.Processado = true;
                            ocorrencia.LogDoProcessamento = ocorrencia.Divergencia;
                            AtualizarOcorrencias([ocorrencia]);
                            transacao.Complete();
                            continue;
                        }

                        switch (ocorrencia.StatusEnum)
                        {
                            case StatusDeBoletoEnum.Liquidado:
                                // A boleto that is already liquidated is not posted again. The
                                // occurrence still falls through to the common updates, is marked
                                // processed and is saved.
                                if (boleto.StatusEnum == StatusDeBoletoEnum.Liquidado)
                                {
                                    break;
                                }

                                // The posting runs on the results of Copy2. Afterwards only the
                                // receivable code, payment date, processed flag, status,
                                // divergence and log are copied back to the real boleto and
                                // occurrence.
                                var boletoDeCobrancaParaBaixa = boleto.Copy2();
                                var ocorrenciaParaProcessar = ocorrencia.Copy2();
                                var valorDoTitulo = ObterValorPago(ocorrencia, boleto, contratoBancario);
                                var somaDescontosAcrescimos = ocorrenciaParaProcessar.Desconto + ocorrenciaParaProcessar.Juros + ocorrenciaParaProcessar.Multa;
                                // When the contract ignores currency settings and the return
                                // carries any discount, interest or fine, the title is settled at
                                // its face value, with discounts, abatement and bank fee zeroed.
                                // Example: Desconto 5 + Juros 0 + Multa 2 = 7 > 0, so
                                // valorDoTitulo becomes ValorDocumento.
                                if (contratoBancario.NaoConsiderarConfiguracaoMoedas && somaDescontosAcrescimos > 0)
                                {
                                    boletoDeCobrancaParaBaixa.DescontoFinanceiro = 0m;
                                    boletoDeCobrancaParaBaixa.ValorDeAbatimento = 0m;
                                    ocorrenciaParaProcessar.Desconto = 0m;
                                    ocorrenciaParaProcessar.ValorAbatimento = 0m;
                                    ocorrenciaParaProcessar.TaxaBancaria = 0m;
                                    valorDoTitulo = boleto.ValorDocumento;
                                }

                                var mensagemDeBaixa = $"Realizando Liquidação do Contas à Receber da " +
                                    $"Ocorrência do Nosso Número [{boleto.NossoNumero}]";
                                barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemDeBaixa);

                                ProcessarBaixaDoBoleto(
                                    empresaDoBoleto,
                                    retornoCobranca,
                                    contratoBancario,
                                    observacaoDiarioContabil,
                                    ocorrenciaParaProcessar,
                                    boletoDeCobrancaParaBaixa,
                                    codigoDoProjeto,
                                    filialId,
                                    valorDoTitulo,
                                    contasDaEmpresa,
                                    documentosDoSap,
                                    documentosDoSapLcmLinha,
                                    parcelasDosBoletosAgrupados);
                                boleto.CodigoDoContasReceber = boletoDeCobrancaParaBaixa.CodigoDoContasReceber;
                                boleto.DataDoPagamento = boletoDeCobrancaParaBaixa.DataDoPagamento;
                                ocorrencia.CodigoContaReceber = boletoDeCobrancaParaBaixa.CodigoDoContasReceber;
                                ocorrencia.Processado = ocorrenciaParaProcessar.Processado;
                                ocorrencia.StatusEnum = ocorrenciaParaProcessar.StatusEnum;
                                ocorrencia.Divergencia = ocorrenciaParaProcessar.Divergencia;
                                ocorrencia.LogDoProcessamento = ocorrenciaParaProcessar.LogDoProcessamento;

                                break;
                            case StatusDeBoletoEnum.BaixaEmCartorio:
                                var boletoCartorioParaBaixa = boleto.Copy2();
                                var ocorrenciaCartorioParaProcessar = ocorrencia.Copy2();
                                // The notary amount is taken off the paid value. For example, 1000
                                // paid with BaixaEmCartorio 30 posts 970.
                                var valorTituloBaixaCartorio =
                                    ObterValorPago(ocorrencia, boleto, contratoBancario) - ocorrencia.BaixaEmCartorio;

                                mensagemDeBaixa = $"Realizando Liquidação do Contas à Receber da " +
                                    $"Ocorrência Liquidação em cartório do Nosso Número [{boleto.NossoNumero}]";
                                barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemDeBaixa);
                                // Unlike the other two cases, this override does not depend on any
                                // discount or charge being present. With the flag set, the face
                                // value replaces the value reduced by the notary amount.
                                if (contratoBancario.NaoConsiderarConfiguracaoMoedas)
                                {
                                    boletoCartorioParaBaixa.DescontoFinanceiro = 0m;
                                    boletoCartorioParaBaixa.ValorDeAbatimento = 0m;
                                    ocorrenciaCartorioParaProcessar.Desconto = 0m;
                                    ocorrenciaCartorioParaProcessar.ValorAbatimento = 0m;
                                    ocorrenciaCartorioParaProcessar.TaxaBancaria = 0m;
                                    valorTituloBaixaCartorio = boleto.ValorDocumento;
                                }

                                ProcessarBaixaDoBoleto(
                                    empresaDoBoleto,
                                    retornoCobranca,
                                    contratoBancario,
                                    observacaoDiarioContabil,
                                    ocorrenciaCartorioParaProcessar,
                                    boletoCartorioParaBaixa,
                                    codigoDoProjeto,
                                    filialId,
                                    valorTituloBaixaCartorio,
                                    contasDaEmpresa,
                                    documentosDoSap,
                                    documentosDoSapLcmLinha,
                                    parcelasDosBoletosAgrupados);
                                boleto.CodigoDoContasReceber = boletoCartorioParaBaixa.CodigoDoContasReceber;
                                boleto.DataDoPagamento = boletoCartorioParaBaixa.DataDoPagamento;
                                ocorrencia.CodigoContaReceber = boletoCartorioParaBaixa.CodigoDoContasReceber;
                                ocorrencia.Processado = ocorrenciaCartorioParaProcessar.Processado;
                                ocorrencia.StatusEnum = ocorrenciaCartorioParaProcessar.StatusEnum;
                                ocorrencia.Divergencia = ocorrenciaCartorioParaProcessar.Divergencia;
                                ocorrencia.LogDoProcessamento = ocorrenciaCartorioParaProcessar.LogDoProcessamento;

                                break;
                            case StatusDeBoletoEnum.BaixaDescontado:
                                var boletoDocDeSaidaParaBaixa = boleto.Copy2();
                                var ocorrenciaDocDeSaidaParaProcessar = ocorrencia.Copy2();

                                // The discount ledger account comes from the contract itself when
                                // the boleto belongs to the contract's company. Otherwise it comes
                                // from the matching company entry in the contract, and is null
                                // when that company is not listed.
                                var valoresCobradosDoBoleto =
                                    boleto.EmpresaId == contratoBancario.EmpresaId ?
                                    contratoBancario.ContaContabilDesconto :
                                    contratoBancario.Empresas.FirstOrDefault(e => e.EmpresaCodigo == boleto.EmpresaId)?.ContaContabilParaDesconto;
                                var boletoDeCobrancaJustificativa =
                                    ObterHistoricoParaLancamento(
                                        observacaoDiarioContabil,
                                        boleto,
                                        contratoBancario,
                                        documentosDoSap,
                                        retornoCobranca);
                                var boletoDeCobrancaParcelaDocSaida = ObterParcelasDoBoleto(boleto, parcelasDosBoletosAgrupados);

                                mensagemDeBaixa = $"Realizando Liquidação do Desconto de Duplicata do Contas à Receber da" +
                                    $"Ocorrêcnia do Nosso Número [{boleto.NossoNumero}]";
                                barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemDeBaixa);

                                var valorPago = ObterValorPago(ocorrencia, boleto, contratoBancario);
                                var somaDescontosAcrescimosDocDeSaida = ocorrenciaDocDeSaidaParaProcessar.Desconto + ocorrenciaDocDeSaidaParaProcessar.Juros + ocorrenciaDocDeSaidaParaProcessar.Multa;
                                if (contratoBancario.NaoConsiderarConfiguracaoMoedas && somaDescontosAcrescimosDocDeSaida > 0)
                                {
                                    boletoDocDeSaidaParaBaixa.DescontoFinanceiro = 0m;
                                    boletoDocDeSaidaParaBaixa.ValorDeAbatimento = 0m;
                                    ocorrenciaDocDeSaidaParaProcessar.Desconto = 0m;
                                    ocorrenciaDocDeSaidaParaProcessar.ValorAbatimento = 0m;
                                    ocorrenciaDocDeSaidaParaProcessar.TaxaBancaria = 0m;
                                    valorPago = boleto.ValorDocumento;
                                }

                                // Discounted titles are posted through
                                // PrepararEGravarContasAReceber directly, with the discount
                                // account and the justification text, instead of through
                                // ProcessarBaixaDoBoleto.
                                PrepararEGravarContasAReceber(
                                    empresaDoBoleto,
                                    valoresCobradosDoBoleto,
                                    retornoCobranca,
                                    ocorrenciaDocDeSaidaParaProcessar,
                                    boletoDocDeSaidaParaBaixa,
                                    boletoDeCobrancaJustificativa,
                                    codigoDoProjeto,
                                    valorPago,
                                    boletoDeCobrancaParcelaDocSaida,
                                    contratoBancario,
                                    filialId,
                                    documentosDoSap,
                                    documentosDoSapLcmLinha);

                                boleto.CodigoDoContasReceber = boletoDocDeSaidaParaBaixa.CodigoDoContasReceber;
                                boleto.DataDoPagamento = boletoDocDeSaidaParaBaixa.DataDoPagamento;
                                ocorrencia.CodigoContaReceber = boletoDocDeSaidaParaBaixa.CodigoDoContasReceber;
                                ocorrencia.Processado = ocorrenciaDocDeSaidaParaProcessar.Processado;
                                ocorrencia.StatusEnum = ocorrenciaDocDeSaidaParaProcessar.StatusEnum;
                                ocorrencia.Divergencia = ocorrenciaDocDeSaidaParaProcessar.Divergencia;
                                ocorrencia.LogDoProcessamento = ocorrenciaDocDeSaidaParaProcessar.LogDoProcessamento;

                                break;
                        }

                        // The occurrence's status and modality, already overwritten from the
                        // processed copy, are applied to the boleto unless they carry the
                        // NaoAlterar marker.
                        if (ocorrencia.StatusEnum != StatusDeBoletoEnum.NaoAlterar)
                            boleto.Status = ocorrencia.Status;
                        if (ocorrencia.ModalidadeEnum != ModalidadeDeBoletoEnum.NaoAlterar)
                            boleto.ModalidadeEnum = ocorrencia.ModalidadeEnum;

                        // A situation from the return is applied only when it differs from the
                        // no-change default and the boleto's situation was not set manually.
                        if (ocorrencia.Situacao != _todasAsBoletoDeCobrancaSituacao.SituacaoPadraoNaoAlterar.Id)
                            if (!boleto.SituacaoManual)
                                boleto.Situacao = ocorrencia.Situacao;

                        // CancelarAbatimento on the occurrence zeroes the boleto's abatement after
                        // settlement.
                        if (ocorrencia.CancelarAbatimento)
                        {
                            boleto.ValorDeAbatimento = 0;
                        }

                        AtualizaDadosPixSeNecessario(ocorrencia, boleto);

                        AtualizaNossoNumeroNoBoletoSeNecessario(contratoBancario, ocorrencia, boleto);

                        AtualizaDadosCobrancaSeNecessario(ocorrencia, boleto, contratoBancario);

                        AtualizaNossoNumeroCorrespondenteNoBoletoSeNecessario(ocorrencia, boleto);

                        AtualizaDataVencimentoNoBoletoSeNecessario(ocorrencia, boleto);

                        AtualizaBaixaEmCartorioNoBoletoSeNecessario(ocorrencia, boleto);

                        mensagemBaixaDeBoletos = "Finalizando transações.";
                        barraDeProgresso?.Invoke(porcentagemAtual, ocorrencias.Count, mensagemBaixaDeBoletos);
                        // The occurrence is marked processed whatever the posting path set, then
                        // saved. The boleto history is written inside the same transaction.
                        ocorrencia.Processado = true;
                        AtualizarOcorrencias([ocorrencia]);
                        GravarHistoricoDoBoletoEAtualizarBoleto(boleto, $"Boleto Liquidado pelo retorno Bancario [{retornoCobranca.Codigo}]", ObterDescricaoDaOcorrencia(ocorrencia));

                        // Received charges are built only when a receivable code above 0 was
                        // obtained; otherwise an empty list is passed to Incluir.
                        var encargos = ObterEncargosRecebidos(
                            boleto,
                            parcelasDosBoletosAgrupados,
                            ocorrencia,
                            documentosDoSap,
                            documentosDoSapLcmLinha,
                            filiais,
                            OrigemDoRetornoEnum.Arquivo,
                            retornoCobranca.Descricao,
                            filialId);

                        _servicoDeEncargoRecebido.Incluir(encargos);

                        // Committed before the typeable-line update, so a failure in that update
                        // cannot undo the settlement.
                        transacao.Complete();
                        try
                        {
                            AtualizaLinhaDigitavelNoBoletoSeNecessario(contratoBancario, boleto, contaCorrente, ocorrencia);
                        }
                        catch (Exception e)
                        {
                            //Qualquer problema ao atualizar a linha digitavel, não irá acarretar em erro na baixa do retorno
                        }
                    }
                    catch (Exception e)
                    {
                        // The rollback discards this occurrence's postings. The occurrence is then
                        // saved from the pre-change snapshot with the exception message as its
                        // log.
                        transacao.RollBack();
                        ocorrenciaAnterior.LogDoProcessamento = e.Message;
                        AtualizarOcorrencias(new List<RetornoCobrancaOcorrencia> { ocorrenciaAnterior });
                        ocorrenciasComErroDelicenca++;

                        // In service mode the error is logged and the loop continues with the next
                        // occurrence; otherwise the exception propagates and stops the batch.
                        if (ChamadoPeloServico) LogDeErroServico?.Invoke("Erro: " + e.Message, e);
                        else throw;
                    }
                }
            }

            return ocorrenciasComErroDelicenca;
        }
        /// <summary>
        /// Builds the received-charge records for a settled boleto. It resolves the boleto's
        /// instalments, its SAP document (matched by id and SAP object type), the receiving branch
        /// and that branch's CNPJ, then delegates creation to
        /// _servicoDeEncargoRecebido.CriarEncargos.
        /// </summary>
        private List<EncargoRecebido> ObterEncargosRecebidos(
            BoletoDeCobranca boleto,
            List<BoletoDeCobrancaParcela> parcelasDosBoletosAgrupados,
            RetornoCobrancaOcorrencia ocorrencia,
            List<DocumentoDoSap> documentosDoSap,
            List<LancamentoContabilLinha> documentosDoSapLcmLinha,
            List<Filial> filiais,
            OrigemDoRetornoEnum origemDoRetorno,
            string referenciaDoRetorno,
            int filialId)
        {
            // No receivable code means nothing was settled, so no charges are produced.
            if (ocorrencia.CodigoContaReceber <= 0) return new List<EncargoRecebido>();
            var parcelas = ObterParcelasDoBoleto(boleto, parcelasDosBoletosAgrupados);
            var documento = documentosDoSap.FirstOrDefault(d => d.DocumentoId == boleto.DocumentoId && d.DocumentoTipo == boleto.TipoDoObjetoDoSap);
            var filialDoRecebimento = ObterFilialDoRecebimento(boleto, documento, documentosDoSapLcmLinha, filialId);
            // The CNPJ is null when the resolved branch is not in the loaded list.
            var cnpjDaFilial = filiais.FirstOrDefault(f => f.Codigo == filialDoRecebimento)?.CpfCnpj;
            return _servicoDeEncargoRecebido.CriarEncargos(boleto, parcelas, ocorrencia, documento, origemDoRetorno, referenciaDoRetorno, filialDoRecebimento, cnpjDaFilial);
        }

        /// <summary>
        /// Finds the branch where the payment was received. For customer advances and outgoing
        /// invoices it uses the SAP document's own branch. For other types it uses the
        /// journal-entry line matching the boleto's document, type and ParcelaId as line id. It
        /// falls back to filialId when no branch above 0 is found. Example: a matching line with
        /// FilialId 0, or no matching line at all, yields filialId.
        /// </summary>
        private static int ObterFilialDoRecebimento(BoletoDeCobranca boleto, DocumentoDoSap documentoDoSap, List<LancamentoContabilLinha> documentosDoSapLcmLinha, int filialId)
        {
            var tiposComFilialNoDocumentosDoSap = new List<int> { (int)TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente, (int)TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida };

            var filialDoRecebimento = tiposComFilialNoDocumentosDoSap.Contains(boleto.TipoDoObjetoDoSap)
                  ? documentoDoSap?.FilialId
                  : documentosDoSapLcmLinha
                  .FirstOrDefault(l => l.DocumentoId == boleto.DocumentoId && l.TipoDocumento == boleto.TipoDoObjetoDoSap && l.LinhaId == boleto.ParcelaId)?.FilialId;

            // A null branch compares as not greater than 0, so a missing document or line also
            // falls back to filialId.
            return filialDoRecebimento > 0 ? filialDoRecebimento.Value : filialId;
        }
    }
}
