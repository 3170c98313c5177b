/*
 * Books the accounting entries for a bank collection return whose occurrences have already been
 * processed. ProcessarLancamentoContabil reloads and validates the return, then decides whether to
 * book at all, book only bank fees, or book everything. For a full booking it loads the slips,
 * their installments and documents in batches and builds line groups for each occurrence by
 * status. It then adds vendor confirmation and cancellation lines and, when configured, fills the
 * form item. All groups are written in one transaction, together with the return total and vendor
 * slip cancellations. Failures are logged and counted when running as a service, or rethrown
 * otherwise.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Returns the number of failures for this return. In this method the counter only grows in
        /// the outer catch, by one. The fee-only path gets it by reference and may change it.
        /// </summary>
        private int ProcessarLancamentoContabil(RetornoCobranca retornoCobranca, ContratoBancario contratoBancario, EmpresaLocal empresaLocal, Action<int, int, string> barraDeProgresso)
        {
            // Replaces the parameter with the stored return for the same code, so the checks and
            // the flags below work on persisted data. The caller's own reference is not changed.
            retornoCobranca = ObterPor(retornoCobranca.Codigo);
            ValidaProcessamentoRetorno(retornoCobranca);

            // Stays zero on every path except the outer catch and the fee-only path, which
            // receives it by reference.
            var ocorrenciasComErro = 0;
            // True when no unprocessed occurrence remains apart from confirmations. An empty
            // occurrence list also makes this true.
            bool todasJaonfirmadas = retornoCobranca.Ocorrencias.Count(x => !x.Processado && x.StatusEnum != StatusDeBoletoEnum.Confirmado )== decimal.Zero;
            // True when at least one unprocessed occurrence is a confirmation. Either flag is enough
            // to proceed; with neither, the method returns 0 without booking anything.
            bool temOcorrenciasConfirmacoes = retornoCobranca.Ocorrencias.Count(x => !x.Processado && x.StatusEnum == StatusDeBoletoEnum.Confirmado) != decimal.Zero;

            if (todasJaonfirmadas || temOcorrenciasConfirmacoes)
            {
                // If any entry is already stored for this return, nothing more is booked and 0 is
                // returned. This keeps a second run from booking the same return twice.
                List<RetornoCobrancaLancamento> lancamentos = _todosOsRetornoCobrancaLancamento.ObterPor(retornoCobranca.Codigo);
                if (lancamentos.Any()) return ocorrenciasComErro;

                // Contracts that do not book returns still book bank fees. Errors inside that call
                // are not caught by the try below and reach the caller directly.
                if (contratoBancario.NaoContabilizarRetorno)
                {
                    ContabilizaSomenteTarifaBancaria(contratoBancario, retornoCobranca, empresaLocal, ref ocorrenciasComErro, barraDeProgresso);
                    return ocorrenciasComErro;
                }

                try
                {
                    // Copies the contract setting onto the return before any line is built or
                    // written.
                    retornoCobranca.NaoAdicionarLancamentoSemValor = contratoBancario.NaoProcessarLancamentoContabilSemValor;

                    // Five accumulators merge the per-occurrence groups. Fees go to the first,
                    // settlements and notary credits to the second, discounted slips to the third,
                    // discounted debits to the fourth and notary costs to the fifth.
                    var lista_DebitosTarifaBancaria = new List<LancamentoContabilLinha>();
                    var lista_CreditarValoresDaContaReceber = new List<LancamentoContabilLinha>();
                    var listaLiquidacoesDasDuplicatas = new List<LancamentoContabilLinha>();
                    var listaLiquidacoesDasDuplicatasDescontadas = new List<LancamentoContabilLinha>();
                    var listaLiquidacoesDasDuplicatasDescontar = new List<LancamentoContabilLinha>();
                    // Unlike the two flags above, this takes only processed occurrences. They must
                    // also be identified and either have a blank divergence text or generate a
                    // customer advance.
                    List<RetornoCobrancaOcorrencia> ocoorenciasParaLancamentoContabil = retornoCobranca.Ocorrencias
                                                                                                       .Where(p => p.Identificado && (string.IsNullOrEmpty(p.Divergencia.Trim()) || p.GeraAdiantamentoParaCliente) && p.Processado)
                                                                                                       .ToList();

                    var countAtual = 0;
                    // The total passed here is the filtered occurrence count, so every later
                    // progress call reports against it.
                    barraDeProgresso?.Invoke(countAtual, ocoorenciasParaLancamentoContabil.Count, "Iniciando procedimento de geração de lançamentos bancarios!");

                    List<int> boletoIds = ocoorenciasParaLancamentoContabil.Select(x => x.BoletoId).ToList();
                    // Slips are loaded once for all occurrences. The loop then finds each one by
                    // code, and the vendor methods receive the same list.
                    List<BoletoDeCobranca> boletos = _servicoDeBoletoDeCobranca.ObterPor(boletoIds);

                    // Occurrence counts above this limit get throttled progress reports. Smaller
                    // counts are reported one by one.
                    int limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

                    List<BoletoDeCobrancaParcela> parcelas = ObterParcelasDosBoletos(boletos, barraDeProgresso);

                    // Documents are derived from both the slips and their installments, so the
                    // installments must be loaded first.
                    List<DocumentoDoSap> documentos = ObterDocumentosDosBoletos(boletos, parcelas, empresaLocal);

                    List<RetornoCobrancaOcorrenciaRateioCredito> rateios = new List<RetornoCobrancaOcorrenciaRateioCredito>();
                    // Credit apportionment between branches is fetched only for occurrences with
                    // BaixaDescontado status, the only status whose block below reads the
                    // apportionments.
                    if (contratoBancario.UtilizarRateioCreditoEntreFilial)
                    {

                        List<RetornoCobrancaOcorrencia> confirmados = ocoorenciasParaLancamentoContabil
                                                                                                   .Where(x => x.StatusEnum == StatusDeBoletoEnum.BaixaDescontado)
                                                                                                   .ToList();

                        rateios = ObterOcorrenciaRateioCredito(confirmados);
                    }

                    List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa = new List<ContaBancariaDaEmpresa>();
                    // When the contract books through the return's bank account, all company
                    // accounts are loaded. Otherwise an empty list goes to
                    // ObterContaContabilBancoEmpresa for each occurrence.
                    if (contratoBancario.ContabilizarPelaContaBancariaDoRetorno)
                    {
                        contasBancariasDaEmpresa = _todasAsContasBancariasDaEmpresa.ObterTodas();
                    }

                    // When true, the BaixaDescontado settlement block is skipped for every
                    // occurrence.
                    var ehBancoBb = _servicoDeContratoBancario.EhBeldeLorComLayoutVendor(contratoBancario.BancoNumero, contratoBancario.LayoutDeRemessa);

                    foreach (RetornoCobrancaOcorrencia ocorrencia in ocoorenciasParaLancamentoContabil)
                    {
                        countAtual++;

                        var lancamentoContabilLinhasTarifasbancarias = new List<LancamentoContabilLinha>();
                        var lancamentoContabilLinhasLiquidacao = new List<LancamentoContabilLinha>();
                        var lancamentosContabilLinhasDescontoDuplicata = new List<LancamentoContabilLinha>();
                        var lancamentosContabilLinhasCreditoDuplicatasDescontadas = new List<LancamentoContabilLinha>();
                        var baixaEmCartorios = new List<LancamentoContabilLinha>();

                        var contaContabilBanco = contratoBancario.ContaContabil;
                        // The contract's account is the default, and
                        // ObterContaContabilBancoEmpresa may replace it for each occurrence. Every
                        // line that names the bank uses this value.
                        contaContabilBanco = ObterContaContabilBancoEmpresa(contaContabilBanco, contratoBancario, contasBancariasDaEmpresa, ocorrencia, false);

                        BoletoDeCobranca boleto = boletos
                                          .FirstOrDefault(b => b.Codigo == ocorrencia.BoletoId);

                        // Example: with a limit of 50 and 120 occurrences, reports are sent at 50
                        // and 100. With 30 occurrences, each one is reported with its slip number.
                        if (ocoorenciasParaLancamentoContabil.Count > limiteAtualizacaoProgresso)
                        {
                            if (countAtual % limiteAtualizacaoProgresso == 0)
                                barraDeProgresso?.Invoke(countAtual, ocoorenciasParaLancamentoContabil.Count, string.Format("Correncias processadas {0} de {1}", countAtual, ocoorenciasParaLancamentoContabil.Count));
                        }
                        else
                        {
                            // Uses a null-safe access because the check for a missing slip comes
                            // after the report.
                            barraDeProgresso?.Invoke(countAtual, ocoorenciasParaLancamentoContabil.Count, "Processando Ocorrência do Nosso Número [" + boleto?.NossoNumero + "]");
                        }


                        // An occurrence whose slip was not loaded still counts toward progress,
                        // but it produces no lines.
                        if (boleto is null)
                            continue;

                        // The slip's own company is used only to resolve the project code. The
                        // branch stamped on the lines comes from the empresaLocal parameter.
                        EmpresaLocal empresa = _empresasLocal.FirstOrDefault(e => e.Codigo == boleto.EmpresaId);
                        string codigoProjeto = ObterCodigoDoProjeto(empresa, boleto, contratoBancario, documentos, true);

                        var contaContabilDeBaixa = ObterContaContabilDeBaixa(contratoBancario, boleto);

                        // The settlement entry is skipped for BeldeLor vendor layouts,
                        // whose confirmations are booked separately by the vendor methods below.
                        // It also needs the receivable on the slip to match the occurrence, and
                        // either a positive receivable code or a customer advance.
                        if (ocorrencia.StatusEnum == StatusDeBoletoEnum.BaixaDescontado &&
                            !ehBancoBb &&
                             boleto.CodigoDoContasReceber == ocorrencia.CodigoContaReceber &&
                            (ocorrencia.CodigoContaReceber > decimal.Zero || ocorrencia.GeraAdiantamentoParaCliente))
                        {

                            // In the example that follows, a paid value of 1000, an apportioned
                            // 200, a summed fee of 5, discounts of 30 and charges of 10 give a
                            // credit of 825 on the write-off account and a debit of 805 on the
                            // bank. Adding the 10 credit, the 30 debit and the 200 apportionment
                            // pair, both sides total 1035.
                            decimal valorPagoCorrigido = ObterValorPago(ocorrencia, boleto, contratoBancario);

                            // When the contract does not sum the fee into the credit, the fee is
                            // left out of both the write-off credit and the bank debit.
                            var taxaBancaria = contratoBancario.SomarTarifaBancariaValorDoCredito ? ocorrencia.TaxaBancaria : decimal.Zero;

                            decimal multaCorrigido = default(decimal);
                            decimal descontoCorrigido = default(decimal);
                            // Without this setting, charges and discounts stay zero. No charge or
                            // discount lines are made, and the main lines use the paid value
                            // alone.
                            if (contratoBancario.NaoConsiderarConfiguracaoMoedas)
                            {
                                multaCorrigido = ocorrencia.Multa + ocorrencia.Juros + ocorrencia.OutrasTaxas;
                                descontoCorrigido = (ocorrencia.Desconto + ocorrencia.ValorAbatimento + boleto.DescontoFinanceiro);

                                if (multaCorrigido > decimal.Zero)
                                    lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                    {
                                        ContaContabil = contratoBancario.ContaContabilMultaJuros,
                                        ValorCredito = multaCorrigido,
                                    });

                                if (descontoCorrigido > decimal.Zero)
                                    lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                    {
                                        ContaContabil = contratoBancario.ContaContabilDescontoPadrao,
                                        ValorDebito = descontoCorrigido,
                                    });
                            }

                            // Sums every apportioned credit so that the main write-off and bank
                            // lines cover only the part that was not apportioned.
                            var valorRateado = 0.00m;
                            if (contratoBancario.UtilizarRateioCreditoEntreFilial)
                            {
                                List<RetornoCobrancaOcorrenciaRateioCredito> rateiosDaOcorrencia = rateios.Where(x => x.OcorrenciaCodigo == ocorrencia.Codigo).ToList();
                                // Each apportionment adds a credit on the write-off account and an
                                // equal debit on its own account, both tagged with its branch, so
                                // each pair balances.
                                rateiosDaOcorrencia.ForEach(rat =>
                                {
                                    valorRateado += rat.ValorCredito;
                                    lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                    {
                                        ContaContabil = contaContabilDeBaixa,
                                        ValorCredito = rat.ValorCredito,
                                        FilialId = rat.FilialId
                                    });

                                    lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                    {
                                        ContaContabil = rat.ContaContabil,
                                        ValorDebito = rat.ValorCredito,
                                        FilialId = rat.FilialId
                                    });
                                });
                            }

                            lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contaContabilDeBaixa,
                                ValorCredito = (valorPagoCorrigido - valorRateado + taxaBancaria + descontoCorrigido) - multaCorrigido,
                            });

                            // When the apportionments cover the whole paid value, no bank debit
                            // line is added for this occurrence.
                            if (valorPagoCorrigido > valorRateado)
                            {
                                lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                {
                                    ContaContabil = contaContabilBanco,
                                    ValorDebito = (valorPagoCorrigido - valorRateado + taxaBancaria),
                                });
                            }
                        }

                        // Fee lines are checked for every status, including statuses that get no
                        // other lines. The contract setting is copied onto the return each time.
                        retornoCobranca.NaoContabilizarTarifaBanco = contratoBancario.NaoContabilizarTarifaBancaria;
                        if (!retornoCobranca.NaoContabilizarTarifaBanco &&
                        (ocorrencia.TaxaBancaria > decimal.Zero && ocorrencia.StatusEnum != StatusDeBoletoEnum.MotivoDeProtocoloDeRetornoInvalido))
                        {
                            // The bank is credited and the expense account debited by the same
                            // fee. Only the bank line carries the default form item.
                            lancamentoContabilLinhasTarifasbancarias.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contaContabilBanco,
                                ValorCredito = ocorrencia.TaxaBancaria,
                                ItemDeFormularioPadrao = contratoBancario.ItemDeFormularioPadrao
                            });
                            lancamentoContabilLinhasTarifasbancarias.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contratoBancario.ContaContabilDespesa,
                                ValorDebito = ocorrencia.TaxaBancaria
                            });
                        }

                        // Notary settlements book notary costs and any credit received. They need
                        // the same receivable match and a positive receivable code as settlements.
                        if (ocorrencia.StatusEnum == StatusDeBoletoEnum.BaixaEmCartorio &&
                            boleto.CodigoDoContasReceber == ocorrencia.CodigoContaReceber &&
                            ocorrencia.CodigoContaReceber > decimal.Zero)
                        {
                            // CreditarCustaComCartorio decides the direction. When set, the notary
                            // account is credited and the bank debited; otherwise the two are
                            // swapped. Either way the amounts match.
                            if (ocorrencia.BaixaEmCartorio > decimal.Zero)
                            {
                                // An unconfigured account throws while lines are still being
                                // built. The outer catch handles it, so nothing is written for the
                                // whole return.
                                if (string.IsNullOrEmpty(contratoBancario.ContaContabilBaixaCartorio))
                                    throw new Exception($"Conta de baixa em cartórico não configurada para o contrato [{contratoBancario.Codigo}]!");

                                baixaEmCartorios.Add(new LancamentoContabilLinha()
                                {
                                    ContaContabil = contratoBancario.CreditarCustaComCartorio ? contratoBancario.ContaContabilBaixaCartorio : contaContabilBanco,
                                    ValorCredito = ocorrencia.BaixaEmCartorio
                                });
                                baixaEmCartorios.Add(new LancamentoContabilLinha()
                                {
                                    ContaContabil = contratoBancario.CreditarCustaComCartorio ? contaContabilBanco : contratoBancario.ContaContabilBaixaCartorio,
                                    ValorDebito = ocorrencia.BaixaEmCartorio
                                });
                            }

                            if (ocorrencia.ValorCredito > decimal.Zero)
                            {
                                // Without the currency setting, the notary cost is taken out of
                                // the paid value, so the bank debit excludes it.
                                var valorPagoCorrigido = contratoBancario.NaoConsiderarConfiguracaoMoedas
                                    ? ObterValorPago(ocorrencia, boleto, contratoBancario)
                                    : ObterValorPago(ocorrencia, boleto, contratoBancario) - ocorrencia.BaixaEmCartorio;

                                var multaCorrigido = default(decimal);
                                var descontoCorrigido = default(decimal);
                                if (contratoBancario.NaoConsiderarConfiguracaoMoedas)
                                {
                                    multaCorrigido = ocorrencia.Multa + ocorrencia.Juros + ocorrencia.OutrasTaxas;
                                    descontoCorrigido = ocorrencia.Desconto + ocorrencia.ValorAbatimento + boleto.DescontoFinanceiro;

                                    if (multaCorrigido > decimal.Zero)
                                        lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                        {
                                            ContaContabil = contratoBancario.ContaContabilMultaJuros,
                                            ValorCredito = multaCorrigido,
                                        });

                                    if (descontoCorrigido > decimal.Zero)
                                        lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                        {
                                            ContaContabil = contratoBancario.ContaContabilDescontoPadrao,
                                            ValorDebito = descontoCorrigido,
                                        });
                                }

                                // Example for Itau with fee summing on: a paid value of 100, a fee
                                // of 3 and a credit value of 100 give 103, which is more than 100,
                                // so the paid value becomes 103.
                                if (_servicoDeContratoBancario.EhBancoItau(ocorrencia.Banco) &&
                                    contratoBancario.SomarTarifaBancariaValorDoCredito &&
                                    valorPagoCorrigido + ocorrencia.TaxaBancaria > ocorrencia.ValorCredito)
                                {
                                    valorPagoCorrigido += ocorrencia.TaxaBancaria;
                                }

                                // These notary credit lines go into the settlement group, not the
                                // notary cost group. The write-off credit is the paid value plus
                                // discounts minus charges, and it balances against the bank debit
                                // and the charge and discount lines.
                                lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                {
                                    ContaContabil = contaContabilDeBaixa,
                                    ValorCredito = (valorPagoCorrigido + descontoCorrigido) - multaCorrigido,
                                });
                                lancamentoContabilLinhasLiquidacao.Add(new LancamentoContabilLinha()
                                {
                                    ContaContabil = contaContabilBanco,
                                    ValorDebito = valorPagoCorrigido,
                                });
                            }
                        }

                        if (ocorrencia.StatusEnum == StatusDeBoletoEnum.Descontado)
                        {
                            // The bank, interest and IOF debits are matched by one credit on the
                            // discount account. Whether the entry balances depends on the two
                            // helper values.
                            var valorDebBancos = ObterValorDebitoNaContaBancoDescontoDuplicata(contratoBancario, ocorrencia);

                            lancamentosContabilLinhasDescontoDuplicata.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contaContabilBanco,
                                ValorDebito = valorDebBancos
                            });
                            // The interest and IOF lines are added even when their values are
                            // zero.
                            lancamentosContabilLinhasDescontoDuplicata.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contratoBancario.ContaContabilJuros,
                                ValorDebito = ocorrencia.JurosDoDesconto
                            });
                            lancamentosContabilLinhasDescontoDuplicata.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contratoBancario.ContaContabilIof,
                                ValorDebito = ocorrencia.IofDoDesconto
                            });

                            var valorDebitoNaContaDescontada = ObterValorCreditoContaDescontada(contratoBancario, ocorrencia);

                            lancamentosContabilLinhasDescontoDuplicata.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contratoBancario.ContaContabilDesconto,
                                ValorCredito = valorDebitoNaContaDescontada
                            });
                        }

                        if (ocorrencia.StatusEnum == StatusDeBoletoEnum.DebitoDescontado)
                        {
                            // Example: a paid value of 500, IOF of 2 and interest of 8 give debits
                            // of 500, 2 and 8 and a single bank credit of 510.
                            lancamentosContabilLinhasCreditoDuplicatasDescontadas.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contratoBancario.ContaContabilDesconto,
                                ValorDebito = ocorrencia.ValorPago
                            });
                            lancamentosContabilLinhasCreditoDuplicatasDescontadas.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contratoBancario.ContaContabilIof,
                                ValorDebito = ocorrencia.IofDoDesconto
                            });
                            lancamentosContabilLinhasCreditoDuplicatasDescontadas.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contratoBancario.ContaContabilJuros,
                                ValorDebito = ocorrencia.JurosDoDesconto
                            });
                            lancamentosContabilLinhasCreditoDuplicatasDescontadas.Add(new LancamentoContabilLinha()
                            {
                                ContaContabil = contaContabilBanco,
                                ValorCredito = ocorrencia.ValorPago + ocorrencia.IofDoDesconto + ocorrencia.JurosDoDesconto
                            });
                        }

                        // Stamps the project, the entry date from this occurrence and the branch
                        // of the empresaLocal parameter on this occurrence's groups before they
                        // are merged.
                        PreencherProjetoEData(codigoProjeto, ObterDataLancamentoContabil(ocorrencia), empresaLocal.CodigoDaFilial,
                                                   lancamentoContabilLinhasTarifasbancarias,
                                                   lancamentoContabilLinhasLiquidacao,
                                                   lancamentosContabilLinhasDescontoDuplicata,
                                                   lancamentosContabilLinhasCreditoDuplicatasDescontadas,
                                                   baixaEmCartorios);

                        // Merging happens only after the groups are stamped, so the lines for each
                        // occurrence keep their own project and date.
                        lista_DebitosTarifaBancaria.AddRange(lancamentoContabilLinhasTarifasbancarias);
                        lista_CreditarValoresDaContaReceber.AddRange(lancamentoContabilLinhasLiquidacao);
                        listaLiquidacoesDasDuplicatas.AddRange(lancamentosContabilLinhasDescontoDuplicata);
                        listaLiquidacoesDasDuplicatasDescontadas.AddRange(lancamentosContabilLinhasCreditoDuplicatasDescontadas);
                        listaLiquidacoesDasDuplicatasDescontar.AddRange(baixaEmCartorios);
                    }

                    // Vendor lines are built once after the loop, from the same filtered
                    // occurrences, slips and documents. For non-vendor layouts both lists come
                    // back empty.
                    List<LancamentoContabilLinha> lancamentosVendorConf = ObterLcmVendorConfirmacao(contratoBancario, ocoorenciasParaLancamentoContabil, empresaLocal, documentos, boletos);
                    List<LancamentoContabilLinha> lancamentosVendorCanc = ObterLcmVendorCancelamento(contratoBancario, ocoorenciasParaLancamentoContabil, empresaLocal, documentos, boletos);

                    // The form item is filled across all seven groups only when the contract has a
                    // positive default. Otherwise the lines keep what the loop set.
                    if (contratoBancario.ItemDeFormularioPadrao > decimal.Zero)
                    {
                        List<List<LancamentoContabilLinha>> listLinhas = new List<List<LancamentoContabilLinha>>() 
                        { 
                            lista_CreditarValoresDaContaReceber,
                            listaLiquidacoesDasDuplicatas,
                            listaLiquidacoesDasDuplicatasDescontadas,
                            lista_DebitosTarifaBancaria,
                            listaLiquidacoesDasDuplicatasDescontar,
                            lancamentosVendorConf,
                            lancamentosVendorCanc
                        };

                        PreencherItemDoFormularioParaAsLinhasDoLancamento(listLinhas, contratoBancario, empresaLocal);
                    }

                    barraDeProgresso?.Invoke(countAtual, ocoorenciasParaLancamentoContabil.Count, "Realizando lançamento contábil contra a conta do banco.");

                    // Stored entries are read again just before writing. If some now exist, the
                    // transaction completes without writing or cancelling anything.
                    List<RetornoCobrancaLancamento> lancamentosGravados = _todosOsRetornoCobrancaLancamento.ObterPor(retornoCobranca.Codigo);
                    // Writing the entries, adding the return total and cancelling vendor slips
                    // happen as one unit. Any failure rolls back and rethrows to the outer catch.
                    using (IControleDeTransacao controleDeTransacao = _controleDeTransacao.Crie())
                    {
                        try
                        {
                            if (!lancamentosGravados.Any())
                            {
                                PrepararEGravarLancamentosContabeis(empresaLocal, retornoCobranca, contratoBancario, ObterObservacaoParaDiario(retornoCobranca),
                                            lista_CreditarValoresDaContaReceber,
                                            listaLiquidacoesDasDuplicatas,
                                            listaLiquidacoesDasDuplicatasDescontadas,
                                            lista_DebitosTarifaBancaria,
                                            listaLiquidacoesDasDuplicatasDescontar,
                                            lancamentosVendorConf,
                                            lancamentosVendorCanc);

                                // Runs after the line groups have been written, inside the same
                                // transaction.
                                AdicionarTotalDoRetornoComoLancamentoContabilSeNecessario(empresaLocal, retornoCobranca, contratoBancario);

                                // Cancels slips only after the entries are written, so a rollback
                                // also undoes the cancellations.
                                CancelarBoletosConfirmacoesVendor(boletos, contratoBancario, ocoorenciasParaLancamentoContabil, retornoCobranca);
                            }

                            controleDeTransacao.Complete();
                        }
                        catch (Exception)
                        {
                            controleDeTransacao.RollBack();
                            throw;
                        }
                    }
                    barraDeProgresso?.Invoke(countAtual, ocoorenciasParaLancamentoContabil.Count, "Finalizando transações.");

                }
                catch (Exception e)
                {
                    // As a service, the error is logged and counted and the method returns 1.
                    // Otherwise the count is still raised, but the exception is rethrown and the
                    // count is never returned.
                    if (ChamadoPeloServico)
                        LogDeErroServico?.Invoke("Erro: " + e.Message, e);
                    ocorrenciasComErro++;
                    if (!ChamadoPeloServico)
                        throw;
                }
            }

            return ocorrenciasComErro;
        }

        /// <summary>
        /// Only vendor layouts cancel slips. A slip is cancelled when its occurrence came back
        /// cancelled while the slip is already marked confirmed.
        /// </summary>
        private void CancelarBoletosConfirmacoesVendor(List<BoletoDeCobranca> boletos, ContratoBancario contrato, List<RetornoCobrancaOcorrencia> ocorrencias, RetornoCobranca retornoCobranca)
        {
            // Uses the general vendor check, not the narrower one used for ehBancoBb, so more
            // contracts may cancel slips than skip settlement.
            if (!_servicoDeContratoBancario.EhLayoutVendor(contrato.BancoNumero, contrato.LayoutDeRemessa))
                return;

            // Collects the slip codes from cancelled occurrences. Duplicate codes do no harm
            // because they are only used for membership tests.
            var codigosBoletosCancelados = ocorrencias.Where(ocorrencia => ocorrencia.StatusEnum == StatusDeBoletoEnum.Cancelado)
                                                      .Select(ocorrencia => ocorrencia.BoletoId)
                                                      .ToList();

            // Only slips in the loaded list whose current status is Confirmado are cancelled.
            // Other statuses are left alone.
            var boletosCancelados = boletos.Where(boleto => boleto.StatusEnum == StatusDeBoletoEnum.Confirmado &&
                                                            codigosBoletosCancelados.Contains(boleto.Codigo)).ToList();

            // Runs even when the list is empty. The return code is put in the cancellation note.
            _servicoDeBoletoDeCobranca.CancelarTitulos(boletosCancelados, $"Cancelamento via retorno bancário {retornoCobranca.Codigo}");
        }

        /// <summary>
        /// Builds the vendor confirmation lines from occurrences with confirmed status. Non-vendor
        /// layouts, or no confirmations, give an empty list rather than null, so callers can merge
        /// it without checks.
        /// </summary>
        private List<LancamentoContabilLinha> ObterLcmVendorConfirmacao(ContratoBancario contrato, List<RetornoCobrancaOcorrencia> ocorrencias, EmpresaLocal empresaLocal, List<DocumentoDoSap> documentosDoSap, List<BoletoDeCobranca> boletos)
        {
            if (!_servicoDeContratoBancario.EhLayoutVendor(contrato.BancoNumero, contrato.LayoutDeRemessa))
                return new List<LancamentoContabilLinha>();

            // Occurrences are filtered here by Confirmado status alone. The caller's list already
            // holds only identified, processed occurrences.
            List<RetornoCobrancaOcorrencia> confirmacoesSucesso = ocorrencias.Where(ocorrencia => ocorrencia.StatusEnum == StatusDeBoletoEnum.Confirmado)
                                                                             .ToList();

            if (!confirmacoesSucesso.Any())
                return new List<LancamentoContabilLinha>();

            // Lines are built first, and then the project and date are filled in on the same list
            // before it is returned.
            List<LancamentoContabilLinha> lcmVendorConfirmacao = ObterLinhasLcmVendorConfirmacao(contrato, confirmacoesSucesso, boletos);
            PreencherProjetoEDataLcmVendor(confirmacoesSucesso, empresaLocal, documentosDoSap, boletos, contrato, lcmVendorConfirmacao);
            return lcmVendorConfirmacao;
        }
    }
}
