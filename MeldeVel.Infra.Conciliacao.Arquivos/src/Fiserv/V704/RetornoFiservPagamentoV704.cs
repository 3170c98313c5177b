/*
 * Reads a comma-separated card payment return file and turns it into one card reconciliation that
 * holds a flat list of card transactions. The record engine classifies every line by its
 * three-digit prefix through CustomRecordSelector. ConvertaListaDeRegistrosEmTransacaoCartao then
 * takes the parsed record array and copies layout and file header data into the shared
 * ConciliacaoDeCartao. Next it pairs each summary record with the detail records that share its
 * keys, and maps every pair, plus each standalone adjustment, to a TransacaoDeCartao. The header
 * step must run before the transaction builders, because they read the operator code it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704.Pagamento;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V704
{
    #region Retorno Fiserv V.704
    /// <summary>
    /// A reader for one file layout. The layout object set in the constructor supplies the code,
    /// description, operator and reconciliation type that the selector's error message and the
    /// header step read.
    /// </summary>
    public class RetornoFiservPagamentoV704 :
         BaseLeitorDeArquivosConciliacaoDeCartao
    {
        #region Contructors

        public RetornoFiservPagamentoV704()
        {
            // Both CustomRecordSelector's exception text and ObtemHeaderDaConciliacao read members
            // of this layout object.
            LayoutDeConciliacaoDeCartao = new LayoutFiservPagamentoV704();
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Holds the first file header found by the most recent ObtemHeaderDaConciliacao call, or
        /// null when that array had none. It is overwritten on each call and read only inside that
        /// method.
        /// </summary>
        private FiservHeaderArquivoV704 _headerDoArquivo;

        #endregion

        #region Fluent Methods

        /// <summary>
        /// Builds the multi-record engine with CustomRecordSelector as the per-line type chooser.
        /// Each type the selector can return appears in this list, so the engine can parse the line
        /// into that class.
        /// </summary>
        protected override MultiRecordEngine
          CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                new RecordTypeSelector(CustomRecordSelector),
                typeof(FiservHeaderArquivoV704),
                typeof(FiservHeaderMatrizV704),
                typeof(FiservResumoOrdemPagamentoDebitoV704),
                typeof(FiservDetalhamentoOrdemPagamentoDebitoV704),
                typeof(FiservResumoOrdemPagamentoCreditoV704),
                typeof(FiservDetalhamentoOrdemPagamentoCreditoV704),
                typeof(FiservResumoOrdemPagamentoCreditoParceladoV704),
                typeof(FiservDetalhamentoOrdemPagamentoCreditoParceladoV704),
                typeof(FiservResumoAceleracaoParcelas),
                typeof(FiservDetalheAceleracaoDeParcelas),
                typeof(FiservResumoOperacoesEntreContasV704),
                typeof(FiservDetalhamentoMovimentoEntreContasV704),
                typeof(FiservPagamentosValoresSuspensosV704),
                typeof(FiservTrailerMatrizPagamentoV704),
                typeof(FiservTrailerArquivoPagamentoV704),
                typeof(FiservAjustesProgramadosV704),
                typeof(FiservResumoPagamentoAntecipacoesV704),
                typeof(FiservDetalhamentoPagamentoAntecipacoesV704),
                typeof(FiservSolicitacaoComprovanteChargebackV704),
                typeof(FiservTrailerAntecipacoesV704)

            );
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Chooses the record class for one raw line. Double quotes are removed from a local copy
        /// only, so a quoted line such as "022",... still matches the prefix 022, while the engine
        /// keeps its own line. Headers are tried first, then summaries and details, then trailers.
        /// Because every prefix is distinct, the order only changes how many checks run, not the
        /// result.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine,
       string recordString)
        {
            recordString = recordString.Replace("\"", "");

            if (ValidaHeaders(recordString,
                out Type headerEnum)) return headerEnum;

            if (ValidaDetalhes(recordString,
              out Type detailEnum)) return detailEnum;

            if (ValidaTrailer(recordString,
              out Type trailEnum)) return trailEnum;

            // Any unknown prefix ends the read here. This includes a code written without its
            // trailing comma, such as a line holding only 022. The message names the layout code
            // and description.
            throw new Exception("Arquivo incompatível com o Layout [" +
      LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " +
      LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]!");
        }

        /// <summary>
        /// Recognizes the file header (000,) and the matriz header (101,). Otherwise it sets type
        /// to null and returns false, so the selector moves on to the next group.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(FiservHeaderArquivoV704);
                return true;
            }


            if (SeForHeaderMatriz(recordString))
            {
                type = typeof(FiservHeaderMatrizV704);
                return true;
            }

            type = null;

            return false;
        }

        /// <summary>
        /// Tests the summary prefixes 020, 022, 024, 028 and 033 first, then the detail prefixes
        /// 021, 023, 025, 029 and 034, then 027, 031 and 032. The first match sets type1 and
        /// returns true. With no match, type1 is null and the result is false.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForResumoPagamentoDebito(recordString))
            {
                type1 = typeof(FiservResumoOrdemPagamentoDebitoV704);
                return true;
            }

            if (SeForResumoPagamentoCredito(recordString))
            {
                type1 = typeof(FiservResumoOrdemPagamentoCreditoV704);
                return true;
            }

            if (SeForResumoPagamentoCreditoParcelado(recordString))
            {
                type1 = typeof(FiservResumoOrdemPagamentoCreditoParceladoV704);
                return true;
            }

            if (SeForResumoPagamentoEntreContas(recordString))
            {
                type1 = typeof(FiservResumoOperacoesEntreContasV704);
                return true;
            }

            if (SeForResumoPagamentoAntecipacoes(recordString))
            {
                type1 = typeof(FiservResumoPagamentoAntecipacoesV704);
                return true;
            }

            if (SeForDetalhamentoDebito(recordString))
            {
                type1 = typeof(FiservDetalhamentoOrdemPagamentoDebitoV704);
                return true;
            }

            if (SeForDetalhamentoCredito(recordString))
            {
                type1 = typeof(FiservDetalhamentoOrdemPagamentoCreditoV704);
                return true;
            }

            if (SeForDetalhamentoCreditoParcelado(recordString))
            {
                type1 = typeof(FiservDetalhamentoOrdemPagamentoCreditoParceladoV704);
                return true;
            }

            if (SeForDetalhamentoEntreContas(recordString))
            {
                type1 = typeof(FiservDetalhamentoMovimentoEntreContasV704);
                return true;
            }

            if (SeForDetalhamentoAntecipacoes(recordString))
            {
                type1 = typeof(FiservDetalhamentoPagamentoAntecipacoesV704);
                return true;
            }

            if (SeForPagamentoSuspenso(recordString))
            {
                type1 = typeof(FiservPagamentosValoresSuspensosV704);
                return true;
            }

            if (SeForAjusteProgramado(recordString))
            {
                type1 = typeof(FiservAjustesProgramadosV704);
                return true;
            }

            if (SeForComprovanteChargeback(recordString))
            {
                type1 = typeof(FiservSolicitacaoComprovanteChargebackV704);
                return true;
            }            

            type1 = null;

            return false;
        }

        /// <summary>
        /// Recognizes the file trailer 999, the matriz trailer 201 and prefix 200, which maps to
        /// FiservTrailerAntecipacoesV704.
        /// </summary>
        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeForTrailerArquivo(recordString))
            {
                typef = typeof(FiservTrailerArquivoPagamentoV704);
                return true;
            }

            if (SeForTrailerMatriz(recordString))
            {
                typef = typeof(FiservTrailerMatrizPagamentoV704);
                return true;
            }

            if (SeForTrailerAntecipacoes(recordString))
            {
                typef = typeof(FiservTrailerAntecipacoesV704);
                return true;
            }


            typef = null;

            return false;
        }

        #region Fluent Methods

        /// <summary>
        /// Each predicate below matches a three-digit code followed by its comma separator. So
        /// "0001," or "00," is not a file header, and a leading space also prevents a match.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("000,");
        }

        private static bool SeForHeaderMatriz(string recordString)
        {
            return recordString.StartsWith("101,");
        }

        private static bool SeForResumoPagamentoDebito(string recordString)
        {
            return recordString.StartsWith("020,");
        }

        private static bool SeForResumoPagamentoCredito(string recordString)
        {
            return recordString.StartsWith("022,");
        }

        private static bool SeForResumoPagamentoCreditoParcelado(string
recordString)
        {
            return recordString.StartsWith("024,");
        }
        private static bool SeForResumoPagamentoEntreContas(string
          recordString)
        {
            return recordString.StartsWith("028,");
        }

        private static bool SeForResumoPagamentoAntecipacoes(string
          recordString)
        {
            return recordString.StartsWith("033,");
        }

        private static bool SeForDetalhamentoDebito(string recordString)
        {
            return recordString.StartsWith("021,");
        }

        private static bool SeForDetalhamentoCredito(string recordString)
        {
            return recordString.StartsWith("023,");
        }

        private static bool SeForDetalhamentoCreditoParcelado(string
recordString)
        {
            return recordString.StartsWith("025,");
        }

        private static bool SeForDetalhamentoEntreContas(string
          recordString)
        {
            return recordString.StartsWith("029,");
        }

        private static bool SeForPagamentoSuspenso(string recordString)
        {
            return recordString.StartsWith("027,");
        }

        private static bool SeForAjusteProgramado(string recordString)
        {
            return recordString.StartsWith("031,");
        }

        private static bool SeForComprovanteChargeback(string
          recordString)
        {
            return recordString.StartsWith("032,");
        }
        private static bool SeForDetalhamentoAntecipacoes(string
        recordString)
        {
            return recordString.StartsWith("034,");
        }

        private static bool SeForTrailerArquivo(string recordString)
        {
            return recordString.StartsWith("999,");
        }

        private static bool SeForTrailerAntecipacoes(string recordString)
        {
            return recordString.StartsWith("200,");
        }

        private static bool SeForTrailerMatriz(string recordString)
        {
            return recordString.StartsWith("201,");
        }

        #endregion

        /// <summary>
        /// Clears the shared transaction list first, so a reused reader does not carry transactions
        /// over from an earlier file. It then fills header data and builds the transactions. The
        /// header step must come first because every transaction builder copies
        /// ConciliacaoDeCartao.Operadora, which that step sets. The method returns the shared
        /// ConciliacaoDeCartao instance itself.
        /// </summary>
        protected override IConciliacaoCartao
          ConvertaListaDeRegistrosEmTransacaoCartao(object[]
            listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }

        #region Tratamento de Transações

        /// <summary>
        /// Appends transactions in a fixed order: single credit, debit, installment credit,
        /// inter-account movements, then scheduled adjustments. The other record kinds the selector
        /// accepts (headers, trailers, 027, 032, 033 and 034 records) are not turned into
        /// transactions here.
        /// </summary>
        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            PreencherTransacoesComprovanteVendaCredito(listaDeRegistrosDoArquivoDeRetorno);
            PreencherTransacoesComprovanteVendaDebito(listaDeRegistrosDoArquivoDeRetorno);
            PreencherTransacoesComprovanteVendaCreditoParcelado(listaDeRegistrosDoArquivoDeRetorno);
            PreencherTransacoesComprovanteMovimentoEntreContas(listaDeRegistrosDoArquivoDeRetorno);
            PreencherAjustesProgramados(listaDeRegistrosDoArquivoDeRetorno);
        }

        /// <summary>
        /// Pairs each credit summary (022) with the credit details (023) that share both OCDOC and
        /// DataDoPagamento, and appends one transaction per pair. A detail with no matching summary
        /// produces nothing. A detail that matches two summaries with equal keys is appended once
        /// for each of them.
        /// </summary>
        private void PreencherTransacoesComprovanteVendaCredito(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // The filter uses exact type equality, so only records parsed as this exact class
            // qualify, not subclasses. The query is lazy and is evaluated when the loop begins.
            var resumosDeVendas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(FiservResumoOrdemPagamentoCreditoV704)).
                  Cast<FiservResumoOrdemPagamentoCreditoV704>();

            foreach (var registroResumoDeVenda in resumosDeVendas)
            {
                // The detail list is rebuilt from the whole array for every summary, so each
                // summary scans all records again.
                List<FiservDetalhamentoOrdemPagamentoCreditoV704>
         transacoesDebitoIxdalio = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(FiservDetalhamentoOrdemPagamentoCreditoV704)).
             Cast<FiservDetalhamentoOrdemPagamentoCreditoV704>().
             ToList();

                var vendasDoComprovante = transacoesDebitoIxdalio.
                    Where(x =>
           x.OCDOC == registroResumoDeVenda.OCDOC && x.DataDoPagamento == registroResumoDeVenda.DataDoPagamento)
             .ToList();

                foreach (var transacao in vendasDoComprovante)
                {
                    var detalheVenda = ObterDetalheDaVendaDaTransacaoDeVendaCredito(transacao, registroResumoDeVenda
);

                    // When the detail carries no client code, the first acquirer contract is used
                    // instead. For example, contracts ["A", "B"] give "A", and a null or empty
                    // contract list gives an empty string.
                    if (string.IsNullOrEmpty(detalheVenda.NumeroFilial))
                    {

                        detalheVenda.NumeroFilial = ConciliacaoDeCartao?.ContratosAdquirente?.FirstOrDefault() ?? string.Empty;
                    }

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheVenda);
                }
            }
        }

        /// <summary>
        /// Uses the same pairing as the credit method, for debit summaries (020) and debit details
        /// (021), keyed on OCDOC and DataDoPagamento. It applies the same fallback for an empty
        /// branch code.
        /// </summary>
        private void PreencherTransacoesComprovanteVendaDebito(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var resumosDeVendas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(FiservResumoOrdemPagamentoDebitoV704)).
                  Cast<FiservResumoOrdemPagamentoDebitoV704>();

            foreach (var registroResumoDeVenda in resumosDeVendas)
            {
                List<FiservDetalhamentoOrdemPagamentoDebitoV704>
                   transacoesDebitoIxdalio = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(FiservDetalhamentoOrdemPagamentoDebitoV704)).
                   Cast<FiservDetalhamentoOrdemPagamentoDebitoV704>().
                   ToList();

                var vendasDoComprovante = transacoesDebitoIxdalio.Where(x =>
                 x.OCDOC == registroResumoDeVenda.OCDOC && x.DataDoPagamento == registroResumoDeVenda.DataDoPagamento)
                   .ToList();

                foreach (var transacao in vendasDoComprovante)
                {
                    var detalheVenda = ObterDetalheDaVendaDaTransacaoDeVendaDebito(transacao,
                    registroResumoDeVenda);

                    if (string.IsNullOrEmpty(detalheVenda.NumeroFilial))
                    {

                        detalheVenda.NumeroFilial = ConciliacaoDeCartao?.ContratosAdquirente?.FirstOrDefault() ?? string.Empty;
                    }

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheVenda);
                }
            }
        }

        /// <summary>
        /// Uses the same pairing for installment summaries (024) and installment details (025).
        /// Each 025 line yields its own transaction, and that transaction holds a single
        /// installment entry.
        /// </summary>
        private void PreencherTransacoesComprovanteVendaCreditoParcelado(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var resumosDeVendas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(FiservResumoOrdemPagamentoCreditoParceladoV704)).
                  Cast<FiservResumoOrdemPagamentoCreditoParceladoV704>();

            foreach (var registroResumoDeVenda in resumosDeVendas)
            {
                List<FiservDetalhamentoOrdemPagamentoCreditoParceladoV704>
                 transacoesDebitoIxdalio = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(FiservDetalhamentoOrdemPagamentoCreditoParceladoV704)).
                 Cast<FiservDetalhamentoOrdemPagamentoCreditoParceladoV704>().
                 ToList();

                var vendasDoComprovante = transacoesDebitoIxdalio.
                    Where(x =>
           x.OCDOC == registroResumoDeVenda.OCDOC && x.DataDoPagamento == registroResumoDeVenda.DataDoPagamento).ToList();

                foreach (var transacao in vendasDoComprovante)
                {
                    var detalheVenda = ObterDetalheDaVendaDaTransacaoDeVendaCreditoParcelado(transacao,
                    registroResumoDeVenda);

                    if (string.IsNullOrEmpty(detalheVenda.NumeroFilial))
                    {

                        detalheVenda.NumeroFilial = ConciliacaoDeCartao?.ContratosAdquirente?.FirstOrDefault() ?? string.Empty;
                    }

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheVenda);
                }
            }
        }

        /// <summary>
        /// Pairs inter-account summaries (028) with details (029) on a different key: the detail's
        /// NumeroDoResumoDeVenda must equal the summary's ResumoDePagamento, and DataDoPagamento
        /// must also be equal.
        /// </summary>
        private void PreencherTransacoesComprovanteMovimentoEntreContas(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var resumosDeVendas = listaDeRegistrosDoArquivoDeRetorno.Where(
               x => x.GetType() == typeof(FiservResumoOperacoesEntreContasV704)).
               Cast<FiservResumoOperacoesEntreContasV704>();

            foreach (var registroResumoDeVenda in resumosDeVendas)
            {
                List<FiservDetalhamentoMovimentoEntreContasV704>
                transacoesDebitoIxdalio = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(FiservDetalhamentoMovimentoEntreContasV704)).
                Cast<FiservDetalhamentoMovimentoEntreContasV704>().
                ToList();

                var vendasDoComprovante = transacoesDebitoIxdalio.
                    Where(x =>
                    x.NumeroDoResumoDeVenda == registroResumoDeVenda.ResumoDePagamento &&
                    x.DataDoPagamento == registroResumoDeVenda.DataDoPagamento).ToList();

                foreach (var transacao in vendasDoComprovante)
                {
                    var detalheVenda = ObterDetalheDaVendaDaTransacaoDeMovimentoEntreContas(transacao, registroResumoDeVenda);

                    if (string.IsNullOrEmpty(detalheVenda.NumeroFilial))
                    {

                        detalheVenda.NumeroFilial = ConciliacaoDeCartao?.ContratosAdquirente?.FirstOrDefault() ?? string.Empty;
                    }

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheVenda);
                }
            }
        }

        /// <summary>
        /// Scheduled adjustments (031) need no summary: each record becomes one transaction
        /// directly. The same empty-branch fallback to the first acquirer contract applies.
        /// </summary>
        private void PreencherAjustesProgramados(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var transacoesAjusteProgramadas = listaDeRegistrosDoArquivoDeRetorno.Where(
            x => x.GetType() == typeof(FiservAjustesProgramadosV704)).
            Cast<FiservAjustesProgramadosV704>().ToList();

            foreach (var transacaoAjuste in transacoesAjusteProgramadas)
            {
                var transacao = ObterTransacaoAjusteProgramado(transacaoAjuste);

                if (string.IsNullOrEmpty(transacao.NumeroFilial))
                {

                    transacao.NumeroFilial = ConciliacaoDeCartao?.ContratosAdquirente?.FirstOrDefault() ?? string.Empty;
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        /// <summary>
        /// Uses one date for all six date fields: DataDaTransacao when it is non-empty, otherwise
        /// DataDoPagamento, parsed strictly as ddMMyyyy with the invariant culture. ParseExact
        /// throws if the chosen text has any other length or form, and the exception leaves this
        /// method and the adjustment loop. TipoDeSolicitacao fills both TipoDeAjuste and
        /// MotivoAjuste. The receipt number fills both TransacaoId and NumeroCv.
        /// </summary>
        private TransacaoDeCartao
            ObterTransacaoAjusteProgramado(FiservAjustesProgramadosV704 transacao)
        {
            var data = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.DataDaTransacao) ?
                    transacao.DataDaTransacao : transacao.DataDoPagamento, "ddMMyyyy",
                  System.Globalization.CultureInfo.InvariantCulture);

            var transacaoDetalhada = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Transacional,
                TipoDeOperacao = ObterTipoDeOperacaoAjuste(transacao.TipoDeTransacao),
                Operadora = ConciliacaoDeCartao.Operadora,
                TransacaoId = transacao.NrDoComprovanteDeVenda,
                DescricaoMotivoAjuste = transacao.DescricaoDoTipoDaTransacao,
                TipoDeAjuste = transacao.TipoDeSolicitacao,
                MotivoAjuste = transacao.TipoDeSolicitacao,
                NumeroCv = transacao.NrDoComprovanteDeVenda,
                ValorVenda = transacao.ValorBrutoDoAjuste.ToDecimal(2),
                DataCotacaoDoDolar = data,
                DataTransacaoCv = data,
                DataRvRo = data,
                DataDebitoCredito = data,
                DataVencimento = data,
                DataProcessamento = data,
                NumeroDoCartao = transacao.NumeroDoCartao,
                NumeroFilial = transacao.CodigoDoCliente,
                ValorAjuste = transacao.ValorAjustado.ToDecimal(2),
                NumeroDeParcelas = transacao.TotalDeParcelas.To<int>(),
                NumeroAutorizacao = transacao.CodigoDeAutorizacao,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoUnicoDoCliente
            };

            return transacaoDetalhada;
        }

        /// <summary>
        /// "C" maps to a reversal. Every other value, including null, an empty string or lowercase
        /// "c", maps to a credit sale.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoAjuste(string tipoOperacao)
        {
            return tipoOperacao == "C" ? TipoDeOperacao.Estorno : TipoDeOperacao.VendaCredito;
        }

        /// <summary>
        /// Maps a credit detail and its summary. Bank, branch and account come from the summary,
        /// and so do the credit date and the processing date (the summary's generation date). Card,
        /// amounts, authorization and branch code come from the detail. The fee percentage is fee
        /// over gross times 100, rounded to two places and made positive; for example, converted
        /// fee -2.50 on gross 100.00 gives 2.50. A converted gross of zero makes the decimal
        /// division throw DivideByZeroException.
        /// </summary>
        private TransacaoDeCartao
            ObterDetalheDaVendaDaTransacaoDeVendaCredito(FiservDetalhamentoOrdemPagamentoCreditoV704 transacao,
            FiservResumoOrdemPagamentoCreditoV704 registroResumoDeVenda)
        {
            // decimal.Round without a mode uses banker's rounding. So a ratio of exactly 1.125
            // percent becomes 1.12, while 1.135 becomes 1.14.
            var taxaDesconto = Math.Abs(decimal.Round(transacao.ValorTaxaEImpostosROC.ToDecimal(2) /
                               transacao.ValorBrutoROC.ToDecimal(2) * 100, 2));

            // The fallback to DataDoPagamento happens only when DataDaTransacao is null or empty.
            // A whitespace-only value counts as present and makes ParseExact throw.
            var data = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.DataDaTransacao) ?
                    transacao.DataDaTransacao : transacao.DataDoPagamento, "ddMMyyyy",
                  System.Globalization.CultureInfo.InvariantCulture);

            var transacaoDetalhada = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Transacional,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.BandeiraDoCartao,
                NumeroRvRo = transacao.NroDoResumoDeVenda.Substring(0, 6),
                DataRvRo = data,
                ResumoId = transacao.NroDoResumoDeVenda.ToString(),
                TransacaoId = transacao.NrDoComprovanteDeVenda,
                AgenciaCredito = registroResumoDeVenda.Agencia,
                BancoCredito = registroResumoDeVenda.Banco,
                ContaCredito = registroResumoDeVenda.Conta,
                DataDebitoCredito =
                        registroResumoDeVenda.DataDoPagamento.ConverteStringParaData(),
                NumeroCv = transacao.NrDoComprovanteDeVenda,
                ValorVenda = transacao.ValorBrutoROC.ToDecimal(2),
                ValorLiquido = transacao.ValorLiquidoROC.ToDecimal(2),
                NumeroAutorizacao = transacao.CodigoDeAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.BandeiraDoCartao,
                TipoDeCaptura = transacao.TipoDeTransacao,
                Parcelas = ObterParcelaVendaCredito(registroResumoDeVenda, transacao),
                HoraDaTransacaoCv = transacao.HorarioDaCriacaoDaTransacao,
                DataCotacaoDoDolar = data,
                DataTransacaoCv = data,
                NumeroDeParcelas = 1,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoUnicoDoCliente,
                NumeroFilial = transacao.CodigoDoCliente,
                TipoDeOperacao = ObterTipoDeOperacao(transacao.TipoDePagamento, transacao.TipoDeRegistro),
                DataProcessamento = registroResumoDeVenda.DataDaGeracaoDaTransacao.ConverteStringParaData(),
                DataVencimento = transacao.DataDoPagamento.ConverteStringParaData(),
                ValorTaxaDeDesconto = transacao.ValorTaxaEImpostosROC.ToDecimal(2),
                PercentualTaxaDeDesconto = taxaDesconto
            };

            return transacaoDetalhada;
        }

        /// <summary>
        /// Maps a debit detail and its summary like the credit mapper, with these differences.
        /// DataRvRo is converted from DataDaTransacao alone, without the fallback used for data.
        /// The account comes from the detail, while bank and branch come from the summary. NumeroCv
        /// is the client control number rather than the receipt number. No installment list is
        /// attached.
        /// </summary>
        private TransacaoDeCartao
           ObterDetalheDaVendaDaTransacaoDeVendaDebito(FiservDetalhamentoOrdemPagamentoDebitoV704 transacao,
           FiservResumoOrdemPagamentoDebitoV704 registroResumoDeVenda)
        {
            var taxaDesconto = Math.Abs(decimal.Round(transacao.ValorTaxaEImpostosROC.ToDecimal(2) / transacao.ValorBrutoROC.ToDecimal(2) * 100, 2));

            var data = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.DataDaTransacao) ?
                      transacao.DataDaTransacao : transacao.DataDoPagamento, "ddMMyyyy",
                     System.Globalization.CultureInfo.InvariantCulture);

            var transacaoDetalhada = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Transacional,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.BandeiraDoCartao,
                NumeroRvRo = transacao.NroDoResumoDeVenda.Substring(0, 6),
                DataRvRo = transacao.DataDaTransacao.ConverteStringParaData(),
                ResumoId = transacao.NroDoResumoDeVenda.ToString(),
                TransacaoId = transacao.NrDoComprovanteDeVenda,
                AgenciaCredito = registroResumoDeVenda.Agencia,
                BancoCredito = registroResumoDeVenda.Banco,
                ContaCredito = transacao.Conta,
                DataDebitoCredito =
                        registroResumoDeVenda.DataDoPagamento.ConverteStringParaData(),
                NumeroCv = transacao.NumeroDeControleDoCliente,
                ValorVenda = transacao.ValorBrutoROC.ToDecimal(2),
                ValorLiquido = transacao.ValorLiquidoROC.ToDecimal(2),
                NumeroAutorizacao = transacao.CodigoDeAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.BandeiraDoCartao,
                TipoDeCaptura = transacao.TipoDeTransacao,
                HoraDaTransacaoCv = transacao.HorarioDaCriacaoDaTransacao,
                NumeroDeParcelas = 1,
                DataTransacaoCv = data,
                DataCotacaoDoDolar = data,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoUnicoDoCliente,
                NumeroFilial = transacao.CodigoDoCliente,
                TipoDeOperacao = ObterTipoDeOperacao(transacao.TipoDePagamento, transacao.TipoDeRegistro),
                DataProcessamento = registroResumoDeVenda.DataDaGeracaoDaTransacao.ConverteStringParaData(),
                DataVencimento = transacao.DataDoPagamento.ConverteStringParaData(),
                ValorTaxaDeDesconto = transacao.ValorTaxaEImpostosROC.ToDecimal(2),
                PercentualTaxaDeDesconto = taxaDesconto
            };

            return transacaoDetalhada;
        }

        /// <summary>
        /// Differs from the single credit mapper in four ways. DataProcessamento uses the
        /// transaction date instead of the summary's generation date. NumeroDeParcelas comes from
        /// the detail's total installments. The installment entry carries the detail's own
        /// installment number and payment status. NumeroFilial comes from the centralizing payment
        /// code.
        /// </summary>
        private TransacaoDeCartao
            ObterDetalheDaVendaDaTransacaoDeVendaCreditoParcelado(FiservDetalhamentoOrdemPagamentoCreditoParceladoV704 transacao,
            FiservResumoOrdemPagamentoCreditoParceladoV704 registroResumoDeVenda)
        {
            var taxaDesconto = Math.Abs(decimal.Round(transacao.ValorTaxaEImpostosROC.ToDecimal(2) / transacao.ValorBrutoROC.ToDecimal(2) * 100, 2));

            var data = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.DataDaTransacao) ?
                    transacao.DataDaTransacao : transacao.DataDoPagamento, "ddMMyyyy",
                  System.Globalization.CultureInfo.InvariantCulture);

            var transacaoDetalhada = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Transacional,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.BandeiraDoCartao,
                NumeroRvRo = transacao.NroDoResumoDeVenda.Substring(0, 6),
                ResumoId = transacao.NroDoResumoDeVenda.ToString(),
                DataProcessamento = data,
                TransacaoId = transacao.NrDoComprovanteDeVenda,
                AgenciaCredito = registroResumoDeVenda.Agencia,
                BancoCredito = registroResumoDeVenda.Banco,
                ContaCredito = registroResumoDeVenda.Conta,
                NumeroCv = transacao.NrDoComprovanteDeVenda,
                ValorVenda = transacao.ValorBrutoROC.ToDecimal(2),
                ValorTaxaDeDesconto = transacao.ValorTaxaEImpostosROC.ToDecimal(2),
                PercentualTaxaDeDesconto = taxaDesconto,
                ValorLiquido = transacao.ValorLiquidoROC.ToDecimal(2),
                NumeroAutorizacao = transacao.CodigoDeAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.BandeiraDoCartao,
                TipoDeCaptura = transacao.TipoDeTransacao,
                Parcelas = ObterParcelaVendaCreditoParcelado(transacao),
                NumeroDeParcelas = transacao.TotalParcelas.To<int>(),
                HoraDaTransacaoCv = transacao.HorarioDaCriacaoDaTransacao,
                DataCotacaoDoDolar = data,
                DataTransacaoCv = data,
                DataDebitoCredito =
                        registroResumoDeVenda.DataDoPagamento.ConverteStringParaData(),
                DataVencimento = transacao.DataDoPagamento.ConverteStringParaData(),
                DataRvRo = data,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoUnicoDoCliente,
                NumeroFilial = transacao.CodigoDaCentralizadoraPagto,
                TipoDeOperacao = ObterTipoDeOperacao(transacao.TipoDePagamento, transacao.TipoDeRegistro)
            };

            return transacaoDetalhada;
        }

        /// <summary>
        /// Maps an inter-account detail. Unlike the other mappers, it sets no bank, branch,
        /// account, processing date or due date. Produto comes from the brand product field, and
        /// NumeroFilial comes from the client control number. From the summary, only the payment
        /// date is read.
        /// </summary>
        private TransacaoDeCartao
         ObterDetalheDaVendaDaTransacaoDeMovimentoEntreContas(FiservDetalhamentoMovimentoEntreContasV704 transacao,
         FiservResumoOperacoesEntreContasV704 registroResumoDeVenda)
        {
            var taxaDesconto = Math.Abs(decimal.Round(transacao.ValorTaxaEImpostosROC.ToDecimal(2) / transacao.ValorBrutoROC.ToDecimal(2) * 100, 2));

            var data = DateTime.ParseExact(!string.IsNullOrEmpty(transacao.DataDaTransacao) ?
                 transacao.DataDaTransacao : transacao.DataDoPagamento, "ddMMyyyy",
                System.Globalization.CultureInfo.InvariantCulture);

            var transacaoDetalhada = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Transacional,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.BandeiraDoCartao,
                NumeroRvRo = transacao.NumeroDoResumoDeVenda.Substring(0, 6),
                ResumoId = transacao.NumeroDoResumoDeVenda.ToString(),
                TransacaoId = transacao.NrDoComprovanteDeVenda,
                DataDebitoCredito =
                        registroResumoDeVenda.DataDoPagamento.ConverteStringParaData(),
                NumeroCv = transacao.NrDoComprovanteDeVenda,
                ValorVenda = transacao.ValorBrutoROC.ToDecimal(2),
                ValorLiquido = transacao.ValorLiquidoROC.ToDecimal(2),
                DataTransacaoCv = data,
                DataCotacaoDoDolar = data,
                DataRvRo = data,
                NumeroAutorizacao = transacao.CodigoDeAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.ProdutoDaBandeira,
                TipoDeCaptura = transacao.TipoDaTransacao,
                HoraDaTransacaoCv = transacao.HorarioDaTransacao,
                NumeroDeParcelas = 1,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoUnicoDoCliente,
                TipoDeOperacao = ObterTipoDeOperacao(transacao.TipoDePagamento, transacao.TipoDeRegistro),
                NumeroFilial = transacao.NumeroDeControleDoCliente,
                ValorTaxaDeDesconto = transacao.ValorTaxaEImpostosROC.ToDecimal(2),
                PercentualTaxaDeDesconto = taxaDesconto
            };

            return transacaoDetalhada;
        }

        /// <summary>
        /// Returns a one-element list: installment "01", valued at the detail's net amount, with
        /// the detail's authorization code and card number.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelaVendaCredito(FiservResumoOrdemPagamentoCreditoV704 registroResumoDeVenda, FiservDetalhamentoOrdemPagamentoCreditoV704 transacao)
        {
            var parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    // decimal.One formatted with "00" yields the text "01".
                    NumeroParcela = decimal.One.ToString("00"),
                    ValorParcela = transacao.ValorLiquidoROC.ToDecimal(2),
                    NumeroAutorizacao = transacao.CodigoDeAutorizacao,
                    NumeroCartao = transacao.NumeroDoCartao,
                },
            };

            return parcelas;
        }

        /// <summary>
        /// Also returns a single entry. The installment number is copied as text straight from the
        /// detail, so its padding is whatever the file holds.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelaVendaCreditoParcelado(FiservDetalhamentoOrdemPagamentoCreditoParceladoV704 transacao)
        {
            var parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    NumeroParcela = transacao.NrParcelaComprovante,
                    ValorParcela = transacao.ValorLiquidoROC.ToDecimal(2),
                    NumeroAutorizacao = transacao.CodigoDeAutorizacao,
                    NumeroCartao = transacao.NumeroDoCartao,
                    StatusCredito = transacao.StatusDePagamento,
                },
            };

            return parcelas;
        }

        /// <summary>
        /// Decides the operation first from the payment type, then from the record code. If the
        /// payment type converts to 6 or 8 the result is a credit sale, and 5 or 7 gives a
        /// reversal. Otherwise the record code decides: "021" gives an immediate debit sale, "023"
        /// or "025" an immediate credit sale, and anything else, such as the inter-account code
        /// "029", gives Invalida.
        /// </summary>
        private static TipoDeOperacao ObterTipoDeOperacao(string tipoPagamento, string tipoRegistro)
        {
            if (!string.IsNullOrEmpty(tipoPagamento))
            {
                // Keeps only the text before the first '-', trimmed, so "06 - text" becomes "06".
                // A value with no '-' is kept whole apart from trimming, and a leading '-' leaves
                // an empty first part.
                tipoPagamento = tipoPagamento.Split('-')[0].Trim();
            }

            switch (tipoPagamento.To<int>())
            {
                case 6:
                case 8:
                    return TipoDeOperacao.VendaCredito;
                case 5:
                case 7:
                    return TipoDeOperacao.Estorno;
                default:
                    break;
            }

            switch (tipoRegistro)
            {
                case "021":
                    return TipoDeOperacao.VendaDebitoAvista;
                case "023":
                case "025":
                    return TipoDeOperacao.VendaCreditoAvista;
                default:
                    return TipoDeOperacao.Invalida;
            }
        }

        #endregion

        #region Tratamento de Header

        /// <summary>
        /// Copies the layout code, operator, file name and reconciliation type into the shared
        /// reconciliation, then looks for the first file header record (000). If several headers
        /// exist, only the first one counts.
        /// </summary>
        private void ObtemHeaderDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao =
                       LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora =
                       LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao =
                LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            // The cast cannot fail: FirstOrDefault returns either null or an object whose exact
            // type was just checked.
            _headerDoArquivo = (FiservHeaderArquivoV704)listaDeRegistrosDoArquivoDeRetorno.
                             FirstOrDefault(x => x.GetType() == typeof(FiservHeaderArquivoV704));

            // When the file has no header, DataEHoraDoArquivo and TipoDeProcessamentoEnum keep
            // whatever values they already had.
            if (_headerDoArquivo != null)
            {
                // The processing timestamp is read with an explicit yyyyMMddHHmmss format. The
                // transaction mappers call ConverteStringParaData without a format.
                ConciliacaoDeCartao.DataEHoraDoArquivo =
                    _headerDoArquivo.DataProcessamento.
                    ConverteStringParaData("yyyyMMddHHmmss");

                ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Online;
            }
        }

        #endregion

        #endregion
    }
    #endregion
}
