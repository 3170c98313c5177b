/*
 * Reads a card-payment reconciliation return file in JSON and turns its five record groups into
 * the TransacaoDeCartao list of the inherited ConciliacaoDeCartao result. Each entry point (file
 * path, stream, or raw content through the protected override) deserializes the text with Json.NET
 * into _arquivo and then calls ConvertaListaDeRegistrosEmTransacaoCartao. That method clears
 * earlier transactions, fills the header fields, and then walks credit, debit, installment credit,
 * between-account movements and scheduled adjustments, in that order. Summary groups contribute
 * only the receipts whose key and payment date match their enclosing summary. Every transaction
 * without a branch number falls back to the first acquirer contract. Because each read overwrites
 * _arquivo and _headerDoArquivo, calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
{
    /// <summary>
    /// JSON reader for layout V760 payment files; the base class supplies ConciliacaoDeCartao,
    /// NomeDoArquivo, GetEncoding and LerTexto, and this class only fills the result from the
    /// deserialized model.
    /// </summary>
    public class RetornoFiservPagamentoV760 : BaseLeitorDeArquivosConciliacaoDeCartaoJson
    {
        #region Campos

        /// <summary>
        /// Header of the last deserialized file; null when the JSON carries no fileHeader, in which
        /// case the file date and processing type are left as they were.
        /// </summary>
        private FiservHeaderArquivoV760 _headerDoArquivo;
        /// <summary>
        /// Deserialized model shared by every Preencher method; each public read and the protected
        /// override assign it before conversion starts.
        /// </summary>
        private ArquivoFiservPagamentoV760 _arquivo;

        #endregion

        #region Construtores

        public RetornoFiservPagamentoV760()
        {
            // The header step copies CodigoDoLayout, OperadoraCodigo and TipoDeConciliacao from
            // this layout, so it has to be set before any read.
            LayoutDeConciliacaoDeCartao = new LayoutFiservPagamentoV760();
        }

        #endregion

        #region Métodos Protegidos

        protected override IConciliacaoCartao ConvertaConteudoEmTransacaoCartao(string conteudo)
        {
            // No null check runs here, unlike the public readers; the conversion reads
            // _arquivo.fileHeader directly, so content that deserializes to null makes it throw.
            _arquivo = JsonConvert.DeserializeObject<ArquivoFiservPagamentoV760>(conteudo);
            // Passes null because the records are taken from _arquivo, not from the argument.
            return ConvertaListaDeRegistrosEmTransacaoCartao(null);
        }

        /// <summary>
        /// Ignores its argument; the signature takes an object array, but the data always comes
        /// from the already deserialized _arquivo.
        /// </summary>
        protected IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Clearing first means a second read on the same instance replaces the earlier
            // transactions instead of appending to them.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();
            // The header must be filled before the transactions, because every transaction builder
            // copies ConciliacaoDeCartao.Operadora, which is set here.
            ObtemHeaderDaConciliacao();
            ObtemTransacoesDaConciliacao();

            return ConciliacaoDeCartao;
        }

        #endregion

        #region Métodos Públicos

        public override IConciliacaoCartao LeiaArquivoDeRetorno(string nomeDoArquivo)
        {
            try
            {
                // Detects the file's encoding through the base class so that ReadAllText decodes
                // accented text correctly.
                var tipoDeArquivo = GetEncoding(nomeDoArquivo);
                var conteudo = File.ReadAllText(nomeDoArquivo, tipoDeArquivo);

                _arquivo = JsonConvert.DeserializeObject<ArquivoFiservPagamentoV760>(conteudo);

                // Turns a null deserialization result into an explicit error before the conversion
                // dereferences _arquivo.
                if (_arquivo == null)
                    throw new Exception("Não foi possível desserializar o arquivo de retorno da Fiserv.");
                return ConvertaListaDeRegistrosEmTransacaoCartao(null);
            }
            catch (Exception e)
            {
                // Rethrows with the inner exception's message when there is one, so a wrapped
                // parse error surfaces its underlying text, and keeps the caught exception as the
                // inner one.
                throw new Exception(e.InnerException?.Message ?? e.Message, e);
            }
        }

        public override IConciliacaoCartao LeiaArquivoDeRetorno(string nomeDoArquivo, Stream conteudo)
        {
            try
            {
                // Reads the whole stream into a string with the base helper; the name passed in is
                // not used by this overload.
                var text = BaseLeitorDeArquivosConciliacaoDeCartaoJson.LerTexto(conteudo);

                _arquivo = JsonConvert.DeserializeObject<ArquivoFiservPagamentoV760>(text);

                // Applies the same null guard as the path overload, written as a throw expression
                // inside the conditional.
                return _arquivo != null ? ConvertaListaDeRegistrosEmTransacaoCartao(null) : throw new Exception("Não foi possível desserializar o arquivo de retorno da Fiserv.");
            }
            catch (Exception e)
            {
                // Unlike the path overload, this one keeps the outer message even when an inner
                // exception exists.
                throw new Exception(e.Message, e);
            }
        }

        #endregion

        #region Métodos Privados
        /// <summary>
        /// Constroi o cabeçalho do arquivo de retorno da Fiserv
        /// </summary>
        private void ObtemHeaderDaConciliacao()
        {
            // These four values come from the layout and the base property, so they are set even
            // when the JSON has no header.
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            _headerDoArquivo = _arquivo.fileHeader;
            if (_headerDoArquivo != null)
            {
                // processingDate must carry 14 digits in year, month, day, hour, minute, second
                // order to match the format given to ConverteStringParaData.
                ConciliacaoDeCartao.DataEHoraDoArquivo = _headerDoArquivo.processingDate.ConverteStringParaData("yyyyMMddHHmmss");
                // Online is only assigned when a header exists; without one the processing type
                // keeps its previous value.
                ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Online;
            }

        }

        /// <summary>
        /// Obtem transações de crédito, débito, crédito parcelado, movimentos entre contas e ajustes do arquivo de retorno da Fiserv.
        /// </summary>
        private void ObtemTransacoesDaConciliacao()
        {
            // The call order fixes the order of the result list: credit, debit, installment
            // credit, between-account movements, then adjustments.
            PreencherTransacoesComprovanteVendaCredito();
            PreencherTransacoesComprovanteVendaDebito();
            PreencherTransacoesComprovanteVendaCreditoParcelado();
            PreencherTransacoesComprovanteMovimentoEntreContas();
            PreencherAjustesProgramados();
        }

        #region ComprovanteVenda.Credito
        /// <summary>
        /// Detalhamento resumos ordens pagamento crédito do arquivo de retorno da Fiserv.
        /// </summary>
        private void PreencherTransacoesComprovanteVendaCredito()
        {
            // Each credit summary lists its own receipts; only those tied to the summary are
            // converted.
            var registrosResumosDeVenda = _arquivo.creditFinanceSummary;
            foreach (var registroResumoDeVenda in registrosResumosDeVenda)
            {
                var transacoes = registroResumoDeVenda.creditFinanceReceipt;
                // A receipt is kept only when both its paymentInstructionNumber and its
                // paymentDate equal the summary's, so receipts nested under the wrong summary are
                // dropped silently.
                var transacoesFiltradas = transacoes.Where(x => x.paymentInstructionNumber == registroResumoDeVenda.paymentInstructionNumber && x.paymentDate == registroResumoDeVenda.paymentDate)
                    .ToList();
                foreach (var transacao in transacoesFiltradas)
                {
                    var transacaoDeCartao = ObterDetalheDaVendaDaTransacaoDeVendaCredito(transacao, registroResumoDeVenda);
                    // Fills a blank or null branch number with the first acquirer contract, or an
                    // empty string when there are no contracts or the list is null.
                    transacaoDeCartao.NumeroFilial = string.IsNullOrEmpty(transacaoDeCartao.NumeroFilial) ? (ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty) : transacaoDeCartao.NumeroFilial;
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        /// <summary>
        /// Obtém detalhe da venda da transação do registro de detalhamento  ordens pagamento crédito do arquivo de retorno da Fiserv.
        /// </summary>
        /// <param name="transacao">Detalhe da transação de crédito</param>
        /// <param name="registroResumoDeVenda">Resumo ordens pagamento crédito</param>
        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeVendaCredito(FiservDetalhamentoOrdemPagamentoCreditoV760 transacao, FiservResumoOrdemPagamentoCreditoV760 registroResumoDeVenda)
        {
            // Discount percentage rounded to two places, with a zero-gross guard that avoids a
            // division by zero; for gross 200.00 and discount 3.50 it gives 3.50 / 200.00 * 100 =
            // 1.75, and Abs also turns a discount of -3.50 into 1.75.
            var percentualTaxaDeDesconto = transacao.grossAmount == 0M
                ? 0M
                : Math.Abs(Math.Round((transacao.discountAmount / transacao.grossAmount) * 100, 2));
            // Uses transactionDate when present, else paymentDate; both must be exactly eight
            // digits in day, month, year order, or ParseExact throws FormatException, which the
            // public readers wrap.
            var dataProcessamento = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.transactionDate) ? transacao.transactionDate : transacao.paymentDate, "ddMMyyyy", CultureInfo.InvariantCulture);
            // Credit amounts come from the ...Field members through ToDecimal(2), while the
            // percentage above uses the numeric grossAmount and discountAmount; the parsed date
            // feeds DataRvRo, DataTransacaoCv and DataCotacaoDoDolar.
            return new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Credito,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.cardSchemeDescription,
                NumeroRvRo = transacao.salesSummaryNumber,
                ResumoId = transacao.salesSummaryNumber,
                TransacaoId = transacao.salesReceiptNumber,
                AgenciaCredito = registroResumoDeVenda.agency,
                BancoCredito = registroResumoDeVenda.bank,
                ContaCredito = transacao.accountNumber,
                DataRvRo = dataProcessamento,
                DataDebitoCredito = transacao.paymentDate.ConverteStringParaData(),
                DataTransacaoCv = dataProcessamento,
                DataCotacaoDoDolar = dataProcessamento,
                DataProcessamento = transacao.recordDate.ConverteStringParaData(),
                DataVencimento = transacao.valueDate.ConverteStringParaData(),
                ValorVenda = transacao.grossAmountField.ToDecimal(2),
                ValorLiquido = transacao.netAmountField.ToDecimal(2),
                ValorTaxaDeDesconto = transacao.discountAmountField.ToDecimal(2),
                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                NumeroCv = transacao.clientControlNumber,
                NumeroAutorizacao = transacao.authorizationCode,
                NumeroDoCartao = transacao.maskedCardNumber,
                Produto = transacao.paymentTypeDescription,
                TipoDeCaptura = transacao.transactionTypeDescription,
                HoraDaTransacaoCv = transacao.transactionTime,
                NumeroDeParcelas = 1,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoTransacao,
                NumeroFilial = transacao.clientCode,
                TipoDeOperacao = ObterTipoDeOperacao(transacao.paymentType.code, transacao.recordType)
            };
        }

        /// <summary>
        /// Maps a payment type code, falling back to the record type, to a TipoDeOperacao; for "06
        /// - text" the split and trim leave "06", which becomes 6 and yields Captura, and "7"
        /// yields Antecipação.
        /// </summary>
        private static TipoDeOperacao ObterTipoDeOperacao(string tipoPagamento, string tipoRegistro)
        {
            if (!string.IsNullOrEmpty(tipoPagamento))
            {
                // Keeps only the text before the first hyphen, so a code with a description
                // appended still converts to a number.
                tipoPagamento = tipoPagamento.Split('-')[0].Trim();
            }
            switch (tipoPagamento.To<int>())
            {
                case 6:
                case 8:
                    return TipoDeOperacao.Captura;
                case 5:
                case 7:
                    return TipoDeOperacao.Antecipação;
                default:
                    {
                        // The record type is consulted only when the code is not 5, 6, 7 or 8:
                        // "021" maps to the commission value, "023" and "025" to Repasse.
                        switch (tipoRegistro)
                        {
                            case "021":
                                return TipoDeOperacao.ComissãoCielo;
                            case "023":
                            case "025":
                                return TipoDeOperacao.Repasse;
                        }

                        break;
                    }
            }

            // Reached through the inner switch's break when neither the code nor the record type
            // is recognised.
            return TipoDeOperacao.Indefinido;
        }
        #endregion

        #region ComprovanteVenda.Debito
        /// <summary>
        /// Detalhamento resumos ordens pagamento débito do arquivo de retorno da Fiserv.
        /// </summary>
        private void PreencherTransacoesComprovanteVendaDebito()
        {
            // Debit summaries follow the same pattern as credit: each summary filters its own
            // receipts before conversion.
            var registrosResumosDeVenda = _arquivo.debitFinanceSummary;
            foreach (var registroResumoDeVenda in registrosResumosDeVenda)
            {
                var transacoes = registroResumoDeVenda.debitFinanceReceipt;
                // Matches on paymentInstructionNumber and paymentDate, as in the credit group.
                var transacoesFiltradas = transacoes.Where(x => x.paymentInstructionNumber == registroResumoDeVenda.paymentInstructionNumber && x.paymentDate == registroResumoDeVenda.paymentDate)
                    .ToList();
                foreach (var transacao in transacoesFiltradas)
                {
                    var transacaoDeCartao = ObterDetalheDaVendaDaTransacaoDeVendaDebito(transacao, registroResumoDeVenda);
                    transacaoDeCartao.NumeroFilial = string.IsNullOrEmpty(transacaoDeCartao.NumeroFilial) ? (ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty) : transacaoDeCartao.NumeroFilial;
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        /// <summary>
        /// Obtém detalhe da venda da transação do registro de detalhamento  resumos ordens pagamento débito do arquivo de retorno da Fiserv.
        /// </summary>
        /// <param name="transacao">Detalhe da transação de débito</param>
        /// <param name="registroResumoDeVenda">Resumo ordens pagamento débito</param>
        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeVendaDebito(FiservDetalhamentoOrdemPagamentoDebitoV760 transacao, FiservResumoOrdemPagamentoDebitoV760 registroResumoDeVenda)
        {
            // Same rounded, absolute discount percentage as the credit group, with the same
            // zero-gross guard.
            var percentualTaxaDeDesconto = transacao.grossAmount == 0M
                ? 0M
                : Math.Abs(Math.Round((transacao.discountAmount / transacao.grossAmount) * 100, 2));

            // The fallback date is used for DataTransacaoCv and DataCotacaoDoDolar only; DataRvRo
            // below reads transactionDate directly, with no fallback to paymentDate.
            var dataProcessamento = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.transactionDate) ? transacao.transactionDate : transacao.paymentDate, "ddMMyyyy", CultureInfo.InvariantCulture);
            // Debit amounts are taken from the numeric members as they are, not from the ...Field
            // strings, and the hour comes from salesReceiptTimeTrans.
            return new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Credito,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.cardSchemeDescription,
                NumeroRvRo = transacao.salesSummaryNumber,
                ResumoId = transacao.salesSummaryNumber,
                TransacaoId = transacao.salesReceiptNumber,
                AgenciaCredito = registroResumoDeVenda.agency,
                BancoCredito = registroResumoDeVenda.bank,
                ContaCredito = transacao.accountNumber,
                DataRvRo = transacao.transactionDate.ConverteStringParaData(),
                DataDebitoCredito = transacao.paymentDate.ConverteStringParaData(),
                DataProcessamento = transacao.recordDate.ConverteStringParaData(),
                DataVencimento = transacao.valueDate.ConverteStringParaData(),
                NumeroCv = transacao.clientControlNumber,
                ValorVenda = transacao.grossAmount,
                ValorLiquido = transacao.netAmount,
                ValorTaxaDeDesconto = transacao.discountAmount,
                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                NumeroAutorizacao = transacao.authorizationCode,
                NumeroDoCartao = transacao.maskedCardNumber,
                Produto = transacao.paymentTypeDescription,
                TipoDeCaptura = transacao.transactionTypeDescription,
                HoraDaTransacaoCv = transacao.salesReceiptTimeTrans,
                NumeroDeParcelas = 1,
                DataTransacaoCv = dataProcessamento,
                DataCotacaoDoDolar = dataProcessamento,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoTransacao,
                NumeroFilial = transacao.clientCode,
                TipoDeOperacao = ObterTipoDeOperacao(transacao.paymentType.code, transacao.recordType)
            };
        }
        #endregion

        #region ComprovanteVenda.CreditoParcelado
        /// <summary>
        /// Detalhamento resumos ordens pagamento crédito parcelado do arquivo de retorno da Fiserv.
        /// </summary>
        private void PreencherTransacoesComprovanteVendaCreditoParcelado()
        {
            // Installment credit summaries use the same summary-and-receipt filtering as the other
            // groups.
            var registrosResumosDeVenda = _arquivo.installmentFinanceSummary;
            foreach (var registroResumoDeVenda in registrosResumosDeVenda)
            {
                var transacoes = registroResumoDeVenda.installmentFinanceReceipt;
                // Uses the same paymentInstructionNumber and paymentDate match as the credit and
                // debit groups.
                var transacoesFiltradas = transacoes.Where(x => x.paymentInstructionNumber == registroResumoDeVenda.paymentInstructionNumber && x.paymentDate == registroResumoDeVenda.paymentDate)
                    .ToList();

                foreach (var transacao in transacoesFiltradas)
                {
                    var transacaoDeCartao = ObterDetalheDaVendaDaTransacaoDeVendaCreditoParcelado(transacao, registroResumoDeVenda);
                    transacaoDeCartao.NumeroFilial = string.IsNullOrEmpty(transacaoDeCartao.NumeroFilial) ? (ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty) : transacaoDeCartao.NumeroFilial;
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        /// <summary>
        /// Obtém detalhe da venda da transação do registro de detalhamento  resumos ordens pagamento crédito parcelado do arquivo de retorno da Fiserv.
        /// </summary>
        /// <param name="transacao">Detalhe da transação de crédito parcelado</param>
        /// <param name="registroResumoDeVenda">Resumo ordens pagamento crédito parcelado</param>
        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeVendaCreditoParcelado(FiservDetalhamentoOrdemPagamentoCreditoParceladoV760 transacao, FiservResumoOrdemPagamentoCreditoParceladoV760 registroResumoDeVenda)
        {
            // Same discount percentage as the other groups, computed from the receipt's numeric
            // amounts.
            var percentualTaxaDeDesconto = transacao.grossAmount == 0M ?
                0M :
                Math.Abs(Math.Round((transacao.discountAmount / transacao.grossAmount) * 100, 2));
            var dataProcessamento = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.transactionDate) ? transacao.transactionDate : transacao.paymentDate, "ddMMyyyy", CultureInfo.InvariantCulture);
            // Here the account comes from the summary, NumeroCv repeats salesReceiptNumber,
            // Produto is the card scheme, the branch is centralizingClientCode, and
            // DataDebitoCredito uses the summary's paymentDate, which the filter has already made
            // equal to the receipt's.
            return new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Credito,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.cardSchemeDescription,
                NumeroRvRo = transacao.salesSummaryNumber,
                ResumoId = transacao.salesSummaryNumber,
                TransacaoId = transacao.salesReceiptNumber,
                AgenciaCredito = registroResumoDeVenda.agency,
                BancoCredito = registroResumoDeVenda.bank,
                ContaCredito = registroResumoDeVenda.accountNumber,
                NumeroCv = transacao.salesReceiptNumber,
                ValorVenda = transacao.grossAmount,
                ValorTaxaDeDesconto = transacao.discountAmount,
                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                ValorLiquido = transacao.netAmount,
                NumeroAutorizacao = transacao.authorizationCode,
                NumeroDoCartao = transacao.maskedCardNumber,
                Produto = transacao.cardSchemeDescription,
                TipoDeCaptura = transacao.transactionTypeDescription,
                Parcelas = ObterParcelaVendaCreditoParcelado(transacao),
                NumeroDeParcelas = transacao.totalInstallments.To<int>(),
                HoraDaTransacaoCv = transacao.transactionTime,
                DataCotacaoDoDolar = dataProcessamento,
                DataTransacaoCv = dataProcessamento,
                DataProcessamento = transacao.recordDate.ConverteStringParaData(),
                DataDebitoCredito = registroResumoDeVenda.paymentDate.ConverteStringParaData(),
                DataVencimento = transacao.valueDate.ConverteStringParaData(),
                DataRvRo = dataProcessamento,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoTransacao,
                NumeroFilial = transacao.centralizingClientCode,
                TipoDeOperacao = ObterTipoDeOperacao(transacao.paymentType.code, transacao.recordType)
            };
        }

        /// <summary>
        /// Each installment receipt describes a single installment, so the list always holds one
        /// entry; its value is the net amount, and the total count is set separately through
        /// NumeroDeParcelas.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelaVendaCreditoParcelado(FiservDetalhamentoOrdemPagamentoCreditoParceladoV760 transacao)
        {
            var parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    ValorParcela = transacao.netAmount,
                    NumeroAutorizacao =  transacao.authorizationCode,
                    NumeroCartao = transacao.maskedCardNumber,
                    NumeroParcela = transacao.installmentNumber,
                    StatusCredito = transacao.paymentStatus
                }
            };
            return parcelas;
        }
        #endregion

        #region ComprovanteVendaAjustes


        /// <summary>
        /// Detalhamento resumos ajustes programados do arquivo de retorno da Fiserv.
        /// </summary>
        private void PreencherAjustesProgramados()
        {
            // Adjustments have no summary level; every record in financeAdjustments becomes one
            // transaction, without any filtering.
            var registrosTransacoesAjusteProgramado = _arquivo.financeAdjustments;
            foreach (var transacao in registrosTransacoesAjusteProgramado)
            {
                var transacaoDeCartao = ObterTransacaoAjusteProgramado(transacao);
                transacaoDeCartao.NumeroFilial = string.IsNullOrEmpty(transacaoDeCartao.NumeroFilial) ? (ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty) : transacaoDeCartao.NumeroFilial;
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// Obtem transacao ajuste programado do arquivo de retorno da Fiserv.
        /// </summary>
        /// <param name="transacao">Resumo ajustes programados</param>
        private TransacaoDeCartao ObterTransacaoAjusteProgramado(FiservPagamentoAjustesProgramadosV760 transacao)
        {
            // Prefers transactionDate and falls back to adjustmentPaymentDate, both read with the
            // eight-digit day, month, year format.
            var dataProcessamento = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.transactionDate) ? transacao.transactionDate : transacao.adjustmentPaymentDate,
                "ddMMyyyy", CultureInfo.InvariantCulture);
            // Adjustments set no brand, summary or bank fields; the due date and the credit date
            // both come from adjustmentPaymentDate, and TipoDeAjuste and MotivoAjuste share
            // solicitationTypeDescription.
            return new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Credito,
                TipoDeOperacao = ObterTipoDeOperacaoAjuste(transacao.transactionDescription),
                Operadora = ConciliacaoDeCartao.Operadora,
                TransacaoId = transacao.salesReceiptNumber,
                DescricaoMotivoAjuste = transacao.transactionDescription,
                TipoDeAjuste = transacao.solicitationTypeDescription,
                MotivoAjuste = transacao.solicitationTypeDescription,
                NumeroCv = transacao.salesReceiptNumber,
                ValorVenda = transacao.grossAdjustmentAmountField.ToDecimal(2),
                ValorAjuste = transacao.adjustmentAmountField.ToDecimal(2),
                DataCotacaoDoDolar = dataProcessamento,
                DataTransacaoCv = dataProcessamento,
                DataRvRo = dataProcessamento,
                DataDebitoCredito = transacao.adjustmentPaymentDate.ConverteStringParaData(),
                DataVencimento = transacao.adjustmentPaymentDate.ConverteStringParaData(),
                DataProcessamento = transacao.recordDate.ConverteStringParaData(),
                NumeroDoCartao = transacao.maskedCardNumber,
                NumeroFilial = transacao.adjustmentClientCode,
                NumeroDeParcelas = transacao.totalInstallments.To<int>(),
                NumeroAutorizacao = transacao.authorizationCode,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoTransacao
            };
        }

        /// <summary>
        /// An exact, case-sensitive match on "C" gives Antecipação; every other description, null
        /// included, gives Captura.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoAjuste(string tipoOperacao) => tipoOperacao == "C" ? TipoDeOperacao.Antecipação : TipoDeOperacao.Captura;

        #endregion

        #region MovimentosEntreContas

        /// <summary>
        /// Detalhamento resumos operações entre contas do arquivo de retorno da Fiserv.
        /// </summary>
        private void PreencherTransacoesComprovanteMovimentoEntreContas()
        {
            // Between-account summaries link to their receipts through financeSummaryNumber
            // instead of a payment instruction number.
            var registrosResumosDeVenda = _arquivo.intraCountSummary;
            foreach (var registroResumoDeVenda in registrosResumosDeVenda)
            {
                var transacoes = registroResumoDeVenda.intraCountReceipt;
                // A receipt is kept only when its financeSummaryNumber and paymentDate both equal
                // the summary's.
                var transacoesFiltradas = transacoes.Where(x => x.financeSummaryNumber == registroResumoDeVenda.financeSummaryNumber && x.paymentDate == registroResumoDeVenda.paymentDate)
                    .ToList();
                foreach (var transacao in transacoesFiltradas)
                {
                    var transacaoDeCartao = ObterDetalheDaVendaDaTransacaoDeMovimentoEntreContas(transacao, registroResumoDeVenda);
                    transacaoDeCartao.NumeroFilial = string.IsNullOrEmpty(transacaoDeCartao.NumeroFilial) ? (ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty) : transacaoDeCartao.NumeroFilial;
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        /// <summary>
        /// Obtém detalhe da venda da transação do registro de detalhamento  resumos operações entre contas do arquivo de retorno da Fiserv.
        /// </summary>
        /// <param name="transacao">Detalhe da transação de movimento entre contas</param>
        /// <param name="registroResumoDeVenda">Resumo operações entre contas</param>
        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeMovimentoEntreContas(FiservDetalhamentoMovimentoEntreContasV760 transacao, FiservResumoOperacoesEntreContasV760 registroResumoDeVenda)
        {
            // Uses the same transactionDate-or-paymentDate fallback as the sale groups, with the
            // same eight-digit format.
            var dataProcessamento = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.transactionDate) ? transacao.transactionDate : transacao.paymentDate, "ddMMyyyy", CultureInfo.InvariantCulture);
            // No amount fields are set for these movements; the credit date comes from the
            // summary's paymentDate, and the installment count is derived from decimal.One.
            return new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Credito,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.cardSchemeDescription,
                NumeroRvRo = transacao.salesSummaryNumber,
                ResumoId = transacao.salesSummaryNumber,
                TransacaoId = transacao.salesReceiptNumber,
                ContaCredito = transacao.accountNumber,
                DataRvRo = dataProcessamento,
                DataDebitoCredito = registroResumoDeVenda.paymentDate.ConverteStringParaData(),
                DataTransacaoCv = dataProcessamento,
                DataCotacaoDoDolar = dataProcessamento,
                DataProcessamento = transacao.recordDate.ConverteStringParaData(),
                DataVencimento = transacao.valueDate.ConverteStringParaData(),
                NumeroCv = transacao.clientControlNumber,
                Produto = transacao.cardSchemeProduct,
                TipoDeCaptura = transacao.transactionTypeDescription,
                HoraDaTransacaoCv = transacao.salesReceiptTimeTrans,
                NumeroDeParcelas = decimal.One.To<int>(),
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoTransacao,
                NumeroFilial = transacao.clientCode,
                TipoDeOperacao = ObterTipoDeOperacao(transacao.paymentType.code, transacao.recordType)
            };
        }

        #endregion

        #endregion

    }
}
