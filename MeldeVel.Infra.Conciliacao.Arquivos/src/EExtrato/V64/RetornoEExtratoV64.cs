/*
 * Reads a fixed-width card statement file with FileHelpers and turns its records into card
 * transactions for reconciliation. The engine from CrieEngineDeGeracaoDoArquivo hands each line to
 * CustomRecordSelector, which picks a record class from the line's first character and rejects any
 * line it cannot place. ConvertaListaDeRegistrosEmTransacaoCartao then clears the inherited
 * ConciliacaoDeCartao, loads the header into _headerDoArquivo, and appends one TransacaoDeCartao
 * per detail record, grouped by record type rather than by file order. The sale, summary and
 * payment builders read the header's period end date, so the header step must run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.EExtrato.V64
{
    public class RetornoEExtratoV64 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// Compared with the three characters right after the leading "0" of a header line; a
        /// header carrying any other value matches no record type, so the file is rejected.
        /// </summary>
        private static readonly string _versaoDoArquivo = "005";

        /// <summary>
        /// Set by ObtemHeaderDaConciliacao on each conversion and read by the summary, sale and
        /// payment builders for their batch and processing dates; it holds the first header record
        /// found, or null if there is none.
        /// </summary>
        private EExtrato0HeaderV64 _headerDoArquivo;

        /// <summary>
        /// The layout object supplies the code and description used in the rejection message, and
        /// the operator code and reconciliation type that the header step copies out.
        /// </summary>
        public RetornoEExtratoV64()
        {
            LayoutDeConciliacaoDeCartao = new LayoutEExtratoV64();
        }
         
        /// <summary>
        /// FileHelpers calls the selector for every line and parses the line with the returned
        /// class; each class the selector can return is listed here so the engine knows its layout.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(new RecordTypeSelector(CustomRecordSelector), typeof(EExtrato0HeaderV64), typeof(EExtrato3ResumoVendaV64), typeof(EExtrato4DetalheVendaV64), typeof(EExtrato5PagamentoV64), typeof(EExtrato7AjustesV64), typeof(EExtrato8FinanceiroV64), typeof(EExtrato9TrailerV64));
        }

        /// <summary>
        /// Tries the header test, then the detail tests, then the trailer test, and the first match
        /// wins. A line that none of them accepts stops the whole read with an exception naming the
        /// expected layout. This includes an empty line and a "0" line with the wrong version or
        /// without the tag.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var type))
                return type;

            if (ValidaDetalhes(recordString, out var type1))
                return type1;

            if (ValidaTrailer(recordString, out var typef))
                return typef;

            throw new Exception("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " + LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]!");
        }

        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeFor0HeaderDoArquivo(recordString))
            {
                type = typeof(EExtrato0HeaderV64);
                return true;
            }
            type = null;
            return false;
        }

        /// <summary>
        /// Checks record types 3, 4, 5, 7 and 8 in that order by first character only. Any
        /// exception raised while testing is written to the console and rethrown unchanged, so the
        /// caller still sees the failure.
        /// </summary>
        private bool ValidaDetalhes(string recordString, out Type type1)
        {
            try
            {
                if (SeFor3ResumoDeVenda(recordString))
                {
                    type1 = typeof(EExtrato3ResumoVendaV64);
                    return true;
                }

                if (SeFor4ComprovanteVenda(recordString))
                {
                    type1 = typeof(EExtrato4DetalheVendaV64);
                    return true;
                }

                if (SeFor5Pagamento(recordString))
                {
                    type1 = typeof(EExtrato5PagamentoV64);
                    return true;
                }

                if (SeFor7AjustesDebito(recordString))
                {
                    type1 = typeof(EExtrato7AjustesV64);
                    return true;
                }

                if (SeFor8AjusteCredito(recordString))
                {
                    type1 = typeof(EExtrato8FinanceiroV64);
                    return true;
                }

                type1 = null;
                return false;
            }

            catch (Exception exception)
            {
                Console.WriteLine(exception);
                throw;
            }
        }

        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeFor9TrailerDoArquivo(recordString))
            {
                typef = typeof(EExtrato9TrailerV64);
                return true;
            }
            typef = null;
            return false;
        }

        /// <summary>
        /// Must appear somewhere in a line starting with "0" for that line to count as a header.
        /// </summary>
        private static readonly string NomeDaOperadoraECodLayoutDoHeaderDoArquivo = "EEXTRATO";

        private static bool SeFor0HeaderDoArquivo(string recordString)
        {
            // The conditions are evaluated left to right, so Substring(1, 3) runs only on lines
            // already known to contain the eight-character tag and therefore at least that long.
            // For a line beginning "0005", characters 1 to 3 are "005" and match the version.
            return (recordString.StartsWith("0") && recordString.Contains(NomeDaOperadoraECodLayoutDoHeaderDoArquivo) && recordString.Substring(1, 3).Equals(_versaoDoArquivo));
        }

        /// <summary>
        /// Detail types are recognised by their first character alone, with no length or content
        /// check; the rest of the parsing is left to FileHelpers and the record classes.
        /// </summary>
        private bool SeFor3ResumoDeVenda(string recordString)
        {
            return recordString.StartsWith("3");
        }

        private bool SeFor4ComprovanteVenda(string recordString)
        {
            return recordString.StartsWith("4");
        }

        private bool SeFor5Pagamento(string recordString)
        {
            return recordString.StartsWith("5");
        }

        private bool SeFor7AjustesDebito(string recordString)
        {
            return recordString.StartsWith("7");
        }

        private bool SeFor8AjusteCredito(string recordString)
        {
            return recordString.StartsWith("8");
        }

        private static bool SeFor9TrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("9");
        }

        /// <summary>
        /// Clearing first keeps transactions from an earlier conversion out of the shared
        /// ConciliacaoDeCartao. The header must be read before the transactions because the
        /// builders take dates from _headerDoArquivo. The method returns the same inherited
        /// instance it filled.
        /// </summary>
        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();
            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
            return ConciliacaoDeCartao;
        }

        /// <summary>
        /// Transactions are appended in a fixed sequence: sales (type 4), sales summaries (type 3),
        /// payments (type 5), debit adjustments (type 7) and credit adjustments (type 8). The
        /// resulting list is therefore grouped by record type and keeps file order only within each
        /// group.
        /// </summary>
        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ObterTransacoesDeVendas(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacoesResumoVenda(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacoesDePagamento(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacoesDeAjustesDebito(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacoesDeAjustesCredito(listaDeRegistrosDoArquivoDeRetorno);
        }

        private void ObterTransacoesDeVendas(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // The filter compares exact runtime types, so only records parsed as this class are
            // taken, and each one yields exactly one transaction; the other collectors below
            // follow the same pattern.
            var listaDeVendas = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(EExtrato4DetalheVendaV64)).Cast<EExtrato4DetalheVendaV64>().ToList();

            foreach (var comprovante in listaDeVendas)
            {
                var transacao = ObterTransacaoVenda(comprovante);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        private void ObterTransacoesDePagamento(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDePagamentos = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(EExtrato5PagamentoV64)).Cast<EExtrato5PagamentoV64>().ToList();

            foreach (var comprovante in listaDePagamentos)
            {
                var transacao = ObterTransacaoPagamento(comprovante);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        private void ObterTransacoesResumoVenda(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeResumoVendas = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(EExtrato3ResumoVendaV64)).Cast<EExtrato3ResumoVendaV64>().ToList();

            foreach (var comprovante in listaDeResumoVendas)
            {
                var transacao = ObterTransacaoResumoVenda(comprovante);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        private void ObterTransacoesDeAjustesDebito(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeAjustesDebito = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(EExtrato7AjustesV64)).Cast<EExtrato7AjustesV64>().ToList();

            foreach (var comprovante in listaDeAjustesDebito)
            {
                var transacao = ObterTransacaoAjusteDebito(comprovante);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        private void ObterTransacoesDeAjustesCredito(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeAjustesCredito = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(EExtrato8FinanceiroV64)).Cast<EExtrato8FinanceiroV64>().ToList();

            foreach (var comprovante in listaDeAjustesCredito)
            {
                // Credit records with a zero credit amount produce no transaction. Every other
                // amount, positive or negative, is kept and later stored as its absolute value.
                if (comprovante.ValorCredito == 0)
                    continue;

                var transacao = ObterTransacaoAjusteCredito(comprovante);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        /// <summary>
        /// Turns a type 7 record into a financial adjustment transaction with no fee and no
        /// installments.
        /// </summary>
        private TransacaoDeCartao ObterTransacaoAjusteDebito(EExtrato7AjustesV64 comprovante)
        {
            // Marked for settlement by NSU only when the converted NumeroNsu is greater than zero;
            // otherwise the grouping is left unspecified.
            var identificadoNaBaixaPor = comprovante.NumeroNsu.To<int>() > 0 ? TipoAgrupadorNaBaixaEnum.Nsu : TipoAgrupadorNaBaixaEnum.NaoEspecificado;

            // Amounts come from ValorDebito as absolute values, so a debit of -45.90 is stored as
            // 45.90 in the sale, net and adjustment fields alike. Every date except the
            // transaction date is the credit date. Operadora is left-padded to three digits, so
            // "7" becomes "007", while branch, card brand and NSU lose their leading zeros, so
            // "000123" becomes "123". The adjustment reason fills both MotivoAjuste and
            // TipoDeAjuste, and 0.00M formatted with "00" yields "00".
            return new TransacaoDeCartao
            {
                // Controles
                TipoDeConciliacao = TipoDeConciliacao.IDCRed,
                TipoDeOperacao = TipoDeOperacao.AjusteFinanceiro,
                // Campos de Relacionamento
                Operadora = comprovante.Operadora.Trim().PadLeft(3, '0'),
                NumeroFilial = comprovante.NumeroPv.Trim().TrimStart('0'),
                Bandeira = comprovante.Bandeira.Trim().TrimStart('0'),
                // Campos complementares
                NumeroRvRo = comprovante.NumeroNsu.TrimStart('0'),
                DataRvRo = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                BancoCredito = comprovante.Banco,
                AgenciaCredito = comprovante.Agencia,
                ContaCredito = comprovante.ContaCorrente,
                DataVencimento = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd") ,
                DataDebitoCredito = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                DataProcessamento = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                DataTransacaoCv = comprovante.DataTransacao.ConverteStringParaData("yyyyMMdd"), 
                ValorVenda = Math.Abs(comprovante.ValorDebito),
                ValorTaxaDeDesconto = 0,
                PercentualTaxaDeDesconto = 0,
                NumeroDeParcelas = 0.To<int>(),
                ValorLiquido = Math.Abs(comprovante.ValorDebito),
                MotivoAjuste = comprovante.MotivoAjuste,
                TipoDeAjuste = comprovante.MotivoAjuste,
                ValorAjuste = Math.Abs(comprovante.ValorDebito),
                Produto = string.Empty,
                TipoDeTransacao = 0.00M.ToString("00"),
                ResumoId = string.Empty,
                NumeroDoPvAjustado = comprovante.NumeroPv.Trim().TrimStart('0'),
                IdentificadoNaBaixaPor = identificadoNaBaixaPor,
                NumeroDocNsu = comprovante.NumeroNsu,
                NumeroCv = comprovante.Autorizacao.Trim(),
            };
        }

        /// <summary>
        /// Builds a credit-to-account transaction from a type 8 record, with the same field mapping
        /// as the debit adjustment and ValorCredito made positive. The entry type goes to
        /// StatusTransacao and the reason is a fixed text. The NSU and CV fields are left empty,
        /// while NumeroRvRo still takes the NSU without leading zeros or surrounding spaces.
        /// Settlement grouping is always unspecified.
        /// </summary>
        private TransacaoDeCartao ObterTransacaoAjusteCredito(EExtrato8FinanceiroV64 comprovante)
        {
            return new TransacaoDeCartao
            {
                // Controles
                TipoDeConciliacao = TipoDeConciliacao.IDCRed,
                TipoDeOperacao = TipoDeOperacao.CreditoEmConta,
                // Campos de Relacionamento
                Operadora = comprovante.Operadora.Trim().PadLeft(3, '0'),
                NumeroFilial = comprovante.NumeroPv.Trim().TrimStart('0'),
                Bandeira = comprovante.Bandeira.Trim().TrimStart('0'),
                // Campos complementares
                NumeroRvRo = comprovante.NumeroNsu.TrimStart('0').Trim(),
                DataRvRo = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                BancoCredito = comprovante.Banco,
                AgenciaCredito = comprovante.Agencia,
                ContaCredito = comprovante.ContaCorrente,
                DataVencimento = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                DataDebitoCredito = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                DataProcessamento = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                DataTransacaoCv = comprovante.DataTransacao.ConverteStringParaData("yyyyMMdd"),
                ValorVenda = Math.Abs(comprovante.ValorCredito),
                ValorTaxaDeDesconto = 0,
                PercentualTaxaDeDesconto = 0,
                NumeroDeParcelas = 0.To<int>(),
                ValorLiquido =Math.Abs(comprovante.ValorCredito),
                StatusTransacao = comprovante.TipoLancamento,
                MotivoAjuste = "Ajuste Financeiro",
                TipoDeAjuste = string.Empty,
                ValorAjuste = Math.Abs(comprovante.ValorCredito),
                Produto = string.Empty,
                TipoDeTransacao = 0.00M.ToString("00"),
                ResumoId = string.Empty,
                NumeroDoPvAjustado = comprovante.NumeroPv.Trim().TrimStart('0'),
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NaoEspecificado,
                NumeroDocNsu = string.Empty,
                NumeroCv = string.Empty,
            };
        }

        /// <summary>
        /// Builds one sales transaction from a type 3 summary record and expands it into one
        /// installment per NrParcelas. Any rounding gap between the gross sale and the sum of
        /// installment grosses is placed on the last installment.
        /// </summary>
        private TransacaoDeCartao ObterTransacaoResumoVenda(EExtrato3ResumoVendaV64 comprovante)
        {
            // Zero installments is treated as one, so the summary always yields at least one
            // installment.
            var numeroDaParcela = Convert.ToInt32(comprovante.NrParcelas) == 0 ? 1.To<int>() : Convert.ToInt32(comprovante.NrParcelas);

            // Summary transactions always report installment "01" in NumeroDaParacelaRv, whatever
            // the installment count.
            var numeroDaParcelaDoTotalCv = 1.To<int>();

            // Holds the record's first-installment net value; it becomes ValorLiquidoParcela1 and
            // therefore the value of installment 01.
            var parcelaValorBrutoParcela1 = comprovante.ValorLiquido1Parcela;

            // Per-installment fee, gross minus net; for a single installment it goes unchanged
            // into ValorTaxaDeDesconto.
            var parcelaValorLiqParcela1 = comprovante.ValorBruto1Parcela - comprovante.ValorLiquido1Parcela;

            // Net value for installments 2 onward.
            var parcelaValorLiqDemaisParcelas = comprovante.ValorLiquido1Parcela;

            var valorDeVenda = comprovante.VendaBruta;
            
            var valorTxDeAdm = comprovante.TaxaAdministracao;
            
            var diferenaDoCalculo = 0.00M;

            // Worked example: VendaBruta 100.00, three installments, first-installment gross 33.33
            // and net 32.00. The gross total is 99.99, so the gap is 0.01, and the fee becomes
            // 1.33 times 3 = 3.99. Later installments net 33.33 - 1.33 = 32.00. Once the gap is
            // added at the end, the installments are 32.00, 32.00 and 32.01.
            if (numeroDaParcela > 1)
            {
                var valorTotalDasParcelas = comprovante.ValorBruto1Parcela * numeroDaParcela;
                diferenaDoCalculo = valorDeVenda - valorTotalDasParcelas;

                var valorBruto = comprovante.ValorBruto1Parcela;
                parcelaValorLiqDemaisParcelas = valorBruto - parcelaValorLiqParcela1;

                parcelaValorLiqParcela1 = parcelaValorLiqParcela1 * numeroDaParcela;
            }

            // Batch date and processing date both come from the header's period end, which needs
            // _headerDoArquivo loaded beforehand.
            var dateTime = _headerDoArquivo.FinalPeridoVenda.ConverteStringParaData("yyyyMMdd");

            var dataEHoraDoArquivo = _headerDoArquivo.FinalPeridoVenda.ConverteStringParaData("yyyyMMdd");

            // NumeroRvRo is the batch number cut to at most nine significant digits.
            var numeroRo = ObterNumeroRo(comprovante.NumeroLote);

            // The NSU fills the CV number, document number, summary id and transaction id alike.
            // The product code is the brand without leading zeros followed by the trimmed product,
            // so "01" and "C" give "1C".
            var transacao = new TransacaoDeCartao()
            {
                // Controles
                TipoDeConciliacao = TipoDeConciliacao.Vendas,
                TipoDeOperacao = ObterTipoDeOperacao(comprovante.StatusVenda, comprovante.Produto, comprovante.NrParcelas),
                // Campos de Relacionamento
                Operadora = comprovante.Operadora.Trim().PadLeft(3, '0'),
                NumeroFilial = comprovante.NumeroPv.Trim().TrimStart('0'),
                Bandeira = comprovante.Bandeira.Trim().TrimStart('0'),
                // Campos complementares
                NumeroRvRo = numeroRo,
                DataRvRo = dateTime,
                BancoCredito = comprovante.Banco,
                AgenciaCredito = comprovante.Agencia,
                ContaCredito = comprovante.ContaCorrente,
                DataTransacaoCv = comprovante.DataTransacao.ConverteStringParaData("yyyyMMdd"),
                NumeroCv = comprovante.NumeroNsu.Trim(),
                NumeroDocNsu = comprovante.NumeroNsu.Trim(),
                DataProcessamento = dataEHoraDoArquivo,
                ValorVenda = valorDeVenda,
                ValorTaxaDeDesconto = parcelaValorLiqParcela1,
                ValorLiquido = parcelaValorLiqDemaisParcelas,
                PercentualTaxaDeDesconto = valorTxDeAdm,
                DataVencimento = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                DataDebitoCredito = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                StatusTransacao = comprovante.StatusVenda,
                NumeroAutorizacao = comprovante.Autorizacao.Trim(),
                NumeroDoCartao = comprovante.NumeroDoCartao,
                Produto = comprovante.Bandeira?.Trim().TrimStart('0') + comprovante.Produto?.Trim(),
                TipoDeCaptura = string.Empty,
                TipoDeTransacao = string.Empty,
                NumeroDaParacelaRv = numeroDaParcelaDoTotalCv.ToString("00"),
                HoraDaTransacaoCv = comprovante.HoraTransacao,
                NumeroDoTerminalCv = string.Empty,
                NumeroDoBilhete1 = string.Empty,
                NumeroDeParcelas = numeroDaParcela,
                ResumoId = comprovante.NumeroNsu.Trim(),
                TransacaoId = comprovante.NumeroNsu.Trim(),
                ValorLiquidoParcela1 = parcelaValorBrutoParcela1,
                ValorLiquidoDemaisParcelas = parcelaValorLiqDemaisParcelas,
                NumeroPedido = string.Empty,
                Tid = string.Empty,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Arquivo
            };

            // When the header date comes back as DateTime.MinValue, the transaction date is used
            // for both processing and batch dates.
            if (transacao.DataProcessamento == DateTime.MinValue)
            {
                transacao.DataProcessamento = transacao.DataTransacaoCv;
                transacao.DataRvRo = transacao.DataTransacaoCv;
            }

            if (transacao.TipoDeOperacao == TipoDeOperacao.Financeira)
            {
                transacao.DataDebitoCredito = transacao.DataProcessamento;
            }

            FormatarParcelasDaTransacaoResumo(transacao);

            // The list can be empty only if NumeroDeParcelas were below 1, which the defaulting
            // above prevents. The gap lands on the last installment, or on the only one when there
            // is a single installment, where the gap is still 0.
            var lastOrDefault = transacao.Parcelas.LastOrDefault();
            if (lastOrDefault == null)
                return transacao;

            lastOrDefault.ValorParcela += diferenaDoCalculo;
            
            return transacao;
        }

        /// <summary>
        /// Builds a sales transaction from a type 4 record that describes one installment of a
        /// sale, producing exactly one installment entry.
        /// </summary>
        private TransacaoDeCartao ObterTransacaoVenda(EExtrato4DetalheVendaV64 comprovante)
        {
            // With NrParcelas zero the installment index is 1; otherwise it is the record's own
            // NumeroDaParcela, whatever value the file carries, including 0.
            var numeroDaParcela = comprovante.NrParcelas.To<int>() == 0 ? 1.To<int>() : comprovante.NumeroDaParcela.To<int>();

            // For a cash sale (NrParcelas 0 or 1) the net is the gross minus the percentage fee,
            // so VendaBruta 200.00 at TaxaAdministracao 2.5 gives 200.00 - 5.00 = 195.00.
            // Installment sales use the record's installment net directly.
            var parcelaValorLiqParcela1 = Convert.ToInt32(comprovante.NrParcelas) <= 1
                ? comprovante.VendaBruta - comprovante.VendaBruta * comprovante.TaxaAdministracao / 100
                : comprovante.ValorLiquidoParcela;

            var numeroDaParcelaDoTotalCv = Convert.ToInt32(comprovante.NrParcelas) == 0 ? 1.To<int>() : Convert.ToInt32(comprovante.NrParcelas);

            var valorTxDeAdm = comprovante.TaxaAdministracao;
            
            // Fee as a money amount: 5.00 in the cash example above, or installment gross minus
            // installment net for installment sales.
            var parcelaValorBrutoTotalCv = numeroDaParcelaDoTotalCv == 1
                ? comprovante.VendaBruta * comprovante.TaxaAdministracao / 100
                : comprovante.ValorBrutoParcela - comprovante.ValorLiquidoParcela;

            var dateTime = _headerDoArquivo.FinalPeridoVenda.ConverteStringParaData("yyyyMMdd");

            var dataEHoraDoArquivo = _headerDoArquivo.FinalPeridoVenda.ConverteStringParaData("yyyyMMdd");

            var numeroRo = ObterNumeroRo(comprovante.NumeroLote);

            // The record's net goes to ValorLiquidoDemaisParcelas for any index of 1 or more, and
            // to ValorLiquidoParcela1 only for index 1. FormatarParcelasDaTransacao therefore
            // picks the same amount either way, and an index of 0 leaves both at 0.
            var transacao = new TransacaoDeCartao()
            {
                // Controles
                TipoDeConciliacao = TipoDeConciliacao.Vendas,
                TipoDeOperacao = ObterTipoDeOperacao(comprovante.StatusVenda, comprovante.Produto, comprovante.NrParcelas),
                // Campos de Relacionamento
                Operadora = comprovante.Operadora.Trim().PadLeft(3, '0'),
                NumeroFilial = comprovante.NumeroPv.Trim().TrimStart('0'),
                Bandeira = comprovante.Bandeira.Trim().TrimStart('0'),
                // Campos complementares
                NumeroRvRo = numeroRo,
                DataRvRo = dateTime,
                BancoCredito = comprovante.Banco,
                AgenciaCredito = comprovante.Agencia,
                ContaCredito = comprovante.ContaCorrente,
                DataTransacaoCv = comprovante.DataTransacao.ConverteStringParaData("yyyyMMdd"),
                NumeroCv = comprovante.NumeroNsu.Trim(),
                NumeroDocNsu = comprovante.NumeroNsu.Trim(),
                DataProcessamento = dataEHoraDoArquivo,
                ValorVenda = comprovante.VendaBruta,
                ValorTaxaDeDesconto = parcelaValorBrutoTotalCv,
                ValorLiquido = parcelaValorLiqParcela1,
                PercentualTaxaDeDesconto = valorTxDeAdm,
                DataVencimento = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                DataDebitoCredito = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                StatusTransacao = comprovante.StatusVenda,
                NumeroAutorizacao = comprovante.Autorizacao.Trim(),
                NumeroDoCartao = comprovante.NumeroDoCartao,
                Produto = comprovante.Bandeira?.Trim().TrimStart('0') + comprovante.Produto?.Trim(),
                TipoDeCaptura = string.Empty,
                TipoDeTransacao = string.Empty,
                NumeroDaParacelaRv = numeroDaParcela.ToString("00"),
                HoraDaTransacaoCv = comprovante.HoraTransacao,
                NumeroDoTerminalCv = string.Empty,
                NumeroDoBilhete1 = string.Empty,
                NumeroDeParcelas = numeroDaParcelaDoTotalCv,
                ResumoId = comprovante.NumeroNsu.Trim(),
                TransacaoId = comprovante.NumeroNsu.Trim(),
                ValorLiquidoParcela1 = numeroDaParcela == 1 ? parcelaValorLiqParcela1 : 0,
                ValorLiquidoDemaisParcelas = numeroDaParcela >= 1 ? parcelaValorLiqParcela1 : 0,
                NumeroPedido = string.Empty,
                Tid = string.Empty,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Arquivo
            };

            if (transacao.DataProcessamento == DateTime.MinValue)
            {
                transacao.DataProcessamento = transacao.DataTransacaoCv;
                transacao.DataRvRo = transacao.DataTransacaoCv;
            }

            if (transacao.TipoDeOperacao == TipoDeOperacao.Financeira)
            {
                transacao.DataDebitoCredito = transacao.DataProcessamento;
            }

            FormatarParcelasDaTransacao(transacao);

            return transacao;
        }


        /// <summary>
        /// Strips leading zeros and keeps the last nine characters, so "000001234567890" becomes
        /// "1234567890" and then "234567890". An all-zero batch number yields an empty string.
        /// </summary>
        private static string ObterNumeroRo(string numeroLote)
        {
            var numeroRo = numeroLote.TrimStart('0');
            
            numeroRo = numeroRo.Length > 9 ? numeroRo.Substring(numeroRo.Length - 9, 9) : numeroRo;

            return numeroRo;
        }

        /// <summary>
        /// Builds a settlement transaction from a type 5 payment record. Unlike the sale builder,
        /// the fee arrives as an amount and the percentage is derived from it.
        /// </summary>
        private TransacaoDeCartao ObterTransacaoPagamento(EExtrato5PagamentoV64 comprovante)
        {
            var numeroDaParcela =
                comprovante.NrParcelas.To<int>() == 0 ? 1.To<int>() : comprovante.NumeroDaParcela.To<int>();
            // Cash payments (NrParcelas 0 or 1) take gross minus the fee amount as net;
            // installment payments use the record's installment net.
            var parcelaValorLiqParcela1 = Convert.ToInt32(comprovante.NrParcelas) <= 1
                ? comprovante.VendaBruta - comprovante.ValorTaxaAdministracao
                : comprovante.ValorLiquidoParcela;
            var numeroDaParcelaDoTotalCv =
                Convert.ToInt32(comprovante.NrParcelas) == 0 ? 1.To<int>() : Convert.ToInt32(comprovante.NrParcelas);
            // The percentage is taken over the net, not the gross: gross 100.00 with fee 2.00
            // gives net 98.00 and 2.00 / 98.00 * 100 ≈ 2.0408. A net of 0 makes this decimal
            // division throw DivideByZeroException.
            var valorTxDeAdm = comprovante.ValorTaxaAdministracao / parcelaValorLiqParcela1 * 100;

            var parcelaValorBrutoTotalCv = comprovante.ValorTaxaAdministracao;

            var dateTime = _headerDoArquivo.FinalPeridoVenda.ConverteStringParaData("yyyyMMdd");
            var dataEHoraDoArquivo = _headerDoArquivo.FinalPeridoVenda.ConverteStringParaData("yyyyMMdd");
            
            var numeroRo = ObterNumeroRo(comprovante.NumeroLote);

            var transacao = new TransacaoDeCartao()
            {
                // Controles
                TipoDeConciliacao = TipoDeConciliacao.IDCRed,
                TipoDeOperacao = ObterTipoDeOperacaoPag(comprovante),
                // Campos de Relacionamento
                Operadora = comprovante.Operadora.Trim().PadLeft(3, '0'),
                NumeroFilial = comprovante.NumeroPv.Trim().TrimStart('0'),
                Bandeira = comprovante.Bandeira.Trim().TrimStart('0'),
                // Campos complementares
                NumeroRvRo = numeroRo,
                DataRvRo = dateTime,
                BancoCredito = comprovante.Banco,
                AgenciaCredito = comprovante.Agencia,
                ContaCredito = comprovante.ContaCorrente,
                DataTransacaoCv = comprovante.DataTransacao.ConverteStringParaData("yyyyMMdd"),
                NumeroCv = comprovante.NumeroNsu.Trim(),
                NumeroDocNsu = comprovante.NumeroNsu.Trim(),
                DataProcessamento = dataEHoraDoArquivo,
                ValorVenda = comprovante.VendaBruta,
                ValorTaxaDeDesconto = parcelaValorBrutoTotalCv,
                ValorLiquido = parcelaValorLiqParcela1,
                PercentualTaxaDeDesconto = valorTxDeAdm,
                DataVencimento = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                DataDebitoCredito = comprovante.DataDeCredito.ConverteStringParaData("yyyyMMdd"),
                StatusTransacao = comprovante.StatusPag,
                NumeroAutorizacao = comprovante.Autorizacao.Trim(),
                NumeroDoCartao = string.Empty,
                Produto = comprovante.Bandeira?.Trim().TrimStart('0') + comprovante.Produto?.Trim(),
                TipoDeCaptura = string.Empty,
                TipoDeTransacao = string.Empty,
                NumeroDaParacelaRv = numeroDaParcela.ToString("00"),
                HoraDaTransacaoCv = comprovante.HoraTransacao,
                NumeroDoTerminalCv = string.Empty,
                NumeroDoBilhete1 = string.Empty,
                NumeroDeParcelas = numeroDaParcelaDoTotalCv,
                ResumoId = comprovante.NumeroNsu.Trim(),
                TransacaoId = comprovante.NumeroNsu.Trim(),
                ValorLiquidoParcela1 = numeroDaParcela == 1 ? parcelaValorLiqParcela1 : 0,
                ValorLiquidoDemaisParcelas = numeroDaParcela >= 1 ? parcelaValorLiqParcela1 : 0,
                NumeroPedido = string.Empty,
                Tid = string.Empty,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Arquivo
            };

            if (transacao.DataProcessamento == DateTime.MinValue)
            {
                transacao.DataProcessamento = transacao.DataTransacaoCv;
                transacao.DataRvRo = transacao.DataTransacaoCv;
            }
            // After the MinValue fallback, a processing date later than a present debit/credit
            // date is pulled back to that date, so processing never falls after settlement.
            if (transacao.DataProcessamento > transacao.DataDebitoCredito && transacao.DataDebitoCredito != null)
            {
                transacao.DataProcessamento = transacao.DataDebitoCredito.To<DateTime>();
            }
            // Payments classified as Financeira then settle on that adjusted processing date.
            if (transacao.TipoDeOperacao == TipoDeOperacao.Financeira)
            {
                transacao.DataDebitoCredito = transacao.DataProcessamento;
            }

            FormatarParcelasDaTransacao(transacao);

            return transacao;
        }

        /// <summary>
        /// Classifies a payment by its trimmed status and product, where only product "C" counts as
        /// debit. PRE gives CreditoAntecipadoPreDatado for non-debit; for debit it gives
        /// CreditoAVista when NrParcelas is above 0 and DebitoAVista otherwise. ANT always gives
        /// Antecipacao. PAG and any other status give DebitoParcelado for debit and Financeira
        /// otherwise.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoPag(EExtrato5PagamentoV64 comprovante)
        {
            var produtosDebito = new List<string> { "C" };
            switch (comprovante.StatusPag.Trim())
            {
                case "PRE":
                    {
                        return !produtosDebito.Contains(comprovante.Produto.Trim()) ? TipoDeOperacao.CreditoAntecipadoPreDatado : (comprovante.NrParcelas.To<int>() > 0 ? TipoDeOperacao.CreditoAVista : TipoDeOperacao.DebitoAVista);
                    }

                case "PAG":
                    {
                        return produtosDebito.Contains(comprovante.Produto.Trim()) ? TipoDeOperacao.DebitoParcelado : TipoDeOperacao.Financeira;
                    }

                case "ANT":
                {
                    return TipoDeOperacao.Antecipacao;
                }

                default:
                    {
                        return produtosDebito.Contains(comprovante.Produto.Trim()) ? TipoDeOperacao.DebitoParcelado : TipoDeOperacao.Financeira;
                    }
            }
        }

        /// <summary>
        /// Gives the transaction a single installment. Index 1 takes ValorLiquidoParcela1, and any
        /// other index, including 0, takes ValorLiquidoDemaisParcelas. An index of 0 is numbered
        /// "01" but still keeps the other value.
        /// </summary>
        private static void FormatarParcelasDaTransacao(TransacaoDeCartao transacao)
        {
            var numeroDaParcelaDoTotalRv = transacao.NumeroDaParacelaRv.To<int>();
            decimal valorLiquidoParcela;
            switch (numeroDaParcelaDoTotalRv)
            {
                case 1:
                    valorLiquidoParcela = transacao.ValorLiquidoParcela1;
                    break;
                default:
                    valorLiquidoParcela = transacao.ValorLiquidoDemaisParcelas;
                    break;
            }
            transacao.Parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    NumeroParcela = numeroDaParcelaDoTotalRv == 0 ? 1.To<int>().ToString("00") : numeroDaParcelaDoTotalRv.ToString("00"),
                    NumeroCartao = transacao.NumeroDoCartao,
                    DataVencimento = transacao.DataVencimento,
                    NumeroAutorizacao = transacao.NumeroAutorizacao,
                    StatusCredito = transacao.StatusTransacao,
                    ValorParcela = valorLiquidoParcela
                }
            };
        }

        /// <summary>
        /// Builds installments 01 up to NumeroDeParcelas in order, the first with
        /// ValorLiquidoParcela1 and the rest with ValorLiquidoDemaisParcelas; three installments
        /// are numbered "01", "02" and "03". A count of 0 or less leaves the list empty.
        /// </summary>
        private static void FormatarParcelasDaTransacaoResumo(TransacaoDeCartao transacao)
        {
            int numeroDaParcelaDoTotalRv = 1;
            var parcelasDoLayout = new List<TransacaoDeCartaoParcela>();

            while (numeroDaParcelaDoTotalRv <= transacao.NumeroDeParcelas)
            {
                decimal valorLiquidoParcela;
                switch (numeroDaParcelaDoTotalRv)
                {
                    case 1:
                        valorLiquidoParcela = transacao.ValorLiquidoParcela1;
                        break;
                    default:
                        valorLiquidoParcela = transacao.ValorLiquidoDemaisParcelas;
                        break;
                }

                var parcela = new TransacaoDeCartaoParcela
                {
                    NumeroParcela = numeroDaParcelaDoTotalRv.ToString("00"),
                    NumeroCartao = transacao.NumeroDoCartao,
                    DataVencimento = transacao.DataVencimento,
                    NumeroAutorizacao = transacao.NumeroAutorizacao,
                    StatusCredito = transacao.StatusTransacao,
                    ValorParcela = valorLiquidoParcela
                };
                parcelasDoLayout.Add(parcela);
                numeroDaParcelaDoTotalRv++;
            }

            transacao.Parcelas = parcelasDoLayout;
        }

        /// <summary>
        /// Sale status "04" makes the sale Glosada whatever the product. Otherwise a product other
        /// than "C" gives CreditoAntecipadoPreDatado, and "C" gives CreditoAVista when the
        /// installment count is above 0 and DebitoAVista when it is 0.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacao(string statusVenda, string produto, string parcelas)
        {
            var produtosDebito = new List<string> { "C" };
            switch (statusVenda.Trim())
            {
                case "04":
                    {
                        return TipoDeOperacao.Glosada;
                    }

                default:
                    {
                        return !produtosDebito.Contains(produto.Trim()) ? TipoDeOperacao.CreditoAntecipadoPreDatado : parcelas.To<int>() > 0 ? TipoDeOperacao.CreditoAVista : TipoDeOperacao.DebitoAVista;
                    }
            }
        }

        /// <summary>
        /// Copies layout code, operator, file name and reconciliation type from the layout, even
        /// when the file has no header. The first header record found becomes _headerDoArquivo, and
        /// its period end sets the file date, falling back to DataArquivo when that comes back as
        /// DateTime.MinValue. Without a header the file date keeps whatever value it already had.
        /// The processing type is always Vendas.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            _headerDoArquivo = (EExtrato0HeaderV64)(listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(EExtrato0HeaderV64)));
            if (_headerDoArquivo != null)
            {
                ConciliacaoDeCartao.DataEHoraDoArquivo = _headerDoArquivo.FinalPeridoVenda.ConverteStringParaData("yyyyMMdd");
                if (ConciliacaoDeCartao.DataEHoraDoArquivo == DateTime.MinValue)
                {
                    ConciliacaoDeCartao.DataEHoraDoArquivo = _headerDoArquivo.DataArquivo;
                }
            }

            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Vendas;
        }
    }
}
