/*
 * Builds and posts one receivable per branch for a bank return occurrence that settles a
 * collection slip, and returns the number of the last one created. Each parcel first gets its
 * branch from the matching document or journal line. Discount and rebate are then split across
 * parcels, and the paid amount and bank fee are split across branches by each branch's share of
 * the slip total. Foreign-currency amounts are converted, and any rounding difference is pushed
 * onto the largest receivable before posting. After each posting the occurrence and slip are
 * updated, and cost centers may be written onto the generated journal entry.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        private int PrepararEGravarContasAReceber(EmpresaLocal empresaLocalDoBoleto, string contaContabilDeBaixa, RetornoCobranca retornoCobranca, RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boletoDeCobranca, string historicoParaLancamento, string codigoDoProjeto, decimal valorPago, List<BoletoDeCobrancaParcela> parcelasDoBoleto, ContratoBancario contratoBancario, int filialId, List<DocumentoDoSap> documentosDoSap, List<LancamentoContabilLinha> documentosLcmLinha)
        {
            // Exchange rates are read for the credit date; when the occurrence carries no credit
            // date (DateTime.MinValue) the current date and time are used instead.
            var taxasCambios = _todasAsTaxaDeCambio.ObterPor((ocorrencia.DataCredito == DateTime.MinValue ? DateTime.Now : ocorrencia.DataCredito.Date));
            var parceiroSbo = _todosOsParceiros.ObterPor(boletoDeCobranca.ParceiroCodigo);
            var taxaMoeda = boletoDeCobranca.TaxaMoeda;
            var numeroDoDocumentoGerado = 0;
            var configuracoesFinanceiras = _servicoDeConfiguracoesGerais.Obter();
            var descontoTotal = ocorrencia.Desconto + boletoDeCobranca.DescontoFinanceiro;
            // Equal rebates are counted once, otherwise both are added: 5 and 5 gives 5, while 3
            // and 5 gives 8.
            var abatimentoTotal = ocorrencia.ValorAbatimento == boletoDeCobranca.ValorDeAbatimento ? boletoDeCobranca.ValorDeAbatimento : ocorrencia.ValorAbatimento + boletoDeCobranca.ValorDeAbatimento;

            // Whenever discount and rebate come out equal the rebate is dropped, so 10 and 10
            // yields a discount of 10 and a rebate of 0; two zeros also take this path.
            if (descontoTotal == abatimentoTotal)
                abatimentoTotal = 0;

            // Parcels are grouped by document id and object type so each group resolves its branch
            // from a single lookup.
            var parcelasAgrupadasPorDocumento = parcelasDoBoleto.GroupBy(x => new { x.DocumentoId, x.TipoDoObjetoDoSap }).ToList();
            var tipoDeObjetoParaSetarFilialDoDocumento = new List<int>() { 203, 13 };
            Parceiro parceiroDoBoleto = null;

            var tiposDeDocumentoDoSap = new List<int> { 10000, 30 };

            if (tiposDeDocumentoDoSap.Contains(boletoDeCobranca.TipoDeDocumento))
            {
                // Only for the listed slip document types is the partner looked up as a supplier;
                // it later decides whether the receivable is typed as a supplier.
                parceiroDoBoleto = _todosOsParceiros.ObterPor(boletoDeCobranca.ParceiroCodigo, TipoDeParceiro.Fornecedor);
            }

            foreach (var grupoDeNota in parcelasAgrupadasPorDocumento)
            {
                var documentoParaFilial = grupoDeNota.ToList();

                // For the listed object types the branch comes from the matching document header.
                // For every other type it comes from the journal line whose line id equals the
                // parcel number. The filialId argument is the fallback when nothing matches.
                if (tipoDeObjetoParaSetarFilialDoDocumento.Contains(grupoDeNota.Key.TipoDoObjetoDoSap))
                {
                    var documentoEncontrado = documentosDoSap.FirstOrDefault(x => x.DocumentoId == grupoDeNota.Key.DocumentoId && x.DocumentoTipo == grupoDeNota.Key.TipoDoObjetoDoSap);

                    foreach (var item in documentoParaFilial)
                    {
                        item.FilialId = documentoEncontrado?.FilialId ?? filialId;
                    }
                }
                else
                {
                    foreach (var item in documentoParaFilial)
                    {
                        item.FilialId = documentosLcmLinha.FirstOrDefault(l => l.DocumentoId == item.DocumentoId && l.TipoDocumento == item.TipoDoObjetoDoSap && l.LinhaId == item.Parcela)?.FilialId ?? filialId;
                    }
                }
            }

            // Distinct branch ids in order of first appearance; each one becomes one receivable
            // below.
            var agrupamentoFilial = parcelasDoBoleto.GroupBy(g => g.FilialId).Select(x => x.Key).ToList();
            // A parcel with a zero parcel value counts with its document value. Because the
            // divisions below use this total, a zero total makes them throw DivideByZeroException.
            var totalGeral = parcelasDoBoleto.Sum(x => x.ValorDaParcela == decimal.Zero ? x.ValorDoDocumento : x.ValorDaParcela);
            var percentualPorFilialDesconto = new Dictionary<int, decimal>();

            // Splits the discount across parcels in proportion to ValorDaParcela, keyed by parcel
            // Id. Shares are rounded to six places and shares below 0.01 become zero. With one
            // parcel the map stays empty and the whole discount is used per note later on.
            if (descontoTotal > decimal.Zero)
            {
                var percentualGeralDesconto = descontoTotal / totalGeral;
                var parcelas = parcelasDoBoleto.ToArray();

                if (parcelas.ToList().Count > 1 && descontoTotal > decimal.Zero)
                {
                    foreach (var parcela in parcelas.OrderByDescending(x => x.ValorDaParcela))
                    {
                        var percentual = Math.Round(parcela.ValorDaParcela * percentualGeralDesconto, 6);

                        if (percentual < 0.01M)
                            percentual = 0.00M;

                        percentualPorFilialDesconto.Add(parcela.Id, percentual);
                    }

                    // The rounding residue is taken off the first map entry, which is the first
                    // parcel added in descending value order. Example: discount 1 over three
                    // parcels of 1 gives 0.333333 each; the sum is 0.999999, so the residue is
                    // -0.000001 and that entry becomes 0.333334.
                    var soma = percentualPorFilialDesconto.Sum(x => x.Value) - Math.Round(descontoTotal, 6);
                    var last = percentualPorFilialDesconto.FirstOrDefault();
                    percentualPorFilialDesconto[last.Key] = last.Value - soma;
                }
            }

            // Same proportional split and residue correction as the discount, applied to the
            // rebate.
            var percentualPorFilialAbatimento = new Dictionary<int, decimal>();

            if (abatimentoTotal > decimal.Zero)
            {
                var percentualGeralAbatimento = abatimentoTotal / totalGeral;
                var parcelas = parcelasDoBoleto.ToArray();

                if (parcelas.ToList().Count > 1 && abatimentoTotal > decimal.Zero)
                {
                    foreach (var parcela in parcelas.OrderByDescending(x => x.ValorDaParcela))
                    {
                        var percentual = Math.Round(parcela.ValorDaParcela * percentualGeralAbatimento, 6);

                        if (percentual < 0.01M)
                            percentual = 0.00M;

                        percentualPorFilialAbatimento.Add(parcela.Id, percentual);
                    }

                    var soma = percentualPorFilialAbatimento.Sum(x => x.Value) - Math.Round(abatimentoTotal, 6);
                    var last = percentualPorFilialAbatimento.FirstOrDefault();
                    percentualPorFilialAbatimento[last.Key] = last.Value - soma;
                }
            }

            var empresaEstrageira = _detalhesDaEmpresa.Obter(empresaLocalDoBoleto.BancoDeDados).MoedaCorrente;

            // The slip counts as foreign when its currency differs from the company's current
            // currency; the helper inside the loop may change this flag.
            var encontrouMoedaEstrageira = boletoDeCobranca.MoedaDoBoleto != empresaEstrageira;

            var contasAReceberMoedaLocalPorFilial = new Dictionary<int, ContaReceber>();

            decimal taxaBancaria;

            foreach (int codigoDaFilial in agrupamentoFilial)
            {
                var parcelasDaFilial = parcelasDoBoleto.Where(p => p.FilialId == codigoDaFilial).ToList();
                var totalPorFilialDesconto = parcelasDaFilial.Sum(x => x.ValorDaParcela == decimal.Zero ? x.ValorDoDocumento : x.ValorDaParcela);
                // Branch share of the slip total. Example: branch parcels of 400 against a total
                // of 1000 give 0.4, and with a bank fee of 5 the branch fee becomes 2.000000.
                var percentualGeralFilial = totalPorFilialDesconto / totalGeral;
                taxaBancaria = ObterTaxaBancariaParaContasAReceber(ocorrencia, contratoBancario);
                var taxaBancariaPorFilial = decimal.Zero;

                if (taxaBancaria > decimal.Zero)
                {
                    taxaBancariaPorFilial = Math.Round(percentualGeralFilial * taxaBancaria, 6);
                }

                var contaReceberAsSerCriada = new ContaReceber
                {
                    ParceiroCodigo = ocorrencia.ParceiroCodigo,
                    ParceiroNome = ocorrencia.ParceiroNome ?? string.Empty,
                    TipoObjeto = ContaReceberTipoEnum.Cliente,
                };

                // Becomes a supplier receivable only when the slip type is in the list and the
                // supplier lookup above found a partner of that type.
                if (tiposDeDocumentoDoSap.Contains(boletoDeCobranca.TipoDeDocumento) && parceiroDoBoleto != null && parceiroDoBoleto.TipoDeParceiro == TipoDeParceiro.Fornecedor)
                {
                    contaReceberAsSerCriada.TipoObjeto = ContaReceberTipoEnum.Fornecedor;
                }

                // Without a partner name on the occurrence, both code and name are taken from the
                // partner record looked up by the occurrence's partner code.
                if (string.IsNullOrEmpty(ocorrencia.ParceiroNome))
                {
                    var cliente = _todosOsParceiros.ObterPor(ocorrencia.ParceiroCodigo);

                    contaReceberAsSerCriada.ParceiroCodigo = cliente.Codigo;
                    contaReceberAsSerCriada.ParceiroNome = cliente.RazaoSocial;
                }

                // With credit split between branches, the posting account comes from the
                // contract's company entry matching the first parcel's company. It falls back to
                // the contract's default account, and it overwrites the argument for this and
                // later branches.
                if (contratoBancario.UtilizarRateioCreditoEntreFilial && !contratoBancario.BaixarCrNaContaDoRetorno && !contratoBancario.ContabilizarPelaContaBancariaDoRetorno)
                {
                    var primeiraParcelaDaFilial = parcelasDaFilial.FirstOrDefault();

                    contaContabilDeBaixa = primeiraParcelaDaFilial.EmpresaId != contratoBancario.EmpresaId
                        ? contratoBancario.Empresas?.FirstOrDefault(e => e.EmpresaCodigo == primeiraParcelaDaFilial.EmpresaId)?.ContaContabilParaBaixa
                                                                                                                              ?? contratoBancario.ContaContabilBaixa
                        : contratoBancario.ContaContabilBaixa;
                }

                contaReceberAsSerCriada.ContaContabil = contaContabilDeBaixa;
                // Journal-entry slips use the slip's document value share, and other slips use the
                // paid value share, each plus the branch fee. Example: paid 1000, share 0.4, fee 2
                // gives 402.
                contaReceberAsSerCriada.ValorTotal = boletoDeCobranca.TipoDeDocumento == _tipoDeObjetoLcm
                    ? Math.Round(boletoDeCobranca.ValorDocumento * percentualGeralFilial, 2) + taxaBancariaPorFilial
                    : Math.Round(valorPago * percentualGeralFilial, 2) + taxaBancariaPorFilial;
                contaReceberAsSerCriada.ValorPago = Math.Round(valorPago * percentualGeralFilial, 2) + taxaBancariaPorFilial;
                contaReceberAsSerCriada.DataVencimento = ObterDataDeVencimentoContasReceber(ocorrencia, contratoBancario, boletoDeCobranca);
                contaReceberAsSerCriada.DataDocumento = ObterDataDoDocumentoContasReceber(ocorrencia, contratoBancario);
                contaReceberAsSerCriada.DataLancamento = ObterDataDeLancamentoContasReceber(ocorrencia, contratoBancario);

                // The journal remark is cut to the history length allowed by the detected platform
                // version.
                var tamanhoMaximoQueojetivotop10pode = _ehSap10OuSuperior ? TamanhoHistoricoSap10 : TamanhoHistoricoSap93;

                contaReceberAsSerCriada.ObservacaoDiario = historicoParaLancamento is null ? null : historicoParaLancamento.MaxLength(tamanhoMaximoQueojetivotop10pode);

                // Branch 0 means no branch, so the field is left unset.
                if (codigoDaFilial != 0)
                    contaReceberAsSerCriada.FilialCodigo = codigoDaFilial;

                if (!string.IsNullOrEmpty(codigoDoProjeto))
                {
                    contaReceberAsSerCriada.AtualizarProjetoLancamento = true;
                    contaReceberAsSerCriada.Projeto = codigoDoProjeto;
                }

                // Settled notes are attached only when the occurrence creates neither a customer
                // credit nor an advance; otherwise the receivable carries no notes.
                if (!ocorrencia.GeraCreditoParaCliente && !ocorrencia.GeraAdiantamentoParaCliente)
                {
                    PreecheerCentroDeCustoDaNota(contaReceberAsSerCriada, retornoCobranca);

                    foreach (var parcela in parcelasDaFilial)
                    {
                        if (parcela.TipoDocumento == 10000) //Documento Lcm é gerado junto em cada nota
                            continue;

                        var contaReceberNota = new ContaReceberNota { DocumentoId = parcela.DocumentoId, TipoDocumento = parcela.TipoDocumento };

                        // For parcels of types other than the journal-entry type, the note
                        // discount is the parcel's share from the map, or the whole rounded
                        // discount when there was a single parcel. The rebate share is added into
                        // the same discount field unless the contract disables it.
                        if (parcela.TipoDocumento != _tipoDeObjetoLcm)
                        {
                            contaReceberNota.ParcelaId = parcela.Parcela;

                            if (!contratoBancario.NaoContabilizarDescontoNoRetorno)
                                contaReceberNota.ValorDesconto = percentualPorFilialDesconto.Count > decimal.Zero ? percentualPorFilialDesconto[parcela.Id] : Math.Round(descontoTotal, 6);

                            if (!contratoBancario.NaoContabilizarAbatimentoNoRetorno)
                            {
                                var percentualAbatimento = percentualPorFilialAbatimento.Count > decimal.Zero ? percentualPorFilialAbatimento[parcela.Id] : Math.Round(abatimentoTotal, 6);

                                contaReceberNota.ValorDesconto += percentualAbatimento;
                            }
                        }
                        else
                        {
                            contaReceberNota.ParcelaId = parcela.Parcela;
                        }

                        // Grouped manual journal-entry slips settle each parcel at its full value,
                        // with no proportional split and no bank fee.
                        if (boletoDeCobranca.ParcelasAgrupadas && boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                        {
                            contaReceberNota.ValorPago = parcela.ValorDaParcela;
                            contaReceberNota.ValorTotal = parcela.ValorDaParcela;
                            contaReceberAsSerCriada.Notas.Add(contaReceberNota);
                        }
                        else
                        {
                            // Note total is the branch share of either the parcel value (manual
                            // journal entry) or paid value plus slip discount. Retained tax and
                            // the branch fee are then added.
                            contaReceberNota.ValorTotal = boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
                                ? Math.Round(parcela.ValorDaParcela * percentualGeralFilial, 2) + parcela.ValorImpostoRetidoPagamento + taxaBancariaPorFilial
                                : Math.Round((valorPago + boletoDeCobranca.DescontoFinanceiro) * percentualGeralFilial, 2) + parcela.ValorImpostoRetidoPagamento + taxaBancariaPorFilial;
                            contaReceberNota.ValorPago = Math.Round(valorPago * percentualGeralFilial, 2) + taxaBancariaPorFilial;

                            // Caps overpayment. Example: parcel 100, slip discount 0, fee 0, and a
                            // paid share of 120 makes the note pay 100.
                            if (contaReceberNota.ValorPago > parcela.ValorDaParcela + boletoDeCobranca.DescontoFinanceiro + taxaBancariaPorFilial)
                            {
                                contaReceberNota.ValorPago = parcela.ValorDaParcela + boletoDeCobranca.DescontoFinanceiro;
                            }

                            //Controle Interno de Renegociação orcamento
                            if (configuracoesFinanceiras.ProcessoAlternativoContabilizacaoRenegociacao && boletoDeCobranca.BoletoRenegociacaoAlternativa)
                            {
                                // In the alternative renegotiation process the discount is cleared
                                // when the paid value stays within parcel plus discount. Total and
                                // paid are then forced to parcel plus retained tax, and
                                // journal-entry parcels lose their parcel id.
                                if (contaReceberNota.ValorPago <= parcela.ValorDaParcela + boletoDeCobranca.DescontoFinanceiro && contaReceberNota.ValorDesconto > decimal.Zero)
                                {
                                    contaReceberNota.ValorDesconto = decimal.Zero;
                                }

                                contaReceberNota.ValorTotal = contaReceberNota.ValorPago = parcela.ValorDaParcela + parcela.ValorImpostoRetidoPagamento;

                                if (parcela.TipoDocumento == _tipoDeObjetoLcm)
                                    contaReceberNota.ParcelaId = 0;
                            }

                            contaReceberAsSerCriada.Notas.Add(contaReceberNota);
                        }
                    }
                }

                // The {0}:{1} placeholders are kept literal in the stored message; in the grouped
                // variant the doubled braces yield the same literal text.
                var notaErro = "Erro [{0}:{1}]\n" +
                               $"Processo: Liquidação de Parcela {boletoDeCobranca.ParcelaId} do documento {boletoDeCobranca.DocumentoId} , serial : {boletoDeCobranca.SerialDaNf} , boleto : {boletoDeCobranca.NossoNumero} ";

                if (boletoDeCobranca.ParcelasAgrupadas)
                {
                    notaErro = $"Erro [{{0}}:{{1}}]\n" +
                               $"Processo: Liquidação de Parcela de Boleto Agrupado: Nosso Número [{boletoDeCobranca.NossoNumero}]";
                }

                contaReceberAsSerCriada.MensagemExcessao = notaErro;

                contaReceberAsSerCriada.Moeda = boletoDeCobranca.MoedaDoBoleto;
                contaReceberAsSerCriada.TaxaMoeda = taxaMoeda;

                // May switch the currency and foreign flag of this receivable and returns the rate
                // through taxaMoeda. That rate overwrites the outer value on every branch, so the
                // conversion after the loop uses the last branch's rate.
                encontrouMoedaEstrageira = MudarMoedaEstrageiraSeNecessario(ocorrencia, boletoDeCobranca, contratoBancario, parceiroSbo, contaReceberAsSerCriada, taxasCambios, encontrouMoedaEstrageira, out taxaMoeda);

                // Foreign receivables carry the paid value converted by the rate: 500 at rate 5
                // becomes 100.00.
                if (encontrouMoedaEstrageira && contaReceberAsSerCriada.TaxaMoeda > 0)
                    contaReceberAsSerCriada.ValorPago = decimal.Round(contaReceberAsSerCriada.ValorPago / contaReceberAsSerCriada.TaxaMoeda, 2);

                // Branch ids are distinct, so each one adds exactly one entry.
                contasAReceberMoedaLocalPorFilial.Add(codigoDaFilial, contaReceberAsSerCriada);

            }
            //MOEDA ESTRAGEIRAS SAP [EM DÓLAR] -> SBO [EM REAL]

            var moedaEstrageiraParaMoedaLocal = encontrouMoedaEstrageira && taxaMoeda > 0;

            // The bank fee joins the credit only when the contract sums the fee and does not skip
            // accounting the return. It is converted by the same rate when the amounts are
            // foreign.
            taxaBancaria = contratoBancario.SomarTarifaBancariaValorDoCredito && !contratoBancario.NaoContabilizarRetorno ? moedaEstrageiraParaMoedaLocal ? decimal.Round(ocorrencia.TaxaBancaria / taxaMoeda, 2) : ocorrencia.TaxaBancaria : decimal.Zero;
            var somaValorPagoCorrigido = contasAReceberMoedaLocalPorFilial.Sum(x => x.Value.ValorPago);

            valorPago = moedaEstrageiraParaMoedaLocal ? decimal.Round(valorPago / taxaMoeda, 2) : valorPago;

            // Rounding gap between the paid value (plus fee) and the per-branch values. Example:
            // 1000 split as 333.33 and 666.66 leaves 0.01, which the loop adds to the 666.66
            // receivable.
            var diferenca = valorPago + taxaBancaria - somaValorPagoCorrigido;

            if (Math.Abs(diferenca) > decimal.Zero)
            {
                // The break makes only the receivable with the highest paid value absorb the whole
                // difference.
                foreach (var keyValue in contasAReceberMoedaLocalPorFilial.OrderByDescending(x => x.Value.ValorPago))
                {
                    keyValue.Value.ValorPago += diferenca;
                    break;
                }
            }

            foreach (var keyValue in contasAReceberMoedaLocalPorFilial)
            {
                var contaReceber = keyValue.Value;
                try
                {
                    // Receivables are posted one per branch in dictionary order; a failure is
                    // handled by the catch below for this branch only.
                    _todosOsContasAReceberDoSap.Incluir(contaReceber, empresaLocalDoBoleto);

                    // If the stored message is accepted as a budget message after posting, the
                    // occurrence is rejected with it on one line. The method then returns, so
                    // later branches are not posted and the number from an earlier branch, or 0,
                    // is returned.
                    if (!String.IsNullOrEmpty(contaReceber.MensagemExcessao) &&
                        _todosOsContasAReceberDoSap.ValidaMensagemOrcamento(contaReceber.MensagemExcessao))
                    {
                        ocorrencia.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                        ocorrencia.Divergencia = contaReceber.MensagemExcessao.Replace("\n", " ");
                        ocorrencia.LogDoProcessamento = contaReceber.MensagemExcessao.Replace("\n", " ");
                        return numeroDoDocumentoGerado;
                    }

                    // Each successful posting overwrites these fields, so with several branches
                    // the slip and occurrence keep the last receivable's number and posting date.
                    numeroDoDocumentoGerado = contaReceber.DocNumero;
                    boletoDeCobranca.CodigoDoContasReceber = numeroDoDocumentoGerado;
                    boletoDeCobranca.DataDoPagamento = contaReceber.DataLancamento;
                    ocorrencia.CodigoContaReceber = numeroDoDocumentoGerado;
                    ocorrencia.Processado = true;

                    var configurouContaDoLcm =
                        contratoBancario.AtualizaLancamentoContabilDoTipoDespesa ||
                        contratoBancario.AtualizaLancamentoContabilDoTipoReceira ||
                        contratoBancario.AtualizaLancamentoContabilDoTipoOutros;

                    // Cost centers are written to the generated journal entry only when the return
                    // and the contract both enable them and at least one account type is selected.
                    if (retornoCobranca.HabilitaCentroCusto && contratoBancario.HabilitaCentroDeCustoNoLocamentoContabil && configurouContaDoLcm)
                    {
                        var contaReceberGerada = _todosOsContasAReceberDoSap.ObterPor(numeroDoDocumentoGerado, empresaLocalDoBoleto);
                        var lancamentoContabil = _todosOsLancamentoContabilDoSap.ObterPor(contaReceberGerada.TransacaoId, true, empresaLocalDoBoleto);
                        var contasContabeisDoLcm = lancamentoContabil.Linhas.GroupBy(x => x.ContaContabil).Select(x => x.Key).ToList();

                        var contasContabeis = _todasAsContaContabilDoSap.ObterPor(contasContabeisDoLcm, empresaLocalDoBoleto.BancoDeDados);

                        // Changes go onto a copy so the update call receives both the edited entry
                        // and the entry as it was read.
                        LancamentoContabil lcmSapAtulizarCentroDeCusto = lancamentoContabil.Copy2();

                        var precisaAtualizar = 0;

                        lcmSapAtulizarCentroDeCusto.Linhas.ForEach(linha =>
                        {
                            var contaContabil = contasContabeis.FirstOrDefault(x => x.Codigo.Trim() == linha.ContaContabil.Trim());

                            if (contaContabil == null) return;

                            if ((contratoBancario.AtualizaLancamentoContabilDoTipoDespesa && contaContabil.Tipo == "E") ||
                                (contratoBancario.AtualizaLancamentoContabilDoTipoReceira && contaContabil.Tipo == "I") ||
                                (contratoBancario.AtualizaLancamentoContabilDoTipoOutros && (contaContabil.Tipo == "N")))
                            {
                                // precisaAtualizar is passed by reference so the helper can record
                                // that a line changed; the entry is written only when it ends
                                // above zero.
                                PreencherCentroDeCustoLancamentoLinha(retornoCobranca, linha, ref precisaAtualizar);
                            }
                        });

                        //O LCM que gera a CR é o mesmo que vai pagar o contas a pagar, por isso o controle para poder atualizar a transação.

                        try
                        {
                            if (precisaAtualizar > decimal.Zero)
                                _todosOsLancamentoContabilDoSap.Atualizar(lcmSapAtulizarCentroDeCusto, lancamentoContabil, empresaLocalDoBoleto);
                        }
                        catch (Exception ex)
                        {
                            // The update error is rethrown with the transaction id and slip
                            // number; the catch below then rethrows it, since CodigoDoErro is not
                            // -10 in that case.
                            throw new Exception($"Erro: [{ex.Message}] ao atualizar o Centro de Custos no LCM [{lancamentoContabil.TransacaoId}] para o Nosso Número [{boletoDeCobranca.NossoNumero}]");
                        }
                    }
                }
                catch
                {
                    // Errors are rethrown unless the receivable reports code -10 and the contract
                    // is set not to create customer credit. Only in that case is the occurrence
                    // rejected as settled or cancelled, and the loop then goes on to the next
                    // branch.
                    if (contaReceber.CodigoDoErro != -10) throw;
                    if (contaReceber.CodigoDoErro == -10 && contratoBancario.ComportamentoDaParcelaFechadaEnum != ComportamentoDaParcelaFechadaEnum.NaoGerarCreditoParaOCliente) throw;

                    ocorrencia.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                    ocorrencia.Divergencia = "Parcela baixada ou cancelada!";
                    ocorrencia.LogDoProcessamento = contaReceber.MensagemExcessao.Replace("\n", " ");
                }
            }

            // Number of the last receivable posted, or 0 when none was posted.
            return numeroDoDocumentoGerado;
        }
    }
}
