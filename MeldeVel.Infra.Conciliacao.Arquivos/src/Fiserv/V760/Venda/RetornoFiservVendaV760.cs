/*
 * Parses a Fiserv sales reconciliation JSON document and turns it into the reconciliation object
 * inherited from the base reader. Each of the three entry points, a file path, a stream or raw
 * text, deserializes into the _arquivo field and then calls the same conversion step. That step
 * clears earlier transactions, copies the layout identifiers into the header, and walks the
 * credit, debit and installment summaries in turn. For each summary it pairs every receipt with
 * that summary to build one transaction. Because _arquivo and the result are instance state, the
 * header must be filled before any transaction builder runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using Newtonsoft.Json;
using System.IO;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Venda
{
    /// <summary>
    /// Reads the JSON sales file and builds one TransacaoDeCartao per credit, debit and installment
    /// receipt. Instance state is reused between calls, so a single instance should not read two
    /// files at once.
    /// </summary>
    public class RetornoFiservVendaV760 : BaseLeitorDeArquivosConciliacaoDeCartaoJson
    {
        /// <summary>
        /// Reassigned from _arquivo.fileHeader on every conversion, and null when the document has
        /// no header object.
        /// </summary>
        private FiservHeaderArquivoV760 _headerDoArquivo;
        /// <summary>
        /// Root of the document being converted; every Preencher method reads its arrays, so it
        /// must be assigned before ConvertaListaDeRegistrosEmTransacaoCartao is called.
        /// </summary>
        private ArquivoFiservVendaV760 _arquivo;

        /// <summary>
        /// The layout set here supplies CodigoDoLayout, OperadoraCodigo and TipoDeConciliacao,
        /// which ObtemHeaderDaConciliacao copies into every result.
        /// </summary>
        public RetornoFiservVendaV760()
        {
            LayoutDeConciliacaoDeCartao = new LayoutFiservVendaV760();
        }

        /// <summary>
        /// The record array argument is ignored because the data comes from the deserialized
        /// _arquivo. Callers pass null.
        /// </summary>
        protected override IConciliacaoCartao ConvertaConteudoEmTransacaoCartao(string conteudo)
        {
            // Overwrites whatever document a previous call left in the field, since the conversion
            // step reads only this field.
            _arquivo = JsonConvert.DeserializeObject<ArquivoFiservVendaV760>(conteudo);
            return ConvertaListaDeRegistrosEmTransacaoCartao(null);
        }

        /// <summary>
        /// Conversion step shared by all three entry points; the parameter is never read. It works
        /// in place on the inherited ConciliacaoDeCartao: it clears its transaction list and
        /// refills it.
        /// </summary>
        protected IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Clears earlier results so that reusing the reader does not accumulate transactions
            // from a previously read file.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            // The header must be filled first because the transaction builders copy
            // ConciliacaoDeCartao.Operadora, which is set there.
            ObtemHeaderDaConciliacao();

            // Runs after the header, so each transaction can take its Operadora value, for example
            // "026", from ConciliacaoDeCartao.
            ObtemTransacoesDaConciliacao();

            return ConciliacaoDeCartao;
        }

        /// <summary>
        /// Path-based entry point; any failure inside, including file access, JSON parsing or a
        /// missing array during conversion, is rethrown as a plain Exception.
        /// </summary>
        public override IConciliacaoCartao LeiaArquivoDeRetorno(string nomeDoArquivo)
        {
            try
            {
                // The encoding is detected per file before the text reaches the JSON parser.
                var json = File.ReadAllText(nomeDoArquivo, GetEncoding(nomeDoArquivo));

                _arquivo = JsonConvert.DeserializeObject<ArquivoFiservVendaV760>(json);

                // An empty or "null" JSON document deserializes to null, and it is rejected here
                // before any conversion.
                if (_arquivo == null)
                    throw new Exception("Não foi possível desserializar o arquivo de retorno da Fiserv.");

                // At this point _arquivo is known to be non-null, so conversion can dereference
                // it.
                return ConvertaListaDeRegistrosEmTransacaoCartao(null);
            }
            catch (Exception ex)
            {
                // Rethrows with the inner message when there is one, so the caller sees the root
                // cause, while the original exception is kept as the inner exception.
                throw new Exception(ex.InnerException?.Message ?? ex.Message, ex);
            }
        }

        /// <summary>
        /// Stream-based entry point; the text is obtained through the base class's LerTexto, and
        /// GetEncoding is not called on this path.
        /// </summary>
        public override IConciliacaoCartao LeiaArquivoDeRetorno(string nomeDoArquivo, Stream conteudo)
        {
            try
            {
                var json = LerTexto(conteudo);

                _arquivo = JsonConvert.DeserializeObject<ArquivoFiservVendaV760>(json);

                // The throw expression sits inside the try, so a null result is also rewrapped by
                // the catch below.
                return _arquivo != null ? 
                    ConvertaListaDeRegistrosEmTransacaoCartao(null) : 
                    throw new Exception("Não foi possível desserializar o arquivo de retorno da Fiserv.");
            }
            catch (Exception ex)
            {
                // Unlike the path overload, this keeps the outer message, so the null-document
                // case reports the deserialization message above, wrapped once more.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Fills the result header from two sources: the fixed layout values and, when present, the
        /// file header.
        /// </summary>
        private void ObtemHeaderDaConciliacao()
        {
            // Layout code "V7.6.0V" from LayoutFiservVendaV760 is stored so this import can be
            // told apart from other layouts.
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            // TipoDeConciliacao is Venda here, as set by the layout constructor, while each
            // transaction below uses TipoDeConciliacao.Cartao.
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            // The header is optional. Without it the file date and processing type are left as
            // they were.
            _headerDoArquivo = _arquivo.fileHeader;
            
            if (_headerDoArquivo != null)
            {
                // The processing date must be in the form yyyyMMddHHmmss, for example
                // 20240131235959.
                ConciliacaoDeCartao.DataEHoraDoArquivo = _headerDoArquivo.processingDate.ConverteStringParaData("yyyyMMddHHmmss");
                // The processing type is set to Normal only when a header exists; otherwise the
                // property keeps its previous value.
                ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Normal;
            }
        }

        /// <summary>
        /// Each group appends to the same list, so an exception in a later group leaves the earlier
        /// groups' transactions in the list before the entry point rethrows.
        /// </summary>
        private void ObtemTransacoesDaConciliacao()
        {
            // Credit, debit and installment transactions are appended in this fixed order.
            PreencherTransacoesComprovanteVendaCredito();
            PreencherTransacoesComprovanteVendaDebito();
            PreencherTransacoesComprovanteVendaCreditoParcelado();
        }

        private void PreencherTransacoesComprovanteVendaCredito()
        {
            // Credit summaries; each one carries its own receipt list and the bank data copied
            // into its transactions.
            var registrosResumoDeVenda = _arquivo.creditSalesSummary;

            // The summary list must be present. A missing JSON array leaves it null and the
            // foreach throws.
            foreach (var registroResumoDeVenda in registrosResumoDeVenda)
            {
                // The receipt list is queried without a null check, so a summary with no receipt
                // array fails here.
                var transacoes = registroResumoDeVenda.creditSalesReceipt;

                // Only receipts whose summary number and sales date equal their parent summary are
                // kept. Receipts nested under another summary are silently dropped.
                var registrosDetalheVenda = (from x in transacoes
                    where x.salesSummaryNumber == registroResumoDeVenda.salesSummaryNumber && x.salesDate == registroResumoDeVenda.salesDate
                    select x).ToList();

                // One TransacaoDeCartao is produced per receipt that passed the summary filter.
                foreach (var transacao in registrosDetalheVenda)
                {
                    var transacaoDeCartao = ObterDetalheDaVendaDaTransacaoDeVendaCredito(transacao, registroResumoDeVenda);

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        /// <summary>
        /// NumeroRvRo keeps only the first six characters of the summary number, and Substring
        /// throws if the number is shorter, while ResumoId keeps it whole. DataRvRo and
        /// DataVencimento both come from salesDate. DataProcessamento uses the receipt's
        /// creditDate, while DataDebitoCredito uses the summary's creditDate. Bandeira and Produto
        /// both receive cardSchemeDescription.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeVendaCredito(FiservComprovanteVendaCreditoV760 transacao, 
            FiservResumoVendasCartaoCreditoV760 registroResumoDeVenda)
        {
            // Discount percentage example: gross 200.00 with discount 5.00 gives 5/200*100 = 2.50.
            // A gross of zero or less yields 0 instead of dividing.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Cartao,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.cardSchemeDescription,
                NumeroRvRo = transacao.salesSummaryNumber.Substring(0, 6),
                DataRvRo = transacao.salesDate.ConverteStringParaData(),
                DataVencimento = transacao.salesDate.ConverteStringParaData(),
                DataProcessamento = transacao.creditDate.ConverteStringParaData(),
                ResumoId = transacao.salesSummaryNumber.ToString(),
                TransacaoId = transacao.salesReceiptNumber,
                AgenciaCredito = registroResumoDeVenda.agency,
                BancoCredito = registroResumoDeVenda.bank,
                ContaCredito = registroResumoDeVenda.accountNumber,
                DataDebitoCredito = registroResumoDeVenda.creditDate.ConverteStringParaData(),
                NumeroCv = transacao.salesReceiptNumber,
                ValorVenda = transacao.grossAmount,
                ValorTaxaDeDesconto = transacao.discountAmount,
                PercentualTaxaDeDesconto = transacao.grossAmount <= 0 ? 0 : decimal.Round((transacao.discountAmount / transacao.grossAmount) * 100, 2),
                ValorLiquido = transacao.netAmount,
                NumeroAutorizacao = transacao.authorizationCode,
                NumeroDoCartao = transacao.maskedCardNumber,
                Produto = transacao.cardSchemeDescription,
                TipoDeCaptura = transacao.entryModeDescription,
                Parcelas = ObterParcelaVendaCredito(registroResumoDeVenda, transacao),
                HoraDaTransacaoCv = transacao.transactionDateTime,
                NumeroDoTerminalCv = transacao.terminalNumber,
                NumeroDeParcelas = 1,
                NumeroFilial = transacao.clientCode,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NumeroDoCv,
                TipoDeOperacao = TipoDeOperacao.CreditoAVista
            };

            return transacaoDeCartao;
        }

        /// <summary>
        /// Always returns exactly one installment, numbered "01" because 1m formatted with "00"
        /// pads to two digits, and takes StatusCredito from the parent summary's status code.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelaVendaCredito(FiservResumoVendasCartaoCreditoV760 registroResumoDeVenda,
            FiservComprovanteVendaCreditoV760 transacao)
        {
            var parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    // The installment value is the net amount, not the gross amount.
                    ValorParcela = transacao.netAmount,
                    NumeroAutorizacao = transacao.authorizationCode,
                    NumeroCartao = transacao.maskedCardNumber,
                    NumeroParcela = 1m.ToString("00"),
                    StatusCredito = registroResumoDeVenda.transactionStatus.code
                }
            };
            return parcelas;
        }

        /// <summary>
        /// Same walk as the credit method, over debitSalesSummary and each summary's
        /// debitSalesReceipt list, with the same summary-number and sales-date filter.
        /// </summary>
        private void PreencherTransacoesComprovanteVendaDebito()
        {
            var registrosResumoDeVenda = _arquivo.debitSalesSummary;

            // Iterated without a null check, as in the credit method, so this array must be
            // present even when the file has no debit sales.
            foreach (var registroResumoDeVenda in registrosResumoDeVenda)
            {
                var transacoes = registroResumoDeVenda.debitSalesReceipt;

                var registrosDetalheVenda = (from x in transacoes
                                             where x.salesSummaryNumber == registroResumoDeVenda.salesSummaryNumber && x.salesDate == registroResumoDeVenda.salesDate
                                             select x).ToList();

                foreach (var transacao in registrosDetalheVenda)
                {
                    // Receipt and parent summary are passed together because bank and credit-date
                    // fields come from the summary.
                    var transacaoDeCartao = ObterDetalheDaVendaDaTransacaoDeVendaDebito(transacao, registroResumoDeVenda);

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        /// <summary>
        /// DataDebitoCredito still comes from the summary's creditDate, and TipoDeOperacao is
        /// VendaDebitoAvista rather than CreditoAVista.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeVendaDebito(FiservComprovanteVendaDebitoV760 transacao, 
            FiservResumoVendasCartaoDebitoV760 registroResumoDeVenda)
        {
            // Same mapping as credit, except that ContaCredito is not filled and the sale is typed
            // as a debit sale.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Cartao,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.cardSchemeDescription,
                NumeroRvRo = transacao.salesSummaryNumber.Substring(0, 6),
                DataRvRo = transacao.salesDate.ConverteStringParaData(),
                DataVencimento = transacao.salesDate.ConverteStringParaData(),
                DataProcessamento = transacao.creditDate.ConverteStringParaData(),
                ResumoId = transacao.salesSummaryNumber.ToString(),
                TransacaoId = transacao.salesReceiptNumber,
                AgenciaCredito = registroResumoDeVenda.agency,
                BancoCredito = registroResumoDeVenda.bank,
                DataDebitoCredito = registroResumoDeVenda.creditDate.ConverteStringParaData(),
                NumeroCv = transacao.salesReceiptNumber,
                ValorVenda = transacao.grossAmount,
                ValorTaxaDeDesconto = transacao.discountAmount,
                PercentualTaxaDeDesconto = transacao.grossAmount <= 0 ? 0 : decimal.Round((transacao.discountAmount / transacao.grossAmount) * 100, 2),
                ValorLiquido = transacao.netAmount,
                NumeroAutorizacao = transacao.authorizationCode,
                NumeroDoCartao = transacao.maskedCardNumber,
                Produto = transacao.cardSchemeDescription,
                TipoDeCaptura = transacao.entryModeDescription,
                Parcelas = ObterParcelaVendaDebito(registroResumoDeVenda, transacao),
                HoraDaTransacaoCv = transacao.transactionDateTime,
                NumeroDoTerminalCv = transacao.terminalNumber,
                NumeroDeParcelas = 1,
                NumeroFilial = transacao.clientCode,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NumeroDoCv,
                TipoDeOperacao = TipoDeOperacao.VendaDebitoAvista,
            };

            return transacaoDeCartao;
        }

        /// <summary>
        /// Mirrors the credit version: a single installment "01" carrying the net amount and the
        /// summary's status code.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelaVendaDebito(FiservResumoVendasCartaoDebitoV760 registroResumoDeVenda,
            FiservComprovanteVendaDebitoV760 transacao)
        {
            var parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    ValorParcela = transacao.netAmount,
                    NumeroAutorizacao = transacao.authorizationCode,
                    NumeroCartao = transacao.maskedCardNumber,
                    NumeroParcela = 1m.ToString("00"),
                    StatusCredito = registroResumoDeVenda.transactionStatus.code
                }
            };
            return parcelas;
        }

        /// <summary>
        /// Each installment record becomes its own transaction, so a sale split into N installments
        /// can produce N rows with the same receipt number.
        /// </summary>
        private void PreencherTransacoesComprovanteVendaCreditoParcelado()
        {
            // Installment-sale summaries; unlike credit and debit, the summary rather than the
            // receipt holds the card, authorization, time and terminal data used below.
            var registrosResumoDeVenda = _arquivo.salesInstallmentTransaction;

            // Iterated without a null check, like the other two groups.
            foreach (var registroResumoDeVenda in registrosResumoDeVenda)
            {
                var transacoes = registroResumoDeVenda.salesReceiptInstallmentTransaction;

                // Same filter as the other groups: a detail is kept only when its summary number
                // and sales date match this summary.
                var registrosDetalheVenda = (from x in transacoes
                                             where x.salesSummaryNumber == registroResumoDeVenda.salesSummaryNumber && x.salesDate == registroResumoDeVenda.salesDate
                                             select x).ToList();

                foreach (var transacao in registrosDetalheVenda)
                {
                    // Each matching installment detail becomes a separate transaction, built from
                    // the detail and its parent summary.
                    var transacaoDeCartao = ObterDetalheDaVendaDaTransacaoDeVendaCreditoParcelado(transacao, registroResumoDeVenda);

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        /// <summary>
        /// Amounts are per installment: ValorVenda is splitGrossAmountInstallment and ValorLiquido
        /// is netAmountParcel. DataDebitoCredito comes from the installment's own creditDate, not
        /// the summary's. NumeroAutorizacao, NumeroDoCartao, HoraDaTransacaoCv and
        /// NumeroDoTerminalCv come from the summary. TipoDeCaptura uses transactionTypeDescription,
        /// and NumeroDeParcelas converts totalInstallments with To&lt;int&gt;.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeVendaCreditoParcelado(FiservDetalheParcelasCartaoCreditoParceladoV760 transacao,
            FiservResumoVendasCartaoCreditoParceladoV760 registroResumoDeVenda)
        {
            // Percentage uses the installment's gross: 100.00 with discount 3.00 gives 3.00. A
            // gross of zero or less gives 0.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Cartao,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.cardSchemeDescription,
                NumeroRvRo = transacao.salesSummaryNumber.Substring(0, 6),
                DataRvRo = transacao.salesDate.ConverteStringParaData(),
                DataVencimento = transacao.salesDate.ConverteStringParaData(),
                DataProcessamento = transacao.creditDate.ConverteStringParaData(),
                ResumoId = transacao.salesSummaryNumber.ToString(),
                TransacaoId = transacao.salesReceiptNumber,
                AgenciaCredito = registroResumoDeVenda.agency,
                BancoCredito = registroResumoDeVenda.bank,
                ContaCredito = registroResumoDeVenda.accountNumber,
                DataDebitoCredito = transacao.creditDate.ConverteStringParaData(),
                NumeroCv = transacao.salesReceiptNumber,
                ValorVenda = transacao.splitGrossAmountInstallment,
                ValorTaxaDeDesconto = transacao.discountAmount,
                PercentualTaxaDeDesconto = transacao.splitGrossAmountInstallment <= 0 ? 0 : decimal.Round((transacao.discountAmount / transacao.splitGrossAmountInstallment) * 100, 2),
                ValorLiquido =  transacao.netAmountParcel,
                NumeroAutorizacao =  registroResumoDeVenda.authorizationCode,
                NumeroDoCartao =  registroResumoDeVenda.maskedCardNumber,
                Produto = transacao.cardSchemeDescription,
                TipoDeCaptura = transacao.transactionTypeDescription,
                Parcelas = ObterParcelaVendaCreditoParcelado(registroResumoDeVenda, transacao),
                HoraDaTransacaoCv = registroResumoDeVenda.transactionDateTime,
                NumeroDoTerminalCv = registroResumoDeVenda.terminalNumber,
                NumeroDeParcelas = transacao.totalInstallments.To<int>(),
                NumeroFilial = transacao.clientCode,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NumeroDoCv,
                TipoDeOperacao = TipoDeOperacao.Parcelado,
            };

            return transacaoDeCartao;
        }

        /// <summary>
        /// The installment number is copied from installmentNumber as given, not padded like the
        /// "01" written for credit and debit sales.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelaVendaCreditoParcelado(FiservResumoVendasCartaoCreditoParceladoV760 registroResumoDeVenda, 
            FiservDetalheParcelasCartaoCreditoParceladoV760 transacao)
        {
            var parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    // The installment value is this installment's net share, not the whole sale's
                    // net amount.
                    ValorParcela = transacao.netAmountParcel,
                    NumeroAutorizacao = registroResumoDeVenda.authorizationCode,
                    NumeroCartao = registroResumoDeVenda.maskedCardNumber,
                    NumeroParcela = transacao.installmentNumber,
                    StatusCredito = registroResumoDeVenda.transactionStatus.code
                }
            };
            return parcelas;
        }
    }
}
