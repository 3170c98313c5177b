/*
 * Reads one day of Stone reconciliation over HTTP and maps it into the card reconciliation model
 * held in ConciliacaoDeCartao. ObterDoWebService points the shared communicator at the configured
 * URL plus layout code and operation date. It records the raw body in JsonRetornoApi, then
 * deserializes the XML into ConciliationV22 on HTTP 200 or throws otherwise.
 * ConverterRespostaEmTransacao takes that object, fills the file header, and appends one
 * TransacaoDeCartao per sale, per payment installment and per adjustment event to the same list,
 * in that order. Amount texts pass through TrocarPontoPorVirgula before Convert.ToDecimal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao22;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stone.Versao2
{
    /// <summary>
    /// Relies on the base class for ConciliacaoDeCartao, LayoutDeConciliacaoDeCartao and
    /// ComunicadorWebService; the constructor sets the last two before any read.
    /// </summary>
    public class RetornoStoneV2 : BaseLeitorDeWebService
    {
        /// <summary>
        /// The same converter instance is handed to the communicator, so date parsing and XML
        /// deserialization go through one object.
        /// </summary>
        private readonly IConversor _conversor;

        public RetornoStoneV2()
        {
            _conversor = new Conversor();
            ComunicadorWebService = new ComunicadorWebServiceStoneV22(_conversor);
            LayoutDeConciliacaoDeCartao = new LayoutStoneV2();
        }

        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object respostaDoWebService)
        {
            // A failed cast, including a null response, yields null and raises the exception
            // below.
            var conciliadorV2 = respostaDoWebService as ConciliationV22;

            if (conciliadorV2 == null)
                throw new Exception("Não foi possivel converter a resposta do webservice");

            // Results are appended to ConciliacaoDeCartao rather than returned by the helpers, so
            // the instance returned below also keeps anything that was already in its list.
            ObterTransacoesDoConciliador(conciliadorV2);

            return ConciliacaoDeCartao;
        }

        private void ObterTransacoesDoConciliador(ConciliationV22 conciliadorV2)
        {
            // The header runs first so file metadata is set before transactions. The three readers
            // then append to one list, with sales before payments before adjustments, and nothing
            // here clears it.
            ObtemHeaderDaConciliacao(conciliadorV2);
            ObtemTransacaoesDeVenda(conciliadorV2);
            ObtemTransacoesDePagamento(conciliadorV2);
            ObtemTransacoesDeAjustes(conciliadorV2);
        }

        /// <summary>
        /// Turns each FinancialEventAccounts entry into a Pagamento record with NSU 0, installment
        /// 00 and status 01. The one Amount fills the sale, net, first-installment and adjustment
        /// values alike.
        /// </summary>
        private void ObtemTransacoesDeAjustes(ConciliationV22 conciliadorV2)
        {
            foreach (var transacao in conciliadorV2.FinancialEventAccounts)
            {
                var transacaoStone = new TransacaoDeCartao
                    {
                        NumeroFilial = conciliadorV2.Header.StoneCode,
                        TipoDeConciliacao = TipoDeConciliacao.Pagamento,
                        TipoDeOperacao = ObterTipoDeOperacaoDeAjuste(transacao),
                        Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo
                     };

                // Falls back to the forecast date when PaymentDate is null; the same fallback
                // feeds DataTransacaoCv, NumeroRvRo and DataDebitoCredito.
                transacaoStone.DataProcessamento = _conversor.ConverteParaDateTime(
                    transacao.PaymentDate ?? transacao.PrevisionPaymentDate, true);

                transacaoStone.DataTransacaoCv = _conversor.ConverteParaDateTime(
                    transacao.PaymentDate ?? transacao.PrevisionPaymentDate, true);
                
                transacaoStone.NumeroDocNsu = 0.ToString(CultureInfo.InvariantCulture);

                // Unlike the neighbouring dates, DataRvRo uses PaymentDate alone, with no fallback
                // to PrevisionPaymentDate.
                transacaoStone.DataRvRo = _conversor.ConverteParaDateTime(transacao.PaymentDate, true);

                // The batch number is the effective date as eight digits, year then month then
                // day.
                transacaoStone.NumeroRvRo = Convert.ToString(
                    _conversor.ConverteParaDateTime(transacao.PaymentDate ?? transacao.PrevisionPaymentDate, true)
                                .ToString("yyyyMMdd"));

                // The numeric event type is kept as text, so the reason is still recorded when
                // ObterTipoDeOperacaoDeAjuste returns TipoDeOperacaoNaoEncontrada.
                transacaoStone.MotivoAjuste = transacao.Type.ToString();

                transacaoStone.NumeroDaParacelaRv = 0.ToString("00");

                transacaoStone.ValorVenda = Math.Round(Convert.ToDecimal(
                    transacao.Amount.TrocarPontoPorVirgula()), 2);

                // Unlike the three rounded amounts around it, this value skips Math.Round, so a
                // parsed 10.005 stays 10.005 here. The others become 10.00, because Math.Round on
                // decimal rounds half to even by default.
                transacaoStone.ValorLiquidoParcela1 = Convert.ToDecimal(
                    transacao.Amount.TrocarPontoPorVirgula());

                transacaoStone.ValorLiquido = Math.Round(Convert.ToDecimal(
                    transacao.Amount.TrocarPontoPorVirgula()), 2);

                transacaoStone.ValorAjuste = Math.Round(Convert.ToDecimal(
                    transacao.Amount.TrocarPontoPorVirgula()), 2);

                transacaoStone.DataDebitoCredito = _conversor.ConverteParaDateTime(
                    transacao.PaymentDate ?? transacao.PrevisionPaymentDate, true);
                // Tags the record with the Ajuste grouping; sales use Venda and payments use
                // Parcela.
                transacaoStone.IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Ajuste;

                // Adjustments are written with status 01. Sales get 00, and payments get 01 or 00
                // depending on cancellation and chargeback.
                transacaoStone.StatusTransacao = 1.ToString("00");

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoStone);
            }
        }

        /// <summary>
        /// Compares the numeric event Type against enum values converted to int. Both rental types
        /// map to AjusteCartaoLocacao and AjusteFinanceiro maps to Ajuste. Any other type returns
        /// TipoDeOperacaoNaoEncontrada rather than throwing.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoDeAjuste(Event transacao)
        {
            if (transacao.Type == Convert.ToInt32(TipoDeAjusteStoneEnum.AjusteAluguel) ||
                transacao.Type == Convert.ToInt32(TipoDeAjusteStoneEnum.AjusteAluguelNovo))
                return TipoDeOperacao.AjusteCartaoLocacao;
            if (transacao.Type == Convert.ToInt32(TipoDeAjusteStoneEnum.AjusteFinanceiro))
                return TipoDeOperacao.Ajuste;

            return TipoDeOperacao.TipoDeOperacaoNaoEncontrada;
        }

        /// <summary>
        /// Builds one payment record per installment of each FinancialTransactionsAccounts entry; a
        /// transaction with a null or empty Installments array produces nothing.
        /// </summary>
        private void ObtemTransacoesDePagamento(ConciliationV22 conciliadorV2)
        {
            foreach (var transacao in conciliadorV2.FinancialTransactionsAccounts)
            {
                // A non-empty Cancellations array marks the whole transaction, so every one of its
                // installments becomes Cancelamento with status 00.
                var isStorno = transacao.Cancellations != null && transacao.Cancellations.Length != 0;

                if (transacao.Installments == null || transacao.Installments.Length == 0)
                {
                    continue;
                }

                foreach (var parcela in transacao.Installments)
                {
                    // Finds the payment the installment belongs to so its WalletTypeId can
                    // classify the operation. With no match, tipo is null and a null wallet id is
                    // passed on.
                    var tipo = conciliadorV2.Payments.FirstOrDefault(p => p.Id == parcela.PaymentId);

                    // Either chargeback field being present sets status 00, even when the
                    // transaction is not cancelled.
                    var alteradoPorChargeBack = parcela.Chargeback != null ||
                                                parcela.ChargebackRefund != null;

                    // NSU and CV number come from InitiatorTransactionKey when AccountType
                    // converts to 10, otherwise from AcquirerTransactionKey. In that other case
                    // the authorization is left empty, and a null AccountType converts to 0 and
                    // takes this branch. The fee is rounded gross minus net: gross 100.00 and net
                    // 97.50 give 2.50.
                    var transacaoStone = new TransacaoDeCartao
                                             {
                                                 Bandeira = transacao.BrandId ?? "",
                                                 Produto = transacao.BrandId ?? "",
                                                 NumeroFilial = conciliadorV2.Header.StoneCode,
                                                 TipoDeConciliacao = TipoDeConciliacao.Pagamento,
                                                 TipoDeOperacao =
                                                    ObterTipoDeOperacaoPagamento(transacao.AccountType, isStorno,
                                                                                 tipo?.WalletTypeId),

                                                 DataProcessamento =
                                                     _conversor.ConverteParaDateTime(transacao.CaptureLocalDateTime,
                                                                                     true),

                                                 DataDebitoCredito =
                                                     _conversor.ConverteParaDateTime(parcela.PaymentDate, true),

                                                 DataTransacaoCv =
                                                     _conversor.ConverteParaDateTime(
                                                         transacao.AuthorizationDateTime, true),

                                                 NumeroDocNsu =
                                                     Convert.ToInt32(transacao.AccountType) == 10
                                                         ? transacao.InitiatorTransactionKey
                                                         : transacao.AcquirerTransactionKey,

                                                 NumeroCv =
                                                     Convert.ToInt32(transacao.AccountType) == 10
                                                         ? transacao.InitiatorTransactionKey
                                                         : transacao.AcquirerTransactionKey,

                                                 NumeroAutorizacao =
                                                     Convert.ToInt32(transacao.AccountType) == 10
                                                         ? transacao.InitiatorTransactionKey
                                                         : "",

                                                 DataRvRo =
                                                     _conversor.ConverteParaDateTime(transacao.CaptureLocalDateTime,
                                                                                     true),

                                                 NumeroRvRo =
                                                     Convert.ToString(
                                                         _conversor.ConverteParaDateTime(transacao.CaptureLocalDateTime,
                                                                                         true).ToString("yyyyMMdd")),

                                                 NumeroDoTerminalCv = transacao.Poi?.PoiType.ToString(),

                                                 StatusTransacao = isStorno == false & alteradoPorChargeBack == false ? 1.ToString("00") : 0.ToString("00"),

                                                 NumeroDaParacelaRv = parcela.InstallmentNumber.ToString("00"),

                                                 ValorLiquido =
                                                     Math.Round(
                                                         Convert.ToDecimal(
                                                             parcela.NetAmount.TrocarPontoPorVirgula()), 2),

                                                 ValorVenda =
                                                     Math.Round(
                                                         Convert.ToDecimal(
                                                             parcela.GrossAmount.TrocarPontoPorVirgula()), 2),

                                                 Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo,
                                                 IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Parcela,
                                                 ValorTaxaDeDesconto =
                                                     Math.Round(
                                                         Convert.ToDecimal(parcela.GrossAmount.TrocarPontoPorVirgula()) -
                                                         Convert.ToDecimal(parcela.NetAmount.TrocarPontoPorVirgula()),
                                                         2)
                                             };

                    // The rate is the fee as a percentage of the rounded gross: 2.50 / 100.00 *
                    // 100 gives 2.5. A zero gross makes this decimal division throw
                    // DivideByZeroException.
                    transacaoStone.PercentualTaxaDeDesconto = transacaoStone.ValorTaxaDeDesconto /
                                                              transacaoStone.ValorVenda*100;

                    // DateTime.MinValue is treated as no payment date, and DataVencimento is then
                    // not set here.
                    if (transacaoStone.DataDebitoCredito != DateTime.MinValue)
                        transacaoStone.DataVencimento = transacaoStone.DataDebitoCredito;

                    // Installment 1 fills ValorLiquidoParcela1 and any other number fills
                    // ValorLiquidoDemaisParcelas on this one-installment record.
                    ObterValorLiquidoDaParcela(Convert.ToInt32(parcela.InstallmentNumber), transacaoStone, parcela);

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoStone);
                }
            }
        }

        /// <summary>
        /// Builds one sale record per FinancialTransactions entry, with its installments nested in
        /// Parcelas rather than added as separate records.
        /// </summary>
        private void ObtemTransacaoesDeVenda(ConciliationV22 conciliadorV2)
        {
            foreach (var transacao in conciliadorV2.FinancialTransactions)
            {
                // A null Cancellations array makes the lifted comparison false, so only a
                // non-empty array counts as cancelled.
                var isStorno = transacao.Cancellations?.Length > 0;

                // When AccountType is not 10, the authorization falls back to
                // IssuerAuthorizationCode, unlike the payment path, which leaves it empty.
                // ValorLiquido starts as AuthorizedAmount and is replaced by the installment net
                // sum further down when installments exist.
                var transacaoStone = new TransacaoDeCartao
                                         {
                                             NumeroFilial = conciliadorV2.Header.StoneCode,
                                             Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo,

                                             DataProcessamento =
                                                 _conversor.ConverteParaDateTime(transacao.CaptureLocalDateTime, true),
                                             DataTransacaoCv =
                                                 _conversor.ConverteParaDateTime(transacao.AuthorizationDateTime, true),

                                             NumeroDocNsu =
                                                 Convert.ToInt32(transacao.AccountType) == 10
                                                     ? transacao.InitiatorTransactionKey
                                                     : transacao.AcquirerTransactionKey,

                                             NumeroCv =
                                                 Convert.ToInt32(transacao.AccountType) == 10
                                                     ? transacao.InitiatorTransactionKey
                                                     : transacao.AcquirerTransactionKey,

                                             NumeroAutorizacao =
                                                 Convert.ToInt32(transacao.AccountType) == 10
                                                     ? transacao.InitiatorTransactionKey
                                                     : transacao.IssuerAuthorizationCode,

                                             DataRvRo =
                                                 _conversor.ConverteParaDateTime(transacao.CaptureLocalDateTime, true),

                                             NumeroRvRo =
                                                 Convert.ToString(
                                                     _conversor.ConverteParaDateTime(transacao.CaptureLocalDateTime,
                                                                                     true).ToString("yyyyMMdd")),

                                             NumeroDoCartao = transacao.CardNumber,

                                             NumeroDeParcelas = Convert.ToInt32(transacao.NumberOfInstallments),

                                             TipoDeConciliacao = TipoDeConciliacao.Venda,

                                             TipoDeOperacao = ObterTipoDeOperacaoVenda(transacao.InstallmentType,
                                                                                       transacao.AccountType, isStorno),

                                             ValorCancelamento = Convert.ToDecimal(
                                                 transacao.CanceledAmount.TrocarPontoPorVirgula()),

                                             ValorVenda =
                                                 Convert.ToDecimal(transacao.CapturedAmount.TrocarPontoPorVirgula()),

                                             ValorLiquido =
                                                 Convert.ToDecimal(transacao.AuthorizedAmount.TrocarPontoPorVirgula()),

                                             Bandeira = transacao.BrandId,
                                             Produto = transacao.BrandId,
                                             NumeroDoTerminalCv = transacao.Poi?.PoiType.ToString(),

                                             TipoDeTransacao = transacao.AccountType,
                                             TipoDeCaptura = transacao.EntryMode.ToString(),
                                             IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Venda
                                         };

                transacaoStone.TipoDeConciliacao = new List<TipoDeOperacao>
                    {
                        TipoDeOperacao.ServicoAntecipacao
                    }.Contains(transacaoStone.TipoDeOperacao)
                                                           ? TipoDeConciliacao.Pagamento
                                                           : TipoDeConciliacao.Venda;

                // Sales are written with status 00 whether or not they were cancelled, and each
                // installment below copies this status into StatusCredito.
                transacaoStone.StatusTransacao = 0.ToString("00");

                // For cancellations, the cancelled value becomes the sum of every ReturnedAmount
                // in place of CanceledAmount: returns of 30.00 and 20.00 give 50.00. DataRvRo
                // moves to the first cancellation's time. ObterTipoDeOperacaoVenda returns
                // Cancelamento whenever isStorno is true, so both conditions hold together.
                if (transacaoStone.TipoDeOperacao == TipoDeOperacao.Cancelamento && isStorno)
                {
                    transacaoStone.ValorCancelamento = transacao.Cancellations?.Sum(
                        c => Convert.ToDecimal(c.ReturnedAmount.TrocarPontoPorVirgula())) ?? 0;
                    transacaoStone.DataRvRo = _conversor.ConverteParaDateTime(
                        transacao.Cancellations?.FirstOrDefault()?.CancellationDateTime, true);
                }

                // Without installments, the record is added as installment 00, and its
                // first-installment value is the authorized amount.
                if (transacao.Installments == null || transacao.Installments.Length == 0)
                {
                    transacaoStone.NumeroDaParacelaRv = (0).ToString("00");
                    transacaoStone.ValorLiquidoParcela1 = Convert.ToDecimal(
                        transacao.AuthorizedAmount.TrocarPontoPorVirgula());

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoStone);
                }
                else
                {
                    // Fee and gross accumulate over all installments, so the rate below covers the
                    // whole sale rather than one installment.
                    var taxa = new decimal();
                    var valorBruto = new decimal();

                    foreach (var parcela in transacao.Installments)
                    {
                        var nrparcela = parcela.InstallmentNumber;

                        valorBruto += Convert.ToDecimal(parcela.GrossAmount.TrocarPontoPorVirgula());

                        // Each installment adds gross minus net: two installments of gross 50.00
                        // and net 48.50 end with taxa 3.00 and valorBruto 100.00.
                        taxa += Convert.ToDecimal(parcela.GrossAmount.TrocarPontoPorVirgula()) -
                                Convert.ToDecimal(parcela.NetAmount.TrocarPontoPorVirgula());

                        // Runs for every installment, so ValorLiquidoDemaisParcelas ends up with
                        // the net of the last installment, in array order, whose number is not 1.
                        ObterValorLiquidoDaParcela(nrparcela, transacaoStone, parcela);

                        var parcelaStone = new TransacaoDeCartaoParcela
                            {
                                DataVencimento =
                                    _conversor.ConverteParaDateTime(parcela.PrevisionPaymentDate, true),

                                NumeroAutorizacao = transacao.IssuerAuthorizationCode,
                                NumeroCartao = transacao.CardNumber,
                                NumeroParcela = nrparcela.ToString("00"),
                                ValorParcela = Convert.ToDecimal(parcela.NetAmount.TrocarPontoPorVirgula()),
                                StatusCredito = transacaoStone.StatusTransacao
                            };

                        // If the forecast date converts to DateTime.MinValue, the actual payment
                        // date is used instead.
                        if (parcelaStone.DataVencimento == DateTime.MinValue)
                            parcelaStone.DataVencimento =
                                _conversor.ConverteParaDateTime(parcela.PaymentDate, true);

                        transacaoStone.Parcelas.Add(parcelaStone);
                    }


                    transacaoStone.ValorTaxaDeDesconto = taxa;
                    // Continuing the example, 3.00 / 100.00 * 100 gives 3.0. Unlike the payment
                    // path, neither the fee nor the rate is rounded here, and a zero total gross
                    // throws DivideByZeroException.
                    transacaoStone.PercentualTaxaDeDesconto = taxa/valorBruto*100;

                    // ValorLiquido becomes the sum of installment nets (97.00 in the example),
                    // overriding AuthorizedAmount.
                    if (transacaoStone.Parcelas.Any()) transacaoStone.ValorLiquido = transacaoStone.Parcelas.Sum(x => x.ValorParcela);
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoStone);
                }
            }
        }

        /// <summary>
        /// Cancellation takes precedence. With no AccountType, the arrangement id decides: the
        /// listed debit arrangements and Boleto give PagamentoDebitoAVista, and anything else gives
        /// PagamentoCredito. A null id converts to 0 and is checked like any other value.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoPagamento(string tipoVenda, bool cancelado, string tipoDePagamento)
        {
            if (cancelado)
                return TipoDeOperacao.Cancelamento;

            if (tipoVenda == null)
            {
                var lstTipoBoleto = new List<TipoArranjoPagamentoStoneEnum>
                    {
                        TipoArranjoPagamentoStoneEnum.VisaDebito,
                        TipoArranjoPagamentoStoneEnum.MastercardDebito,
                        TipoArranjoPagamentoStoneEnum.HiperDebito,
                        TipoArranjoPagamentoStoneEnum.EloDebito,
                        TipoArranjoPagamentoStoneEnum.Boleto
                    };

                if (lstTipoBoleto.Contains((TipoArranjoPagamentoStoneEnum) Convert.ToInt32(tipoDePagamento)))
                    return TipoDeOperacao.PagamentoDebitoAVista;
                return TipoDeOperacao.PagamentoCredito;
            }

            // With an AccountType, Debito gives PagamentoDebitoAVista and every other value,
            // including unknown ones, gives PagamentoCredito; non-numeric text makes
            // Convert.ToInt32 throw FormatException.
            var modalidadeDeVenda = (ModalidadeDeVendaEnum) Convert.ToInt32(tipoVenda);

            switch (modalidadeDeVenda)
            {
                case ModalidadeDeVendaEnum.Debito:
                    return TipoDeOperacao.PagamentoDebitoAVista;
                case ModalidadeDeVendaEnum.Credito:
                    return TipoDeOperacao.PagamentoCredito;
                default:
                    return TipoDeOperacao.PagamentoCredito;
            }
        }

        /// <summary>
        /// tipoOperacao receives InstallmentType and tipoVenda receives AccountType. Debit gives
        /// Debito. Credit gives Credito only for plan AvistaLoja and CreditoParceladoLoja for any
        /// other plan. Unknown account types default to Credito.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoVenda(string tipoOperacao, string tipoVenda, bool cancelado)
        {
            if (cancelado)
                return TipoDeOperacao.Cancelamento;

            // The plan is converted before the switch, so a non-numeric InstallmentType throws
            // even for debit sales.
            var tipoDePlanoStoneEnum = (TipoDePlanoStoneEnum) Convert.ToInt32(tipoOperacao);

            var modalidadeDeVenda = (ModalidadeDeVendaEnum) Convert.ToInt32(tipoVenda);

            switch (modalidadeDeVenda)
            {
                case ModalidadeDeVendaEnum.Debito:
                    return TipoDeOperacao.Debito;
                case ModalidadeDeVendaEnum.Credito:

                    return tipoDePlanoStoneEnum == TipoDePlanoStoneEnum.AvistaLoja
                               ? TipoDeOperacao.Credito
                               : TipoDeOperacao.CreditoParceladoLoja;

                default:
                    return TipoDeOperacao.Credito;
            }
        }

        /// <summary>
        /// Rounds the installment net to two places and overwrites the first-installment slot when
        /// nrParcela is 1, otherwise the one slot shared by all later installments.
        /// </summary>
        private static void ObterValorLiquidoDaParcela(int nrParcela, TransacaoDeCartao venda, Installment parcela)
        {
            if (nrParcela == 1)
            {
                venda.ValorLiquidoParcela1 = Math.Round(Convert.ToDecimal(parcela.NetAmount.TrocarPontoPorVirgula()), 2);
            }
            else
            {
                venda.ValorLiquidoDemaisParcelas = Math.Round(
                    Convert.ToDecimal(parcela.NetAmount.TrocarPontoPorVirgula()), 2);
            }
        }

        /// <summary>
        /// Copies layout code, operator and type from the layout. The file name is built as
        /// ConciliationV22, then the layout code, then -StoneCode-ReferenceDate.xml.
        /// </summary>
        private void ObtemHeaderDaConciliacao(ConciliationV22 conciliadorV2)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = conciliadorV2.GetType().Name + LayoutDeConciliacaoDeCartao.CodigoDoLayout +
                                                "-" + conciliadorV2.Header.StoneCode + "-" + conciliadorV2.Header.ReferenceDate + ".xml";
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            ConciliacaoDeCartao.DataEHoraDoArquivo = _conversor.ConverteParaDateTime(
                conciliadorV2.Header.GenerationDateTime, true);
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Automatico;
        }

        protected override object ObterDoWebService()
        {
            // The communicator is reused across reads; without clearing, adding Authorization a
            // second time would make Dictionary.Add throw ArgumentException.
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();

            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;
            // Joins the layout code and the operation date as yyyyMMdd using the platform's
            // directory separator.
            ComunicadorWebService.WsApi = Path.Combine(LayoutDeConciliacaoDeCartao.CodigoDoLayout,
                                                       ConciliacaoDeCartao.DataDeOperacao.ToString("yyyyMMdd"));
            ComunicadorWebService.WsHeaders.Add("Authorization", ConciliacaoDeCartao.WsChaveDeAutorizacao);

            var response = (IRestResponse) ComunicadorWebService.ObtenhaResposta();

            // The raw body is recorded before the status check, so failed calls also leave an
            // entry.
            PreencherJsonRetornoApi(response);

            // Only 200 is accepted; any other status, including other 2xx codes, goes to the error
            // path.
            if (response.StatusCode == HttpStatusCode.OK)
                return _conversor.ConverteXmlParaObjeto<ConciliationV22>(response.Content);

            string errorMessageTag;

            // With a body, the message is the first child node of the root's Message element.
            // XDocument.Parse throws XmlException on a body that is not well-formed XML, and that
            // exception then replaces the one below.
            if (response?.Content != null && !string.IsNullOrEmpty(response.Content))
            {
                var xDoc = XDocument.Parse(response.Content);
                string errorMessage = xDoc.Root?.Element("Message")?.FirstNode.ToString();

                errorMessageTag = errorMessage;
            }
            
            else
            {
                // Without a body, the message is the numeric status and its description, for
                // example 503 - Service Unavailable.
                errorMessageTag =  $"{(int) response.StatusCode} - {response.StatusDescription}";
            }

            // Any transport exception RestSharp captured in ErrorException is kept as the inner
            // exception.
            throw new Exception($"Erro [{errorMessageTag}] na comunicação com o webservice", response.ErrorException);
        }

        private void PreencherJsonRetornoApi(IRestResponse retorno)
        {
            // Appends one entry per call, using an empty string when there is no response or no
            // content.
            ConciliacaoDeCartao.JsonRetornoApi.Add(retorno?.Content ?? string.Empty);
        }
    }
}
