/*
 * Turns the lines of a card settlement return file into one card reconciliation object. A
 * FileHelpers multi-record engine reads each line, and CustomRecordSelector picks its record class
 * from the numeric code before the first comma. ConvertaListaDeRegistrosEmTransacaoCartao clears
 * the shared ConciliacaoDeCartao transaction list and fills the header data first. It then appends
 * one TransacaoDeCartao per record of kinds 05, 08, 09, 11, 18, 19 and 30, in that order. Records
 * 01, 13 and 17 do not become transactions themselves; they are looked up to add bank account, Tid
 * and order number to the 05 and 11 entries.
 */
using FileHelpers;

using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    /// <summary>
    /// Gives the base reader the EEVD layout, a record engine and a conversion to transactions
    /// through its two overrides.
    /// </summary>
    public class RetornoRedeCardEevd : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// Trimmed value of Eevd30Estorno.TipoDeEstorno that marks a partial reversal.
        /// ObterTipoDeOperacaoDoEstorno maps every other value, null included, to a total
        /// cancellation.
        /// </summary>
        private const string TipoDeEstornoParcial = "1";

        /// <summary>
        /// The layout set here supplies the code, description, operator and reconciliation type.
        /// The error message in CustomRecordSelector and ObtemHeaderDaConciliacao both read them.
        /// </summary>
        public RetornoRedeCardEevd()
        {
            LayoutDeConciliacaoDeCartao = new LayoutRedeCardEevd();
        }

        /// <summary>
        /// Lists every record class the selector can return. When a new record code is added, its
        /// prefix check and its type in this list have to be added together so the engine can build
        /// it.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(CustomRecordSelector, typeof(Eevd00HeaderDoArquivo),
                typeof(Eevd01ResumoDeVendas),
                typeof(Eevd02TotalPontoVenda),
                typeof(Eevd03TotalMatriz),
                typeof(Eevd04TotalArquivo),
                typeof(Eevd05DetalheComprovanteVenda),
                typeof(Eevd08DesagendamentoPreDatado),
                typeof(Eevd09TransacaoPreDatadaLiquidada),
                typeof(Eevd11AjusteNet),
                typeof(Eevd17AjusteNetEc),
                typeof(Eevd18TransacaoNegociadaLiquidadaDebito),
                typeof(Eevd13DetalheComprovanteVendaEc),
                typeof(Eevd19TransacaoIc),
                typeof(Eevd30Estorno));
        }

        /// <summary>
        /// The engine calls this for each line. Header checks run first, then detail records, then
        /// totals, and the first match decides the class. A line whose start matches none of the
        /// prefixes is not skipped: it aborts the whole read with an exception that names the
        /// layout.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var typeHeader)) return typeHeader;

            if (ValidaDetalhes(recordString, out var typeDetail)) return typeDetail;

            if (ValidaTrailer(recordString, out var typeTrailer)) return typeTrailer;

            throw new Exception($"Arquivo incompatível com o Layout [{LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]!");
        }

        /// <summary>
        /// Each Valida method uses the same idiom. The assignment inside null != (...) sets the out
        /// parameter; a real type makes it return true, and assigning null makes it return false.
        /// The caller gets both the answer and the type from one expression.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString)) return null != (type = typeof(Eevd00HeaderDoArquivo));

            return null != (type = null);
        }

        /// <summary>
        /// Every prefix includes the trailing comma, so "01," cannot match a "011," line. Because
        /// of that, the order of these checks does not let one shadow another.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForResumoDeVenda(recordString)) return null != (type1 = typeof(Eevd01ResumoDeVendas));

            if (SeForDetalheDoComprovanteDeVenda(recordString)) return null != (type1 = typeof(Eevd05DetalheComprovanteVenda));

            if (SeForDesagendamentoPreDatado(recordString)) return null != (type1 = typeof(Eevd08DesagendamentoPreDatado));

            if (SeForTransacaoPreDatadaLiquidada(recordString)) return null != (type1 = typeof(Eevd09TransacaoPreDatadaLiquidada));

            if (SeForAjusteNet(recordString)) return null != (type1 = typeof(Eevd11AjusteNet));

            if (SeForDetalheDoComprovanteDeVendaEc(recordString)) return null != (type1 = typeof(Eevd13DetalheComprovanteVendaEc));

            if (SeForAjustesNetEc(recordString)) return null != (type1 = typeof(Eevd17AjusteNetEc));

            if (SeForTransacaoNegociadaLiquidadaDebito(recordString)) return null != (type1 = typeof(Eevd18TransacaoNegociadaLiquidadaDebito));

            if (SeForTransacaoIc(recordString)) return null != (type1 = typeof(Eevd19TransacaoIc));

            if (SeForEstorno(recordString)) return null != (type1 = typeof(Eevd30Estorno));

            return null != (type1 = null);
        }

        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeForTotalDoPv(recordString)) return null != (typef = typeof(Eevd02TotalPontoVenda));

            if (SeForTotalDaMatriz(recordString)) return null != (typef = typeof(Eevd03TotalMatriz));

            if (SeForTotalDoArquivo(recordString)) return null != (typef = typeof(Eevd04TotalArquivo));

            return null != (typef = null);
        }

        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("00,");
        }

        private static bool SeForResumoDeVenda(string recordString)
        {
            return recordString.StartsWith("01,");
        }

        private static bool SeForTotalDoPv(string recordString)
        {
            return recordString.StartsWith("02,");
        }

        private static bool SeForTotalDaMatriz(string recordString)
        {
            return recordString.StartsWith("03,");
        }

        private static bool SeForTotalDoArquivo(string recordString)
        {
            return recordString.StartsWith("04,");
        }

        private static bool SeForDetalheDoComprovanteDeVenda(string recordString)
        {
            return recordString.StartsWith("05,");
        }

        private static bool SeForDesagendamentoPreDatado(string recordString)
        {
            return recordString.StartsWith("08,");
        }

        private static bool SeForTransacaoPreDatadaLiquidada(string recordString)
        {
            return recordString.StartsWith("09,");
        }

        /// <summary>
        /// Codes 11, 13, 17, 18, 19 and 30 are accepted with or without a leading zero, so both
        /// "011," and "11," select Eevd11AjusteNet. Codes 00 to 09 are matched only in their
        /// two-digit form.
        /// </summary>
        private static bool SeForAjusteNet(string recordString)
        {
            return recordString.StartsWith("011,") || recordString.StartsWith("11,");
        }

        private static bool SeForDetalheDoComprovanteDeVendaEc(string recordString)
        {
            return recordString.StartsWith("013,") || recordString.StartsWith("13,");
        }

        private static bool SeForAjustesNetEc(string recordString)
        {
            return recordString.StartsWith("017,") || recordString.StartsWith("17,");
        }

        private static bool SeForTransacaoNegociadaLiquidadaDebito(string recordString)
        {
            return recordString.StartsWith("018,") || recordString.StartsWith("18,");
        }

        private static bool SeForTransacaoIc(string recordString)
        {
            return recordString.StartsWith("019,") || recordString.StartsWith("19,");
        }

        private static bool SeForEstorno(string recordString)
        {
            return recordString.StartsWith("030,") || recordString.StartsWith("30,");
        }

        /// <summary>
        /// Clearing first keeps transactions from an earlier call on the same reader out of the
        /// result. The header step must run before the transaction steps, because every transaction
        /// copies ConciliacaoDeCartao.Operadora, which ObtemHeaderDaConciliacao sets.
        /// </summary>
        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();
            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }

        /// <summary>
        /// Each step filters the full record array by exact runtime type and appends to the shared
        /// list. The output is therefore grouped by record kind in this order, not in the order the
        /// lines appear in the file.
        /// </summary>
        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ObterTransacao05DetalheDaVenda(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao08AjusteDesagendamento(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao09LiquidacaoTransacaoPre(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao11AjusteNet(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao18LiquidacaoDebitoNegociado(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao19TransacoesIc(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao30Estorno(listaDeRegistrosDoArquivoDeRetorno);
        }

        /// <summary>
        /// Every 30 line becomes its own transaction. Reversals are not linked here to any 01 or 05
        /// record.
        /// </summary>
        private void ObterTransacao30Estorno(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // GetType() equality matches only the exact class, so an instance of a subclass of
            // Eevd30Estorno would not be selected.
            var registroEstornos = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd30Estorno)).Cast<Eevd30Estorno>();
            foreach (var estorno in registroEstornos)
            {
                ConciliacaoDeCartao.TransacaoDeCartao.Add(ObterDetalheDoEstorno(estorno));
            }
        }

        /// <summary>
        /// The reversal is filed as a sale-side reconciliation with no summary, so NumeroRvRo and
        /// ResumoId are "0". Its own reversal NSU becomes TransacaoId. The original sale's NSU
        /// fills both NumeroCv and NumeroDocNsu, or the reversal NSU does when the original is
        /// blank or all zeros. The reversal amount goes into sale, net and cancellation values
        /// alike, and the brand fills both Bandeira and Produto.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDoEstorno(Eevd30Estorno estorno)
        {
            var transacaoId = ObterNumeroDoComprovanteDoEstorno(estorno);
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.VENDA,
                TipoDeOperacao = ObterTipoDeOperacaoDoEstorno(estorno),
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = estorno.Bandeira?.Trim(),
                Produto = estorno.Bandeira?.Trim(),
                NumeroFilial = estorno.NumeroDoPv?.Trim(),
                NumeroRvRo = decimal.Zero.ToString(),
                ResumoId = decimal.Zero.ToString(),
                TransacaoId = estorno.NumeroDoNsuEstorno?.Trim(),
                NumeroCv = transacaoId,
                NumeroDocNsu = transacaoId,
                DataRvRo = estorno.DataDoEstorno,
                DataProcessamento = estorno.DataDoEstorno,
                DataTransacaoCv = estorno.DataDaVendaOriginal,
                HoraDaTransacaoCv = estorno.HoraDaVendaOriginal?.Trim(),
                NumeroDoCartao = estorno.NumeroDoCartao?.Trim(),
                NumeroDoTerminalCv = estorno.NumeroDoTerminal?.Trim(),
                Tid = ObterTidDoEstorno(estorno),
                NumeroPedido = estorno.NumeroDoPedido?.Trim(),
                ValorVenda = estorno.ValorDoEstorno,
                ValorLiquido = estorno.ValorDoEstorno,
                ValorCancelamento = estorno.ValorDoEstorno,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.AVULSO
            };
            return transacaoDeCartao;
        }

        private static TipoDeOperacao ObterTipoDeOperacaoDoEstorno(Eevd30Estorno estorno)
        {
            // A TipoDeEstorno of " 1 " trims to "1" and gives CANCELAMENTO_PARCIAL. A value of
            // "2", an empty string or null all give CANCELAMENTO_TOTAL.
            return estorno.TipoDeEstorno?.Trim() == TipoDeEstornoParcial ? TipoDeOperacao.CANCELAMENTO_PARCIAL : TipoDeOperacao.CANCELAMENTO_TOTAL;
        }

        private static string ObterNumeroDoComprovanteDoEstorno(Eevd30Estorno estorno)
        {
            // If NumeroDoNsuOriginal is "000000", it counts as not informed and the reversal's own
            // NSU is used instead. A value such as "000123" is kept after trimming, with its
            // leading zeros.
            return EhCampoNumericoNaoInformado(estorno.NumeroDoNsuOriginal) ? estorno.NumeroDoNsuEstorno?.Trim() : estorno.NumeroDoNsuOriginal.Trim();
        }

        private static string ObterTidDoEstorno(Eevd30Estorno estorno)
        {
            // A Tid that is blank or all zeros becomes null instead of a string of zeros.
            return EhCampoNumericoNaoInformado(estorno.Tid) ? null : estorno.Tid.Trim();
        }

        private static bool EhCampoNumericoNaoInformado(string valor)
        {
            // Trims spaces, strips leading zeros, and treats an empty remainder as not informed.
            // Null, "", "   " and "0000" all return true. " 0070 " leaves "70" and returns false.
            return string.IsNullOrEmpty(valor?.Trim().TrimStart('0'));
        }

        private void ObterTransacao19TransacoesIc(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // IC records are converted one for one, with no lookup in other record kinds.
            var transacoesIc = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd19TransacaoIc)).Cast<Eevd19TransacaoIc>();

            foreach (var transacao in transacoesIc)
            {
                var transacaoDeCartao = ObterDetalheTransacoesIc(transacao);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// The RV number is used as summary, resumo and transaction id, the NSU becomes the
        /// document number, and ValorPlus is both gross and net value. DataRv fills the summary and
        /// transaction dates, and DataTransacaoCvNsu fills the debit/credit and processing dates.
        /// IdentificadoNaBaixaPor is MDR here, unlike the AVULSO used for 05, 08, 09, 11 and 30
        /// records.
        /// </summary>
        private TransacaoDeCartao ObterDetalheTransacoesIc(Eevd19TransacaoIc transacao)
        {
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.VENDA,
                TipoDeOperacao = TipoDeOperacao.IC,
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroRvRo = transacao.NumeroRv,
                ResumoId = transacao.NumeroRv,
                TransacaoId = transacao.NumeroRv,
                NumeroDocNsu = transacao.NumeroNsu,
                DataRvRo = transacao.DataRv.ConverteStringParaData(),
                DataDebitoCredito = transacao.DataTransacaoCvNsu.ConverteStringParaData(),
                DataTransacaoCv = transacao.DataRv.ConverteStringParaData(),
                DataProcessamento = transacao.DataTransacaoCvNsu.ConverteStringParaData(),
                ValorVenda = transacao.ValorPlus,
                ValorLiquido = transacao.ValorPlus,
                NumeroFilial = transacao.NumeroPv,
                NumeroDeParcelas = 1,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.MDR,
                TipoDeTransacao = transacao.ModoDeEntradaCartao,
            };
            return transacaoDeCartao;
        }

        /// <summary>
        /// Each unscheduling record becomes an AJUSTE. The CV number serves as transaction id, CV
        /// and NSU. The gross CV value is the sale, the cancelled amount is the cancellation, and
        /// the new credit value is the adjustment amount. The cancellation reason is stored as
        /// TipoDeAjuste, and the credit date is both processing and debit/credit date.
        /// </summary>
        private void ObterTransacao08AjusteDesagendamento(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            var eevd08RegistroDesagendamentoPreData = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd08DesagendamentoPreDatado)).Cast<Eevd08DesagendamentoPreDatado>();

            foreach (var desagendamento in eevd08RegistroDesagendamentoPreData)
            {
                var desagendamentoTransacao = new TransacaoDeCartao
                {
                    NumeroFilial = desagendamento.NumeroDaFilial,
                    TipoDeConciliacao = TipoDeConciliacao.VENDA,
                    TipoDeOperacao = TipoDeOperacao.AJUSTE,
                    Operadora = ConciliacaoDeCartao.Operadora,
                    ResumoId = desagendamento.NumeroRv.ToString(),
                    TransacaoId = desagendamento.NumeroCv,
                    NumeroRvRo = desagendamento.NumeroRv.ToString(),
                    DataTransacaoCv = desagendamento.DataDoCv,
                    NumeroCv = desagendamento.NumeroCv,
                    DataProcessamento = desagendamento.DataDoCredito,
                    ValorVenda = desagendamento.ValorBrutoCv,
                    ValorCancelamento = desagendamento.ValorCancelado,
                    ValorAjuste = desagendamento.NovoValorDoCredito,
                    TipoDeTransacao = desagendamento.TipoDeTransacao,
                    DataDebitoCredito = desagendamento.DataDoCredito,
                    NumeroDocNsu = desagendamento.NumeroCv,
                    TipoDeAjuste = desagendamento.MotivoCancelamento,
                    NumeroDeParcelas = 0,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.AVULSO,
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(desagendamentoTransacao);
            }
        }

        private void ObterTransacao09LiquidacaoTransacaoPre(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            // Pre-dated liquidations are turned into transactions one for one, with no lookup in
            // 01 summaries.
            var eevd09RegistrosTransacaoPreLiquidada = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd09TransacaoPreDatadaLiquidada)).Cast<Eevd09TransacaoPreDatadaLiquidada>();

            foreach (var transacao in eevd09RegistrosTransacaoPreLiquidada)
            {
                // The NSU fills RV, CV, authorization, transaction id and document number alike.
                // The transaction date fills the RV and CV dates, and the liquidation date fills
                // the processing and debit/credit dates. Unlike the 05 mapping, the discount
                // percentage is not rounded, so discount 1 on gross 30 gives 3.333…. Installment
                // and status are fixed at "01", and the movement is marked as a credit.
                var transacaoPre = new TransacaoDeCartao
                {
                    NumeroFilial = transacao.NumeroDaFilial,
                    TipoDeConciliacao = TipoDeConciliacao.VENDA,
                    TipoDeOperacao = TipoDeOperacao.LIQUIDACAO,
                    NumeroRvRo = transacao.NumeroNsu,
                    DataRvRo = transacao.DataTransacao,
                    Operadora = ConciliacaoDeCartao.Operadora,
                    DataTransacaoCv = transacao.DataTransacao,
                    NumeroCv = transacao.NumeroNsu,
                    NumeroAutorizacao = transacao.NumeroNsu,
                    TransacaoId = transacao.NumeroNsu,
                    DataProcessamento = transacao.DataLiquidacao,
                    ValorVenda = transacao.ValorBruto,
                    ValorTaxaDeDesconto = transacao.ValorDesconto,
                    PercentualTaxaDeDesconto = (transacao.ValorDesconto / transacao.ValorBruto) * 100,
                    ValorLiquido = transacao.ValorLiquidado,
                    DataDebitoCredito = transacao.DataLiquidacao,
                    Bandeira = transacao.Bandeira,
                    Produto = transacao.Bandeira,
                    NumeroDocNsu = transacao.NumeroNsu,
                    DataVencimento = transacao.DataVencimento,
                    NumeroDeParcelas = 0,
                    NumeroDaParacelaRv = decimal.One.ToString("00"),
                    StatusTransacao = decimal.One.ToString("00"),
                    NaturezaDoMovimento = TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.AVULSO
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoPre);
            }
        }

        /// <summary>
        /// For each 11 adjustment, a matching 01 summary supplies bank, agency and account, and a
        /// matching 17 e-commerce record supplies Tid and order number. When either match is
        /// missing, those fields keep the values ObterDetalheDaVendaDoAjusteNet gave them.
        /// </summary>
        private void ObterTransacao11AjusteNet(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var registroDeAjusteNetEc = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd11AjusteNet)).Cast<Eevd11AjusteNet>();

            foreach (var transacao in registroDeAjusteNetEc)
            {
                var ajusteNetEc = ObterDetalheDaVendaDoAjusteNet(transacao);

                // The date comparison is textual. DataDoResumoDevenda is formatted as two-digit
                // day, two-digit month and four-digit year with no separators, so DataRvOriginal
                // must be in that same form to match. If several summaries qualify, the first one
                // is used.
                var resumoDeVenda = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd01ResumoDeVendas))
                                        .Cast<Eevd01ResumoDeVendas>()
                                        .FirstOrDefault(rv => rv.NumeroRv == transacao.NumeroRv && rv.DataDoResumoDevenda.ToString("ddMMyyyy") == transacao.DataRvOriginal);
                if (resumoDeVenda != null)
                {
                    ajusteNetEc.BancoCredito = resumoDeVenda.Banco;
                    ajusteNetEc.AgenciaCredito = resumoDeVenda.Agencia;
                    ajusteNetEc.ContaCredito = resumoDeVenda.ContaCorrente;
                }

                // The 17 record counts only when original RV, original PV, NSU and card number are
                // all equal. When several qualify, only the first match is used.
                var ajustesNetECs = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd17AjusteNetEc))
                                        .Cast<Eevd17AjusteNetEc>();
                var ajusteNetEcTransacaoCorrespondente = ajustesNetECs.FirstOrDefault(x => x.NumeroRvOriginal == transacao.NumeroRv && x.NumeroDoPvOriginal == transacao.NumeroPvOriginal && x.NumeroNsu == transacao.NumeroNsu && x.NumeroDoCartao == transacao.NumeroDoCartao);
                if (ajusteNetEcTransacaoCorrespondente != null)
                {
                    ajusteNetEc.Tid = ajusteNetEcTransacaoCorrespondente.Tid;
                    ajusteNetEc.NumeroPedido = ajusteNetEcTransacaoCorrespondente.NumeroDoPedido;
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(ajusteNetEc);
            }
        }

        /// <summary>
        /// Every net adjustment is recorded as a total cancellation, with the adjustment value also
        /// used as the cancellation value and ValorTotalDebito used as the sale value. When the
        /// adjusted RV number is null or empty, NumeroRvRo becomes "0", but NumeroRvAjustado still
        /// receives the raw value. DataCarta is parsed and then rewritten as day/month/year text,
        /// where the slash in the format stands for the current culture's date separator.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaDoAjusteNet(Eevd11AjusteNet transacao)
        {
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.VENDA,
                TipoDeOperacao = TipoDeOperacao.CANCELAMENTO_TOTAL,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.BandeiraRvOrigem,
                Produto = transacao.BandeiraRvOrigem,
                NumeroRvRo = string.IsNullOrEmpty(transacao.NumerpDoRvAjustado) ? decimal.Zero.ToString() : transacao.NumerpDoRvAjustado,
                DataRvRo = transacao.DataDoAjuste,
                DataDebitoCredito = transacao.DataDoCredito.ConverteStringParaData(),
                DataTransacaoCv = transacao.DataDaTransacaoCv.ConverteStringParaData(),
                ResumoId = transacao.NumeroRv.ToString(),
                TransacaoId = transacao.NumeroNsu,
                NumeroCv = transacao.NumeroNsu,
                NumeroDocNsu = transacao.NumeroNsu,
                DataProcessamento = transacao.DataDoAjuste,
                ValorAjuste = transacao.ValorDoAjuste,
                MotivoAjuste = transacao.MotivoDoAjuste,
                NaturezaDoMovimento = transacao.NaturezaDebito,
                ValorVenda = transacao.ValorTotalDebito,
                NumeroAutorizacao = transacao.NumeroAutorizacao,
                NumeroCarta = transacao.NumeroReferenciaCarta,
                DataCarta = transacao.DataCarta.ConverteStringParaData().ToString("dd/MM/yyyy"),
                NumeroDoPvAjustado = transacao.NumeroDoPvAjustado,
                NumeroRvAjustado = transacao.NumerpDoRvAjustado,
                NumeroFilial = transacao.NumeroPvOriginal,
                ValorBrutoRvOriginal = transacao.ValorBrutoRvOriginal,
                ValorCancelamento = transacao.ValorDoAjuste,
                TipoDeAjuste = transacao.TipoDeDebito,
                NumeroOrdemDebitoCredito = transacao.NumeroOrdemDebito,
                NumeroDoCartao = transacao.NumeroDoCartao,
                ValorPedente = transacao.ValorPendente,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.AVULSO,
                NumeroDaParacelaRv = transacao.NumeroParcelaRvOriginal
            };

            return transacaoDeCartao;
        }

        private void ObterTransacao18LiquidacaoDebitoNegociado(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Negotiated debit liquidations are converted one for one, with no lookup in other
            // record kinds.
            var debitosNegociados = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd18TransacaoNegociadaLiquidadaDebito))
                                        .Cast<Eevd18TransacaoNegociadaLiquidadaDebito>();

            foreach (var transacao in debitosNegociados)
            {
                var transacaoDeCartao = ObterDetalheLiquidacaoDebitoNegociada(transacao);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// Mapped like an IC record: the RV number is summary, resumo and transaction id, and
        /// ValorNegociacao is both gross and net value. Bank, agency and account come straight from
        /// the record. DataRv fills the summary and transaction dates, DataLiquidacao the
        /// debit/credit date, and DataNegociacao the processing date.
        /// </summary>
        private TransacaoDeCartao ObterDetalheLiquidacaoDebitoNegociada(Eevd18TransacaoNegociadaLiquidadaDebito transacao)
        {
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.VENDA,
                TipoDeOperacao = TipoDeOperacao.IC,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                NumeroRvRo = transacao.NumeroRv,
                ResumoId = transacao.NumeroRv,
                TransacaoId = transacao.NumeroRv,
                DataRvRo = transacao.DataRv.ConverteStringParaData(),
                AgenciaCredito = transacao.Agencia,
                BancoCredito = transacao.Banco,
                ContaCredito = transacao.Conta,
                DataDebitoCredito = transacao.DataLiquidacao.ConverteStringParaData(),
                DataTransacaoCv = transacao.DataRv.ConverteStringParaData(),
                DataProcessamento = transacao.DataNegociacao.ConverteStringParaData(),
                ValorVenda = transacao.ValorNegociacao,
                ValorLiquido = transacao.ValorNegociacao,
                StatusTransacao = transacao.StatusCredito,
                Produto = transacao.Bandeira,
                NumeroFilial = transacao.NumeroDoPv,
                TipoDeTransacao = transacao.TipoTransacao,
                NumeroDeParcelas = 1,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.MDR
            };
            return transacaoDeCartao;
        }

        /// <summary>
        /// Sales come from pairing each 01 summary with its 05 details. A detail belongs to a
        /// summary when the RV number matches, the CV date equals the summary date, and the branch
        /// number matches. A 05 line that matches no summary produces no transaction, and one that
        /// matches two summaries is emitted twice.
        /// </summary>
        private void ObterTransacao05DetalheDaVenda(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var registrosDeVenda = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd01ResumoDeVendas)).Cast<Eevd01ResumoDeVendas>();

            foreach (var registroResumoDeVenda in registrosDeVenda)
            {
                var todosOsDetalhes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd05DetalheComprovanteVenda))
                    .Cast<Eevd05DetalheComprovanteVenda>().ToList();

                var detalhesDoRv = todosOsDetalhes.Where(x => x.NumeroRv == registroResumoDeVenda.NumeroRv
                                                           && x.DataDoCv == registroResumoDeVenda.DataDoResumoDevenda
                                                           && x.NumeroDaFilial == registroResumoDeVenda.NumeroDaFilial).ToList();

                foreach (var transacao in detalhesDoRv)
                {
                    var transacaoDeVenda = ObterDetalheDaVendaDaTransacaoDeVenda(transacao, registroResumoDeVenda);

                    var eevd13DetalheComprovanteVendaEcs = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevd13DetalheComprovanteVendaEc))
                        .Cast<Eevd13DetalheComprovanteVendaEc>().ToList();
                    // The 13 e-commerce record is matched on RV, the summary's branch, CV and card
                    // number. Only the first one found lends its Tid and order number.
                    var correspondeCom05 = eevd13DetalheComprovanteVendaEcs.FirstOrDefault(x => x.NumeroRv == transacao.NumeroRv
                                                                                    && x.NumeroDaFilial == registroResumoDeVenda.NumeroDaFilial
                                                                                    && x.NumeroCv == transacao.NumeroCv
                                                                                    && x.NumeroDoCartao == transacao.NumeroDoCartao);
                    if (correspondeCom05 != null)
                    {
                        transacaoDeVenda.Tid = correspondeCom05.Tid;
                        transacaoDeVenda.NumeroPedido = correspondeCom05.NumeroDoPedido;
                    }

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeVenda);
                }
            }
        }

        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeVenda(Eevd05DetalheComprovanteVenda transacao, Eevd01ResumoDeVendas registroResumoDeVenda)
        {
            // StatusDaTransacao "01" (the text decimal.One.ToString("00") yields) marks the sale
            // as IC; any other status gives VENDA. Summary date, bank, agency, account and credit
            // date come from the 01 record, while amounts, card and terminal data come from the 05
            // detail. The discount percentage is rounded to two places, so discount 1 on gross 30
            // gives 3.33. A zero gross value makes that division throw.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.VENDA,
                TipoDeOperacao = transacao.StatusDaTransacao == decimal.One.ToString("00")
                    ? TipoDeOperacao.IC
                    : TipoDeOperacao.VENDA,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                NumeroRvRo = transacao.NumeroRv.ToString(),
                ResumoId = transacao.NumeroRv.ToString(),
                TransacaoId = transacao.NumeroCv,
                DataRvRo = registroResumoDeVenda.DataDoResumoDevenda,
                AgenciaCredito = registroResumoDeVenda.Agencia,
                BancoCredito = registroResumoDeVenda.Banco,
                ContaCredito = registroResumoDeVenda.ContaCorrente,
                DataDebitoCredito = registroResumoDeVenda.DataDeCredito,
                DataTransacaoCv = transacao.DataDoCv,
                NumeroCv = transacao.NumeroCv,
                DataProcessamento = registroResumoDeVenda.DataDoResumoDevenda,
                ValorVenda = transacao.ValorBruto,
                ValorTaxaDeDesconto = transacao.ValorDesconto,
                PercentualTaxaDeDesconto = decimal.Round((transacao.ValorDesconto / transacao.ValorBruto) * 100, 2),
                ValorLiquido = transacao.ValorLiquido,
                StatusTransacao = transacao.StatusDaTransacao,
                NumeroAutorizacao = transacao.CodigoAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.Bandeira,
                NumeroFilial = transacao.NumeroDaFilial,
                TipoDeCaptura = transacao.TipoDeCaptura,
                TipoDeTransacao = transacao.TipoDeTransacao,
                Parcelas = ObterParcelaVenda(registroResumoDeVenda, transacao),
                HoraDaTransacaoCv = transacao.HoraDaTransacao,
                NumeroDoTerminalCv = transacao.NumeroDoTerminal,
                NumeroDeParcelas = 1,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.AVULSO
            };
            return transacaoDeCartao;
        }

        /// <summary>
        /// Builds exactly one installment, numbered "01", due on the summary's credit date for the
        /// detail's net value. This matches the NumeroDeParcelas of 1 set by the caller.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelaVenda(Eevd01ResumoDeVendas registroResumoDeVenda, Eevd05DetalheComprovanteVenda transacao)
        {
            var parcelas = new List<TransacaoDeCartaoParcela>
            {
                new TransacaoDeCartaoParcela
                {
                    DataVencimento = registroResumoDeVenda.DataDeCredito,
                    ValorParcela = transacao.ValorLiquido,
                    NumeroAutorizacao = transacao.CodigoAutorizacao,
                    NumeroCartao = transacao.NumeroDoCartao,
                    NumeroParcela = decimal.One.ToString("00"),
                    StatusCredito = transacao.StatusDaTransacao
                }
            };
            return parcelas;
        }

        /// <summary>
        /// Layout code, operator, file name and reconciliation type are set even when the file has
        /// no 00 record. Only the file date and processing type depend on the header; when it is
        /// absent, they are left untouched.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            // If the file has more than one 00 record, the first one is used.
            var header = (Eevd00HeaderDoArquivo)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(Eevd00HeaderDoArquivo));

            if (header != null)
            {
                ConciliacaoDeCartao.DataEHoraDoArquivo = header.DataDeEmissao;
                // The check is an ordinal, case-sensitive substring search, so only the lowercase
                // word "reprocessamento" marks a reprocessing file. Anything else, including
                // "Reprocessamento", is treated as ORIGINAL.
                ConciliacaoDeCartao.TipoDeProcessamentoEnum = header.TipoDeProcessamento.Contains("reprocessamento") ? TipoDeProcessamentoEnum.REPROCESSAMENTO : TipoDeProcessamentoEnum.ORIGINAL;
            }
        }
    }
}
