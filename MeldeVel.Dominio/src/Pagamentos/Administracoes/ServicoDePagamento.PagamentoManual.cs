/*
 * Settles a manual payment batch by turning its installments into SAP payable or receivable
 * documents and including them one settlement at a time. BaixarPorPagamentoManual copies company
 * currency data onto the batch, validates it, and stamps the chosen rate on the affected
 * installments. It then builds the settlements, either grouped by partner or one per installment,
 * and checks every posting date against the accounting period before including anything. A
 * settlement whose installments net below zero becomes a receivable; any other becomes a payable
 * carrying a cheque, cash or transfer payment means. The public Ptax helpers fill the same company
 * data and can suggest a settlement currency and rate before the batch is submitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Returns only the installments whose settlement failed to be included, so an empty list
        /// means every settlement went through. Validation, period and document-building errors are
        /// not caught here and abort the whole batch before any inclusion.
        /// </summary>
        public List<Parcela> BaixarPorPagamentoManual(PagamentoManual pagamentoManual)
        {
            pagamentoManual.EhGeracaoDeCheques = false;
            // Must run before validation and before any currency comparison, because
            // ObterMoedaDoDocumento and the rate helpers read MoedaCorrente from the batch rather
            // than from the company details.
            PreencherDadosDaEmpresaNoPagamentoManual(pagamentoManual);
            // FluentValidation's ValidateAndThrow raises a ValidationException on the first
            // failing rule set, so nothing below runs for an invalid batch.
            _validatorPagamentoManual.ValidateAndThrow(pagamentoManual);

            // Runs before the settlements are built so the documents and their totals are derived
            // from installments that already carry the batch Ptax.
            AplicarPtaxNasParcelas(pagamentoManual);

            var baixasDePagementoManual = ObterBaixasAPartirDePagamentoManual(pagamentoManual);
            // All posting dates are checked together before the loop, so a closed period stops the
            // batch before any document is included.
            _servicoDeAutorizacaoDePeriodoContabil.ValidarLancamentoNasDatas(baixasDePagementoManual.Select(baixa => baixa.DataDeLancamento));

            var parcelasComErro = new List<Parcela>();
            // Each settlement is included independently: a failure is recorded and the loop
            // continues with the next one, so earlier inclusions are not undone.
            foreach (var baixa in baixasDePagementoManual)
            {
                try
                {
                    IncluirBaixaDoPagamentoManual(baixa);
                }
                catch (Exception e)
                {
                    // The exception message is written to every installment of the failed
                    // settlement, because grouped settlements share one document and fail as a
                    // unit.
                    baixa.Parcelas.ForEach(p => p.Observacao = e.Message);
                    parcelasComErro.AddRange(baixa.Parcelas);
                }
            }

            return parcelasComErro;
        }

        public void PreencherDadosDaEmpresaNoPagamentoManual(PagamentoManual pagamentoManual)
        {
            pagamentoManual.MoedaCorrente = _detalheDaEmpresa.MoedaCorrente;
            pagamentoManual.CasasDecimaisDeValores = _detalheDaEmpresa.CasasDecimaisDeValores;
        }
        
        /// <summary>
        /// Leaves MoedaDaBaixa and Ptax untouched when no installment is in a foreign currency;
        /// otherwise takes the first currency offered by ObterMoedasDaBaixa, which must not be
        /// empty or First throws.
        /// </summary>
        public void PreencherMoedaEPtaxSugeridasNoPagamentoManual(PagamentoManual pagamentoManual)
        {
            PreencherDadosDaEmpresaNoPagamentoManual(pagamentoManual);
            if (!pagamentoManual.PossuiParcelaEmMoedaEstrangeira)
                return;
            
            pagamentoManual.MoedaDaBaixa = pagamentoManual.ObterMoedasDaBaixa().First();
            pagamentoManual.Ptax = ObterPtaxSugerida(pagamentoManual);
        }
        
        /// <summary>
        /// Resolves a rate in three steps: 1 for the company currency, then the first
        /// exchange-table entry for the payment date with its time dropped, then the rate of the
        /// first installment in that currency. Example: no table entry for USD, and the first USD
        /// installment has TaxaMoedaCorrente 0 and TaxaMoeda 5.2, gives 5.2.
        /// </summary>
        public decimal ObterPtaxSugerida(PagamentoManual pagamentoManual)
        {
            PreencherDadosDaEmpresaNoPagamentoManual(pagamentoManual);
            var moedaDaPtax = pagamentoManual.ObterMoedaDaPtaxSugerida();
            if (pagamentoManual.EhMoedaCorrente(moedaDaPtax)) return 1;

            var taxaDeCambio = _todasAsTaxaDeCambio.ObterPorMoedaEData(moedaDaPtax, pagamentoManual.DataPagamento.Date).FirstOrDefault();
            // A table entry with a zero or negative rate is treated as missing and falls through
            // to the installment rate.
            return taxaDeCambio is {Taxa: > 0} ? taxaDeCambio.Taxa : ObterTaxaDaPrimeiraParcelaDaMoeda(pagamentoManual, moedaDaPtax);
        }

        private decimal ObterTaxaDaPrimeiraParcelaDaMoeda(PagamentoManual pagamentoManual, string moeda)
        {
            // Prefers the installment's current-currency rate when positive, otherwise its own
            // TaxaMoeda; with no installment in that currency the rate defaults to 1.
            var parcela = pagamentoManual.Parcelas.FirstOrDefault(c => c.Moeda == moeda);
            if (parcela is null)
                return 1;
            return parcela.TaxaMoedaCorrente > 0 ? parcela.TaxaMoedaCorrente : parcela.TaxaMoeda;
        }

        /// <summary>
        /// Only installments settled in their own currency receive the batch Ptax and have their
        /// foreign total reset to the amount being paid; the others keep their stored rates.
        /// </summary>
        private void AplicarPtaxNasParcelas(PagamentoManual pagamentoManual)
            => pagamentoManual.Parcelas.Where(pagamentoManual.EhBaixaNaMoedaDaParcela).ToList()
                .ForEach(c =>
                {
                    c.TaxaMoedaCorrente = pagamentoManual.Ptax;
                    c.TotalMoedaEstrangeira = c.TotalDoPagamentoMe;
                });

        private void IncluirBaixaDoPagamentoManual(BaixaDoPagamentoManual baixa)
        {
            if (baixa.EhRecebimento)
            {
                _todosOsContasAReceberDoSap.Incluir(baixa.ContaReceber);
                return;
            }

            _todosOsContaPagarDoSap.Incluir(baixa.ContaPagar);
        }
        
        private List<BaixaDoPagamentoManual> ObterBaixasAPartirDePagamentoManual(PagamentoManual pagamentoManual)
        {
            return pagamentoManual.AgruparPorFilialEParceirodeNegocio
                ? ObterBaixasAgrupadas(pagamentoManual)
                : ObterBaixasSemAgrupador(pagamentoManual);
        }
        
        private List<BaixaDoPagamentoManual> ObterBaixasAgrupadas(PagamentoManual pagamentoManual)
        {
            var baixas = new List<BaixaDoPagamentoManual>();

            // Currency and project are part of the key, so one supplier and branch with
            // installments in two currencies or projects yields two separate settlements.
            var gruposParcelas = pagamentoManual.Parcelas.GroupBy(x =>
                new
                {
                    x.CodigoFornecedor,
                    x.CodigoDaFilial,
                    x.Moeda,
                    x.Projeto,
                });

            foreach (var grupoDeParcelas in gruposParcelas)
            {
                var parcelas = grupoDeParcelas.ToList();
                var parcelaParceiro = parcelas.FirstOrDefault();
                // Uses the batch date when set; otherwise the latest payment date within the
                // group, falling back to the current time only when the group yields no
                // installment.
                var dataDePagamento = pagamentoManual.DataPagamento == DateTime.MinValue
                    ? parcelas.OrderByDescending(x => x.DataPagamento).FirstOrDefault()?.DataPagamento ?? DateTime.Now
                    : pagamentoManual.DataPagamento;
                var parceiro = _todosOsParceiros.ObterPor(parcelaParceiro?.CodigoFornecedor);
                var historico = ObterHistoricoAgrupado(parcelas, parcelaParceiro);
                var observacaoDiario = ObterObservacaoDiario(parcelaParceiro, historico);
                baixas.Add(ObterBaixaDoPagamentoManual(pagamentoManual,
                    parcelas,
                    dataDePagamento,
                    parceiro,
                    observacaoDiario));
            }

            return baixas;
        }

        /// <summary>
        /// The sign of the net total picks the document kind. Example: installments of 100 and -150
        /// net to -50 and become a receivable; a net of exactly 0 still becomes a payable.
        /// </summary>
        private BaixaDoPagamentoManual ObterBaixaDoPagamentoManual(PagamentoManual pagamentoManual,
            List<Parcela> parcelas,
            DateTime dataDePagamento,
            Parceiro parceiro,
            string historico) =>
            ObterSaldoLiquidoDaBaixa(parcelas) < 0
                ? ObterBaixaDeRecebimento(pagamentoManual, parcelas, dataDePagamento, parceiro, historico)
                : ObterBaixaDePagamento(pagamentoManual, parcelas, dataDePagamento, parceiro, historico);

        private decimal ObterSaldoLiquidoDaBaixa(List<Parcela> parcelas)
            => parcelas.Sum(c => c.TotalDoPagamento);


        /// <summary>
        /// The payment means is filled last because it copies Moeda and TaxaMoeda from the header
        /// built first and sums the same installments the lines were built from.
        /// </summary>
        private BaixaDoPagamentoManual ObterBaixaDePagamento(PagamentoManual pagamentoManual,
            List<Parcela> parcelas,
            DateTime dataDePagamento,
            Parceiro parceiro,
            string historico)
        {
            var sboContaAPagar = ObterSboContaAPagar(parcelas, dataDePagamento, parceiro, historico, pagamentoManual);

            parcelas.ForEach(parcela => PreencherLinhasContasAPagar(pagamentoManual, sboContaAPagar, parcela));

            PreencherMeioDePagamento(sboContaAPagar, pagamentoManual, parcelas);

            return new BaixaDoPagamentoManual {Parcelas = parcelas, ContaPagar = sboContaAPagar};
        }
        
        /// <summary>
        /// Receivables get their notes per installment but no payment means; cheque, cash and
        /// transfer data apply only to payables.
        /// </summary>
        private BaixaDoPagamentoManual ObterBaixaDeRecebimento(PagamentoManual pagamentoManual,
            List<Parcela> parcelas,
            DateTime dataDePagamento,
            Parceiro parceiro,
            string historico)
        {
            var sboContaAReceber = ObterSboContaAReceber(parcelas, dataDePagamento, parceiro, historico, pagamentoManual);

            parcelas.ForEach(parcela => PreencherNotasContasAReceber(sboContaAReceber, parcela));

            return new BaixaDoPagamentoManual {Parcelas = parcelas, ContaReceber = sboContaAReceber};
        }

        private string ObterHistoricoAgrupado(List<Parcela> parcelas, Parcela parcelaParceiro)
        {
            // The default text names the supplier once and lists each installment's reference,
            // e.g. "Ref. F001 doc. NF 123, Doc 45"; when suggestion is on and the template is
            // non-blank, the template is used verbatim.
            return (!_parametrosPagamento.SugerirHistoricoBaixaManual ||
                string.IsNullOrEmpty(_parametrosPagamento.TemplateBaixaManualObservacaoDiario?.Trim()))
                ? $"Ref. {parcelaParceiro.CodigoFornecedor} doc. {string.Join(", ", parcelas.Select(ObterHistoricoContaAPagar))}"
                : _parametrosPagamento.TemplateBaixaManualObservacaoDiario;
        }

        private List<BaixaDoPagamentoManual> ObterBaixasSemAgrupador(PagamentoManual pagamentoManual)
        {
            var baixas = new List<BaixaDoPagamentoManual>();

            foreach (var parcela in pagamentoManual.Parcelas)
            {
                // Unlike the grouped path, a missing batch date falls back to each installment's
                // due date, not to its payment date.
                var dataDePagamento = pagamentoManual.DataPagamento != DateTime.MinValue
                    ? pagamentoManual.DataPagamento
                    : parcela.DataVencimento;
                var codigoFornecedor = parcela.CodigoFornecedor;
                var parceiro = _todosOsParceiros.ObterPor(codigoFornecedor);

                // Same rule as the grouped history, but per installment and ending with the
                // supplier name instead of its code.
                var historico = !_parametrosPagamento.SugerirHistoricoBaixaManual ||
                                string.IsNullOrEmpty(_parametrosPagamento.TemplateBaixaManualObservacaoDiario?.Trim())
                    ? $"Ref. {ObterHistoricoContaAPagar(parcela)} - {parcela.NomeFornecedor}"
                    : _parametrosPagamento.TemplateBaixaManualObservacaoDiario;

                var observacaoDiario = ObterObservacaoDiario(parcela, historico);

                baixas.Add(ObterBaixaDoPagamentoManual(pagamentoManual,
                    new List<Parcela> {parcela},
                    dataDePagamento,
                    parceiro,
                    observacaoDiario));
            }

            return baixas;
        }

        private string ObterHistoricoContaAPagar(Parcela parcela)
        {
            // Only these three document types produce a reference; any other yields an empty
            // string, leaving the history as "Ref.  - " followed by the name.
            switch (parcela.TipoDeDocumento)
            {
                case TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento:
                case TiposDeDocumentosDaParcelaEnum.AdiantamentoDeFornecedor:
                    return $"Doc {parcela.NumeroInterno}";
                case TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada:
                    return $"NF {parcela.NumeroNota}";
                default:
                    return string.Empty;
            }
        }

        private ContaPagar ObterSboContaAPagar(List<Parcela> parcelas,
            DateTime dataDePagamento,
            Parceiro parceiro,
            string historico,
            PagamentoManual pagamentoManual)
        {
            var parcelaParceiro = parcelas.FirstOrDefault();
            // The licence check runs per settlement while building documents, outside the
            // inclusion loop, so a failure here aborts the whole batch.
            var lstEmpresa = ObterEmpresasParaValidarLicenca(parcelas);
            _validadorDeLicenca.VerificarLicenciamento(lstEmpresa);

            // The installment's form item wins when positive; otherwise the batch-level value is
            // used.
            var itemDeFormulario = (parcelaParceiro?.ItemDeFormulario > 0)
                ? parcelaParceiro.ItemDeFormulario
                : pagamentoManual.ItemDeFormulario;

            var contaPagar = new ContaPagar
            {
                TipoDeObjeto = ContaPagarTipoEnum.ContaPagarFornecedor,
                CodigoDoParceiro = parcelaParceiro?.CodigoFornecedor,
                NomeDoParceiro = parcelaParceiro?.NomeFornecedor,
                CodigoDaFilial = parcelaParceiro?.CodigoDaFilial ?? 0,
                DataDeVencimento = dataDePagamento,
                DataDeLancamento = dataDePagamento,
                DataDoDocumento = dataDePagamento,
                ObervacoesDoDiario = historico,
                ItemDeFormulario = itemDeFormulario,
                Projeto = parcelaParceiro.Projeto,
                Moeda = ObterMoedaDoDocumento(pagamentoManual, parcelaParceiro),
                TaxaMoeda = ObterTaxaDoDocumento(pagamentoManual, parcelaParceiro),
            };
            return contaPagar;
        }

        /// <summary>
        /// A foreign-currency settlement uses the first installment's currency, which grouping
        /// makes uniform within each group; otherwise the company currency.
        /// </summary>
        private string ObterMoedaDoDocumento(PagamentoManual pagamentoManual, Parcela parcelaParceiro)
            => pagamentoManual.EhBaixaEmMoedaEstrangeira
                ? parcelaParceiro.Moeda
                : pagamentoManual.MoedaCorrente;

        private decimal ObterTaxaDoDocumento(PagamentoManual pagamentoManual, Parcela parcelaParceiro)
        {
            // A document in the company currency carries a rate of 0 rather than 1.
            if (pagamentoManual.EhMoedaCorrente(ObterMoedaDoDocumento(pagamentoManual, parcelaParceiro)))
                return 0;

            return pagamentoManual.ObterTaxaAplicavelPara(parcelaParceiro);
        }

        private void PreencherMeioDePagamento(ContaPagar contaPagar,
            PagamentoManual pagamentoManual,
            List<Parcela> parcelasFornecedor)
        {
            // This runs while settlements are being built, before the per-settlement try, so an
            // unknown type aborts the batch instead of marking installments.
            switch (pagamentoManual.TipoDePagamentoManualEnum)
            {
                case TipoDePagamentoManualEnum.Cheque:
                    PreencherMeioPagamentoCheque(contaPagar, pagamentoManual, parcelasFornecedor);

                    break;
                case TipoDePagamentoManualEnum.Dinheiro:
                    PreencherMeioPagamentoDinheiro(contaPagar, pagamentoManual, parcelasFornecedor);

                    break;
                case TipoDePagamentoManualEnum.Transferencia:
                    PreencherMeioPagamentoTransferencia(contaPagar, pagamentoManual, parcelasFornecedor);

                    break;
                default:
                    throw new Exception("Tipo de Pagamento não implementado");
            }
        }

        private void PreencherMeioPagamentoTransferencia(ContaPagar contaPagar,
            PagamentoManual pagamentoManual,
            List<Parcela> parcelasFornecedor)
        {
            // The transfer mirrors the document's currency and rate, sums the installments in the
            // settlement currency, and falls back to today's date when the batch has none.
            contaPagar.Transferencia = new ContaPagarTransferencia
            {
                ContaContabil = pagamentoManual.ContaContabilTransf,
                DataTransferencia = pagamentoManual.DataPagamento == DateTime.MinValue
                    ? DateTime.Today
                    : pagamentoManual.DataPagamento,
                Referencia = pagamentoManual.ReferenciaTransf,
                ValorTotal = parcelasFornecedor.Sum(pagamentoManual.ObterTotalDaParcelaNaMoedaDaBaixa),
                Moeda = contaPagar.Moeda,
                TaxaMoeda = contaPagar.TaxaMoeda
            };
        }

        private void PreencherMeioPagamentoDinheiro(ContaPagar contaPagar,
            PagamentoManual pagamentoManual,
            List<Parcela> parcelasFornecedor)
        {
            // Cash stores a single account and the group total in the settlement currency; no
            // cheque or transfer data is set.
            contaPagar.ContaContabilDinheiro = pagamentoManual.ContaContabilDinheiro;
            contaPagar.ValorPagamentoDinheiro = parcelasFornecedor.Sum(pagamentoManual.ObterTotalDaParcelaNaMoedaDaBaixa);
        }

        private void PreencherMeioPagamentoCheque(ContaPagar contaPagar,
            PagamentoManual pagamentoManual,
            List<Parcela> parcelasFornecedor)
        {
            // With a single payment per bank, every batch cheque is copied and each carries the
            // full group total. Otherwise only cheques matching an installment by document number,
            // document type and installment number are kept, each valued at its matched
            // installments; e.g. two matched installments of 40 and 60 give a cheque of 100.
            contaPagar.Cheques = pagamentoManual.PagamentoUnicoParaBanco
                ? pagamentoManual.Cheques.Select(c => new ContaPagarCheque
                {
                    CodigoDoBanco = c.Banco,
                    ContaCorrente = c.ContaCorrente,
                    Agencia = c.Agencia,
                    ChequeManual = c.ChequeManual,
                    ContaContabil = c.ContaContabil,
                    DataVencimento = c.DataVencimento,
                    NumeroCheque = c.NumeroDoCheque,
                    PaisDoBanco = c.Pais,
                    Valor = parcelasFornecedor.Sum(pagamentoManual.ObterTotalDaParcelaNaMoedaDaBaixa)
                }).ToList()
                : pagamentoManual.Cheques
                    .Where(p => parcelasFornecedor.Exists(c =>
                        c.NumeroInterno == p.DocumentoId && c.CodigoDoTipoDeDocumento ==
                        p.TipoDocumentoId &&
                        c.NumeroDaParcela == p.ParcelaId))
                    .Select(c => new ContaPagarCheque
                    {
                        CodigoDoBanco = c.Banco,
                        ContaCorrente = c.ContaCorrente,
                        Agencia = c.Agencia,
                        ChequeManual = c.ChequeManual,
                        ContaContabil = c.ContaContabil,
                        DataVencimento = c.DataVencimento,
                        NumeroCheque = c.NumeroDoCheque,
                        PaisDoBanco = c.Pais,
                        Valor = parcelasFornecedor
                            .Where(p => p.NumeroInterno == c.DocumentoId &&
                                        p.CodigoDoTipoDeDocumento == c.TipoDocumentoId &&
                                        p.NumeroDaParcela == c.ParcelaId)
                            .Sum(pagamentoManual.ObterTotalDaParcelaNaMoedaDaBaixa)
                    }).ToList();
        }
    }
}
