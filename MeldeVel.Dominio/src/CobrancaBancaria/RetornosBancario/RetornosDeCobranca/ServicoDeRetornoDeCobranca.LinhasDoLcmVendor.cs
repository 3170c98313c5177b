/*
 * Builds and posts the manual journal entry lines (lcm) that a bank collection return produces.
 * For vendor layouts it makes balanced debit/credit pairs for confirmed or cancelled slips, and
 * for BeldeLor it splits the settlement side per company account. ContabilizaSomenteTarifaBancaria
 * filters the return's occurrences, loads their slips and documents, builds bank fee and notary
 * write-off lines for each occurrence, and saves both line lists in one transaction. It relies on
 * shared service state: _empresasLocal for slip companies, plus ChamadoPeloServico and
 * LogDeErroServico, which decide whether an error is logged and swallowed or rethrown. The last
 * two methods work out credit and debit amounts for discounted collections, depending on the bank
 * and the layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Gera lançamento contábil no fornecedor Vendor (Com pares D/C) após identificado no retorno de cobrança (cancelado).
        /// </summary>
        private List<LancamentoContabilLinha> ObterLcmVendorCancelamento(
            ContratoBancario contrato,
            List<RetornoCobrancaOcorrencia> ocorrencias,
            EmpresaLocal empresaLocal,
            List<DocumentoDoSap> documentosDoSap,
            List<BoletoDeCobranca> boletos)
        {
            // Contracts without a vendor layout get an empty list instead of null, so a caller can
            // append the result without checking it.
            if (!_servicoDeContratoBancario.EhLayoutVendor(contrato.BancoNumero, contrato.LayoutDeRemessa))
                return new List<LancamentoContabilLinha>();

            // Only slips currently in Confirmado status are reversed, so a cancellation for a slip
            // that was never confirmed produces no entry.
            var codigosBoletosConfirmados = boletos
                .Where(boleto => boleto.StatusEnum == StatusDeBoletoEnum.Confirmado)
                .Select(boleto => boleto.Codigo)
                .ToList();

            // Occurrences are matched to confirmed slips by BoletoId against the slip Codigo.
            // Occurrences with any status other than Cancelado are ignored here.
            var ocorrenciasCanceladas = ocorrencias
                .Where(ocorrencia => ocorrencia.StatusEnum == StatusDeBoletoEnum.Cancelado
                                     && codigosBoletosConfirmados.Contains(ocorrencia.BoletoId))
                .ToList();

            // Returning early when nothing matched means no lines with zero amounts are built.
            if (!ocorrenciasCanceladas.Any())
                return new List<LancamentoContabilLinha>();

            // The lines are built first because PreencherProjetoEDataLcmVendor writes project and
            // date onto this same list in place.
            var linhasLcm = ObterLinhasLcmVendorCancelamento(contrato, ocorrenciasCanceladas, boletos);

            // Project and date come only from the first cancelled occurrence and are applied to
            // every line, whichever occurrence a line stems from.
            PreencherProjetoEDataLcmVendor(ocorrenciasCanceladas, empresaLocal, documentosDoSap, boletos, contrato, linhasLcm);

            return linhasLcm;
        }

        /// <summary>
        /// Gera lançamentos contábeis no fornecedor Vendor (Com pares D/C) após identificado no retorno de cobrança (registrado).
        /// </summary>
        private List<LancamentoContabilLinha> ObterLinhasLcmVendorConfirmacao(ContratoBancario contrato, List<RetornoCobrancaOcorrencia> ocorrenciasConfirmadas, List<BoletoDeCobranca> boletos)
        {
            // BeldeLor with the vendor layout is handled separately, so no expense line is
            // posted here.
            if (_servicoDeContratoBancario.EhBeldeLorComLayoutVendor(contrato.BancoNumero, contrato.LayoutDeRemessa))
                return ObterLinhasLcmVendorBeldeLor(contrato, ocorrenciasConfirmadas, boletos, true);

            // For example, payments of 100 and 50 with other fees of 3 and 2 give a bank debit of
            // 155 against a discount credit of 150 and an expense credit of 5, so debits equal
            // credits.
            var somaDosValorPago = ocorrenciasConfirmadas.Sum(x => x.ValorPago);
            var somaDasOutrasTaxas = ocorrenciasConfirmadas.Sum(x => x.OutrasTaxas);

            return new List<LancamentoContabilLinha>
            {
                ObterLinhaLcm(contrato.ContaContabil, somaDosValorPago + somaDasOutrasTaxas, debito: true),
                ObterLinhaLcm(contrato.ContaContabilDesconto, somaDosValorPago),
                ObterLinhaLcm(contrato.ContaContabilDespesa, somaDasOutrasTaxas)
            };
        }

        /// <summary>
        /// Gera lançamentos contábeis no fornecedor Vendor (Com pares D/C) após identificado no retorno de cobrança (cancelado).
        /// </summary>
        private List<LancamentoContabilLinha> ObterLinhasLcmVendorCancelamento(ContratoBancario contrato, List<RetornoCobrancaOcorrencia> ocorrenciasCanceladas, List<BoletoDeCobranca> boletos)
        {
            // With debitarBanco false the BeldeLor lines are mirrored: the bank account is
            // credited and each company settlement account is debited.
            if (_servicoDeContratoBancario.EhBeldeLorComLayoutVendor(contrato.BancoNumero, contrato.LayoutDeRemessa))
                return ObterLinhasLcmVendorBeldeLor(contrato, ocorrenciasCanceladas, boletos, false);

            // Cancellation uses the same totals as confirmation with every side swapped. For
            // example, 150 paid and 5 in other fees give a bank credit of 155 against debits of
            // 150 and 5, which reverses the confirmation entry.
            var somaDosValorPago = ocorrenciasCanceladas.Sum(x => x.ValorPago);
            var somaDasOutrasTaxas = ocorrenciasCanceladas.Sum(x => x.OutrasTaxas);

            return new List<LancamentoContabilLinha>
            {
                ObterLinhaLcm(contrato.ContaContabil, somaDosValorPago + somaDasOutrasTaxas),
                ObterLinhaLcm(contrato.ContaContabilDesconto, somaDosValorPago, debito: true),
                ObterLinhaLcm(contrato.ContaContabilDespesa, somaDasOutrasTaxas, debito: true)
            };
        }
        
        /// <summary>
        /// Gera lançamentos contábeis no fornecedor Vendor (Com pares D/C) após identificado no retorno de cobrança (registrado).
        /// </summary>
        private List<LancamentoContabilLinha> ObterLinhasLcmVendorBeldeLor(ContratoBancario contrato, List<RetornoCobrancaOcorrencia> ocorrencias, List<BoletoDeCobranca> boletos, bool debitarBanco)
        {
            // BeldeLor vendor layout splits the settlement side by company account. Each
            // distinct settlement account gets one line with the sum of ValorPago for its
            // occurrences, on the side opposite the bank line. For example, payments of 100 and 50
            // for company A and 30 for company B give bank 180 against A 150 and B 30.
            var listaDeLancamentosPorContaBaixa = ocorrencias.GroupBy(ocorrencia => ObterContaContabilDeBaixa(contrato, boletos.FirstOrDefault(b => b.Codigo == ocorrencia.BoletoId)))
                .Select(grupo => ObterLinhaLcm(grupo.Key, grupo.Sum(x => x.ValorPago), debito: !debitarBanco)).ToList();

            // The bank line carries the ValorPago total of all occurrences, which equals the sum
            // of the per-account lines, so the entry balances. OutrasTaxas is not included on this
            // path.
            var lcms = new List<LancamentoContabilLinha>
            {
                ObterLinhaLcm(contrato.ContaContabil, ocorrencias.Sum(x => x.ValorPago), debitarBanco)
            };
            // The bank line always comes first, and the grouped lines follow in the order their
            // accounts first appear among the occurrences.
            lcms.AddRange(listaDeLancamentosPorContaBaixa);
            return lcms;
        }

        /// <summary>
        /// A slip of the contract's own company uses the contract's ContaContabilBaixa. Any other
        /// slip uses the ContaContabilParaBaixa configured for its company in contract.Empresas.
        /// The code falls back to the contract account when that list is null, has no match, or
        /// holds a null account.
        /// </summary>
        private static string ObterContaContabilDeBaixa(ContratoBancario contrato, BoletoDeCobranca boleto)
        {
            return boleto?.EmpresaId == contrato.EmpresaId ? contrato.ContaContabilBaixa : contrato.Empresas?.FirstOrDefault(e => e.EmpresaCodigo == boleto?.EmpresaId)?.ContaContabilParaBaixa ?? contrato.ContaContabilBaixa;
        }

        // lcm = Lançamento Contábil Manual
        private void PreencherProjetoEDataLcmVendor(List<RetornoCobrancaOcorrencia> ocorrencias,
                                                    EmpresaLocal empresaLocal,
                                                    List<DocumentoDoSap> documentosDoSap,
                                                    List<BoletoDeCobranca> boletos,
                                                    ContratoBancario contrato,
                                                    List<LancamentoContabilLinha> linhasLcm)
        {
            // Only the first occurrence decides project and date. The null-conditional lookups let
            // an empty list go on with a null slip and a null company.
            var primeiraOcorrencia = ocorrencias.FirstOrDefault();
            var boleto = boletos.FirstOrDefault(b => b.Codigo == primeiraOcorrencia?.BoletoId);
            // The slip's company is looked up in the service's _empresasLocal. The empresaLocal
            // argument only supplies the branch code.
            var empresaDoBoleto = _empresasLocal.FirstOrDefault(e => e.Codigo == boleto?.EmpresaId);
            var codigoDoProjeto = ObterCodigoDoProjeto(empresaDoBoleto, boleto, contrato, documentosDoSap);

            PreencherProjetoEData(codigoDoProjeto,
                ObterDataLancamentoContabil(primeiraOcorrencia),
                empresaLocal.CodigoDaFilial,
                linhasLcm);
        }

        /// <summary>
        /// Only one side carries the amount and the other is zero. When debito is omitted the line
        /// is a credit.
        /// </summary>
        private LancamentoContabilLinha ObterLinhaLcm(string conta, decimal valor, bool debito = false)
        {
            return new LancamentoContabilLinha
            {
                ContaContabil = conta,
                ValorCredito = debito ? decimal.Zero : valor,
                ValorDebito = !debito ? decimal.Zero : valor
            };
        }

        /// <summary>
        /// Realiza lançamento contábil após identificação do processamento de cobrança informado pelo banco.
        /// </summary>
        private void ContabilizaSomenteTarifaBancaria(
                                                        ContratoBancario contratoBancario,
                                                        RetornoCobranca retornoCobranca,
                                                        EmpresaLocal empresaLocal,
                                                        ref int errosNoProcessamento,
                                                        Action<int, int, string> barraDeProgresso)
        {
            // Every exception raised in this block, including the transaction rethrow, ends in the
            // outer catch, which counts it in errosNoProcessamento.
            try
            {
                // The contract's setting is copied onto the return, presumably for use when the
                // return's entries are prepared.
                retornoCobranca.NaoAdicionarLancamentoSemValor = contratoBancario.NaoProcessarLancamentoContabilSemValor;
                var novasLinhasDeLancamentoContabil = new List<LancamentoContabilLinha>();
                var novasLinhasDeLancamentoContabilVendor = new List<LancamentoContabilLinha>();
                // Only identified and processed occurrences take part. Their divergence text must
                // be blank after trimming, unless the occurrence generates a customer advance.
                var ocorrencias = retornoCobranca.Ocorrencias.Where(p =>
                                                                        p.Identificado &&
                                                                        (string.IsNullOrEmpty(p.Divergencia.Trim()) || p.GeraAdiantamentoParaCliente)
                                                                        && p.Processado).ToList();
                // The counter grows only for occurrences that pass the fee skip check below.
                // Progress is still reported against the full filtered count.
                int contadorDeLcm = 0;
                string mensagem = "Iniciando procedimento de geração de lançamentos das tarifas bancarias!";
                barraDeProgresso?.Invoke(contadorDeLcm, ocorrencias.Count, mensagem);

                var idsBoletos = ocorrencias.Select(x => x.BoletoId).ToList();
                // All slips are loaded in a single call by id and then matched in memory for each
                // occurrence.
                var boletos = _servicoDeBoletoDeCobranca.ObterPor(idsBoletos);

                var mostrarProgressoNoLog = Comum.AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
                var parcelasDosBoletos = ObterParcelasDosBoletos(boletos, barraDeProgresso);
                var documentos = ObterDocumentosDosBoletos(boletos, parcelasDosBoletos, empresaLocal);
                var contasBancariasDaEmpresa = new List<ContaBancariaDaEmpresa>();
                // The company bank accounts are loaded only when the contract posts by the
                // return's bank account. Otherwise an empty list goes to
                // ObterContaContabilBancoEmpresa.
                if (contratoBancario.ContabilizarPelaContaBancariaDoRetorno)
                {
                    contasBancariasDaEmpresa = _todasAsContasBancariasDaEmpresa.ObterTodas();
                }

                foreach (var ocorrencia in ocorrencias)
                {
                    {
                        // When the contract turns bank fees off, only notary write-off occurrences
                        // go on, because the fee section below would add nothing for the rest.
                        if (contratoBancario.NaoContabilizarTarifaBancaria && (ocorrencia.StatusEnum != StatusDeBoletoEnum.BaixaEmCartorio)) continue;

                        contadorDeLcm++;
                        var novasLinhasDeLancamentoContabilPagar = new List<LancamentoContabilLinha>();
                        var novasLinhasDeLancamentoContabilPagarVendor = new List<LancamentoContabilLinha>();
                        var contaContabilBancoDoContrato = contratoBancario.ContaContabil;
                        // The contract's bank account may be replaced per occurrence by the
                        // account that ObterContaContabilBancoEmpresa chooses from the loaded
                        // company accounts.
                        contaContabilBancoDoContrato = ObterContaContabilBancoEmpresa(contaContabilBancoDoContrato, contratoBancario, contasBancariasDaEmpresa, ocorrencia);
                        var boleto = boletos.FirstOrDefault(b => b.Codigo == ocorrencia.BoletoId);
                        // Large batches report only every N-th occurrence. For example, with a
                        // limit of 50 and 120 occurrences, progress is reported at 50 and 100.
                        // Smaller batches report each occurrence with its NossoNumero.
                        if (ocorrencias.Count > mostrarProgressoNoLog)
                        {
                            if ((contadorDeLcm % mostrarProgressoNoLog) == 0)
                            {
                                mensagem = $"Correncias processadas {contadorDeLcm} de {ocorrencias.Count}";
                                barraDeProgresso?.Invoke(contadorDeLcm, ocorrencias.Count, mensagem);
                            }
                        }
                        else
                        {
                            mensagem = $"Processando Ocorrência do Nosso Número [{boleto?.NossoNumero}]";
                            barraDeProgresso?.Invoke(contadorDeLcm, ocorrencias.Count, mensagem);
                        }

                        // An occurrence whose slip was not found is skipped after its progress is
                        // reported and counted, so it adds no lines.
                        if (boleto == null) continue;
                        var empresaLocalDoBoleto = _empresasLocal.FirstOrDefault(e => e.Codigo == boleto.EmpresaId);
                        var codigoDoProjeto = ObterCodigoDoProjeto(empresaLocalDoBoleto, boleto, contratoBancario, documentos);

                        #region Lançamento Contábil Tarifa Bancaria

                        retornoCobranca.NaoContabilizarTarifaBanco = contratoBancario.NaoContabilizarTarifaBancaria;
                        // The fee is credited to the bank account and debited to the expense
                        // account for the same TaxaBancaria, for example 2.50 on each side. Only
                        // the bank line carries ItemDeFormularioPadrao.
                        if (!retornoCobranca.NaoContabilizarTarifaBanco && ocorrencia.TaxaBancaria > decimal.Zero)
                        {
                            novasLinhasDeLancamentoContabilPagar.Add(
                                new LancamentoContabilLinha
                                {
                                    ContaContabil = contaContabilBancoDoContrato,
                                    ValorCredito = ocorrencia.TaxaBancaria,
                                    ItemDeFormularioPadrao = contratoBancario.ItemDeFormularioPadrao
                                });
                            novasLinhasDeLancamentoContabilPagar.Add(
                                new LancamentoContabilLinha
                                {
                                    ContaContabil = contratoBancario.ContaContabilDespesa,
                                    ValorDebito = ocorrencia.TaxaBancaria
                                });
                        }
                        #endregion

                        #region Lançamento Contábil Ocorrencia de Baixa
                        // A notary write-off is posted only when the occurrence's receivable code
                        // is positive and equals the slip's CodigoDoContasReceber.
                        if (ocorrencia.StatusEnum == StatusDeBoletoEnum.BaixaEmCartorio
                            && boleto.CodigoDoContasReceber == ocorrencia.CodigoContaReceber
                            && ocorrencia.CodigoContaReceber > decimal.Zero)
                        {
                            if (ocorrencia.BaixaEmCartorio > decimal.Zero)
                            {
                                // This throw happens before anything is saved, so the outer catch
                                // receives it and no lines from this return are posted.
                                if (string.IsNullOrEmpty(contratoBancario.ContaContabilBaixaCartorio))
                                    throw new Exception($"Conta de baixa em cartórico não configurada para o contrato [{contratoBancario.Codigo}]!");

                                // CreditarCustaComCartorio picks the sides. When true, the notary
                                // account is credited and the bank debited. When false, the sides
                                // are reversed. In both cases the two lines carry the same amount,
                                // for example 40.
                                novasLinhasDeLancamentoContabilPagarVendor.Add(
                                    new LancamentoContabilLinha
                                    {
                                        ContaContabil = (contratoBancario.CreditarCustaComCartorio) ? contratoBancario.ContaContabilBaixaCartorio : contaContabilBancoDoContrato,
                                        ValorCredito = ocorrencia.BaixaEmCartorio
                                    });
                                novasLinhasDeLancamentoContabilPagarVendor.Add(
                                    new LancamentoContabilLinha
                                    {
                                        ContaContabil = (contratoBancario.CreditarCustaComCartorio) ? contaContabilBancoDoContrato : contratoBancario.ContaContabilBaixaCartorio,
                                        ValorDebito = ocorrencia.BaixaEmCartorio
                                    });
                            }
                        }
                        #endregion

                        // Each occurrence gets its own project and posting date, and both of its
                        // line lists are stamped before they join the batch totals.
                        PreencherProjetoEData(codigoDoProjeto,
                                              ObterDataLancamentoContabil(ocorrencia),
                                              empresaLocal.CodigoDaFilial,
                                              novasLinhasDeLancamentoContabilPagar,
                                              novasLinhasDeLancamentoContabilPagarVendor);

                        novasLinhasDeLancamentoContabil.AddRange(novasLinhasDeLancamentoContabilPagar);
                        novasLinhasDeLancamentoContabilVendor.AddRange(novasLinhasDeLancamentoContabilPagarVendor);
                    }
                }

                // The form item is filled on both the regular and the vendor line lists, but only
                // when the contract defines a positive form item.
                if (contratoBancario.ItemDeFormularioPadrao > decimal.Zero)
                {
                    var documentosDeLancamento = new List<List<LancamentoContabilLinha>>
                    {
                        novasLinhasDeLancamentoContabil,
                        novasLinhasDeLancamentoContabilVendor
                    };

                    PreencherItemDoFormularioParaAsLinhasDoLancamento(documentosDeLancamento, contratoBancario, empresaLocal);
                }

                mensagem = "Realizando lançamento contábil contra a conta do banco.";
                barraDeProgresso?.Invoke(contadorDeLcm, ocorrencias.Count, mensagem);
                // Both line lists are saved in one transaction. On failure it is rolled back and
                // the exception rethrown, so a partial posting is never committed.
                using (var controleTransacao = _controleDeTransacao.Crie())
                {
                    try
                    {
                        PrepararEGravarLancamentosContabeis(empresaLocal,
                            retornoCobranca,
                            contratoBancario,
                            ObterObservacaoParaDiario(retornoCobranca),
                            novasLinhasDeLancamentoContabil,
                            novasLinhasDeLancamentoContabilVendor);
                        controleTransacao.Complete();
                    }
                    catch (Exception)
                    {
                        controleTransacao.RollBack();
                        throw;
                    }
                }

                mensagem = "Finalizando transações.";
                barraDeProgresso?.Invoke(contadorDeLcm, ocorrencias.Count, mensagem);
            }
            catch (Exception ex)
            {
                // When the service runs the process, the error is logged and swallowed so later
                // returns can go on. Otherwise it is rethrown to the caller after being counted.
                if (ChamadoPeloServico)
                    LogDeErroServico?.Invoke("Erro: " + ex.Message, ex);

                errosNoProcessamento++;
                if (!ChamadoPeloServico) throw;
            }
        }

        /// <summary>
        /// The layout is taken from the contract's Descontado license when one exists, and
        /// otherwise from the return layout. It decides only the Itaú case below.
        /// </summary>
        private decimal ObterValorCreditoContaDescontada(ContratoBancario contratoBancario, RetornoCobrancaOcorrencia ocorrencia)
        {
            var layoutRemessa = contratoBancario.Licencas.FirstOrDefault(x => x.ModalidadeEnum == ModalidadeDeBoletoEnum.Descontado)?.LayoutRemessa ?? contratoBancario.LayoutDeRetorno;
            var valorParaCalculoDoCredito = ocorrencia.ValorDeLancamento;

            if (_servicoDeContratoBancario.EhBeldeLor(ocorrencia.Banco))
            {
                // For BeldeLor CBR643, the credit adds back interest and IOF. For example,
                // 970 + 25 + 5 gives 1000.
                if (contratoBancario.LayoutDeRetorno.Equals(LayoutCbr643))
                {
                    valorParaCalculoDoCredito = ocorrencia.ValorDeLancamento + ocorrencia.JurosDoDesconto + ocorrencia.IofDoDesconto;
                }
            }

            // For Itaú with the discounted duplicate 400 layout, the credit uses ValorPago instead
            // of ValorDeLancamento.
            if (_servicoDeContratoBancario.EhBancoItau(ocorrencia.Banco))
                if (EhItauDescontoDuplicata400(layoutRemessa))
                    valorParaCalculoDoCredito = ocorrencia.ValorPago;

            return valorParaCalculoDoCredito;
        }
        
        /// <summary>
        /// The result is the amount debited to the bank for a discounted duplicate. Some banks and
        /// layouts have the discount interest and IOF taken out.
        /// </summary>
        private decimal ObterValorDebitoNaContaBancoDescontoDuplicata(ContratoBancario contratoBancario, RetornoCobrancaOcorrencia ocorrencia)
        {
            if (_servicoDeContratoBancario.EhBeldeLor(ocorrencia.Banco))
            {
                // For BeldeLor, 240 layouts always deduct interest and IOF. Other layouts
                // deduct them only when ValorDeLancamento equals ValorPago. For example, 1000 -
                // (25 + 5) gives 970.
                return EhLayout240(contratoBancario.LayoutDeRetorno)
                    ? ocorrencia.ValorDeLancamento - (ocorrencia.JurosDoDesconto + ocorrencia.IofDoDesconto)
                    : ocorrencia.ValorDeLancamento == ocorrencia.ValorPago
                    ? ocorrencia.ValorDeLancamento - (ocorrencia.JurosDoDesconto + ocorrencia.IofDoDesconto)
                    : ocorrencia.ValorDeLancamento;
            }
            else if(_servicoDeContratoBancario.EhBancoItau(ocorrencia.Banco))
            {
                // Itaú falls back to ValorPago when ValorDeLancamento is zero or less, then
                // deducts interest and IOF. For example, 0 and 1000 paid with 25 and 5 give 970.
                var valorPago = (ocorrencia.ValorDeLancamento > decimal.Zero) ? ocorrencia.ValorDeLancamento : ocorrencia.ValorPago;
                return valorPago - (ocorrencia.JurosDoDesconto + ocorrencia.IofDoDesconto);
            }
            else if (_servicoDeContratoBancario.EhBancoSicoob(ocorrencia.Banco))
            {
                // Sicoob deducts interest and IOF only for 240 layouts. Other layouts keep
                // ValorDeLancamento unchanged.
                return EhLayout240(contratoBancario.LayoutDeRetorno)
                    ? ocorrencia.ValorDeLancamento - (ocorrencia.JurosDoDesconto + ocorrencia.IofDoDesconto)
                    : ocorrencia.ValorDeLancamento;
            }

            // All other banks debit ValorDeLancamento as it is, with no deduction.
            return ocorrencia.ValorDeLancamento;
        }
    }
}
