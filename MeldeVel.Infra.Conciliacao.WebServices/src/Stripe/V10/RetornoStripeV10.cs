/*
 * Reads one day of Stripe activity (invoices by creation date, invoices by due date, transfers and
 * payouts) and turns it into card reconciliation records held in the inherited
 * ConciliacaoDeCartao. ObterDoWebService runs four paged GET requests in a fixed order through the
 * shared ComunicadorWebService and bundles their lists into one RetornoTransacaoStripeV10.
 * ConverterRespostaEmTransacao accepts only that bundle: it clears the transaction list, fills the
 * header and appends one record per invoice, transfer and payout. Every request rewrites the
 * communicator's headers, base URI and API path, so requests on one instance depend on running one
 * at a time. Every raw response body is also stored in JsonRetornoApi, in request order.
 */
using System;
using System.Linq;
using System.Net;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10.Retornos;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.Stripe.V10
{
    /// <summary>
    /// Reader for the Stripe layout built on BaseLeitorDeWebService. The inherited
    /// ComunicadorWebService, LayoutDeConciliacaoDeCartao and ConciliacaoDeCartao carry all state
    /// between fetching and conversion; this class adds no fields of its own.
    /// </summary>
    public class RetornoStripeV10 : BaseLeitorDeWebService
    {
        /// <summary>
        /// Sets the communicator and layout that every later step reads. The layout supplies the
        /// operator code, layout code and reconciliation type written into the header and into each
        /// record.
        /// </summary>
        public RetornoStripeV10()
        {
            ComunicadorWebService = new ComunicadorWebServiceStripeV10();
            LayoutDeConciliacaoDeCartao = new LayoutStripeV10();
        }

        /// <summary>
        /// Any object other than the bundle built by ExecutarRequisicao, including null, raises an
        /// exception before ConciliacaoDeCartao is touched. The value returned is the inherited
        /// ConciliacaoDeCartao itself, filled in place, not a new object.
        /// </summary>
        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object respostaDoWebService)
        {
            var retorno = respostaDoWebService as RetornoTransacaoStripeV10;

            if (retorno == null) throw new Exception("Não foi possivel converter a resposta do webservice");

            ObterTransacoesDoConciliador(retorno);

            return ConciliacaoDeCartao;
        }

        private void ObterTransacoesDoConciliador(RetornoTransacaoStripeV10 retornoTransacao)
        {
            // Clearing first means a second conversion on the same instance replaces the earlier
            // records instead of adding to them.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            // The header depends only on the operation date and the layout, not on any response,
            // so it is set before any record is appended.
            ObtemHeaderDaConciliacao();

            // Invoices created on the day and invoices due on the day are read one after the
            // other. An invoice that was both created and due on that day appears in both
            // responses but becomes one record, from the created list. Records are appended in
            // this order: created, due date, transfers, payouts.
            ObtemTransacaoesDeVendaCreated(retornoTransacao);

            ObtemTransacaoesDeVendaDueDate(retornoTransacao);

            ObtemTransacoesDeTransferencia(retornoTransacao);

            ObtemTransacoesDePagamento(retornoTransacao);
        }

        /// <summary>
        /// Copies layout code, operator and reconciliation type from the layout, builds the file
        /// name and file date from DataDeOperacao, and marks processing as successful whatever the
        /// responses held.
        /// </summary>
        private void ObtemHeaderDaConciliacao()
        {
            var dataOperacao = ConciliacaoDeCartao.DataDeOperacao;

            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = "StripeV1.0-invoices-" + dataOperacao.ToString("ddMMyyymm") + ".Json";
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            ConciliacaoDeCartao.DataEHoraDoArquivo = dataOperacao;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Sucesso;
        }

        /// <summary>
        /// Builds one record per invoice in the created list. Amounts arrive as cent strings and
        /// are divided by 100, so a total of 12345 becomes 123.45. Timestamps go through
        /// ConverteMileSegundosUtcZonaParaData with UTC kind. The invoice id fills the NSU, CV and
        /// authorization numbers, the customer fills Tid, and NumeroRvRo is the creation day
        /// formatted as yyyyMMdd.
        /// </summary>
        private void ObtemTransacaoesDeVendaCreated(RetornoTransacaoStripeV10 retornoTransacao)
        {
            foreach (var retornoTransacaoVendaStripeV10 in retornoTransacao.RetornoTransacaoVendaCreated.data)
            {
                // A voided invoice is passed as cancelled, so ObterTipoDeOperacaoVenda returns
                // CanceladoOuEstorno for it whatever its line count.
                var vendaCancelada = (retornoTransacaoVendaStripeV10.status == "void");

                // NumeroFilial takes the first acquirer contract, or an empty string when the list
                // is null or empty. NumeroDeParcelas is the invoice's lines.total_count, not the
                // number of lines iterated below.
                var transacaoDeCartao = new TransacaoDeCartao
                {
                    NumeroFilial = ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty,
                    Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo,
                    DataProcessamento = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataTransacaoCv   = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataVencimento    = retornoTransacaoVendaStripeV10.due_date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataDebitoCredito = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroDocNsu      = retornoTransacaoVendaStripeV10.id,
                    NumeroCv          = retornoTransacaoVendaStripeV10.id,
                    NumeroAutorizacao = retornoTransacaoVendaStripeV10.id,
                    DataRvRo          = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroRvRo        = Convert.ToString(retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc).ToString("yyyyMMdd")),
                    Tid               = retornoTransacaoVendaStripeV10.customer,
                    TipoDeConciliacao = TipoDeConciliacao.Vendas,
                    TipoDeOperacao    = ObterTipoDeOperacaoVenda(retornoTransacaoVendaStripeV10, vendaCancelada),
                    ValorVenda        = retornoTransacaoVendaStripeV10.total.To<decimal>() / 100,
                    ValorLiquido      = retornoTransacaoVendaStripeV10.total_excluding_tax.To<decimal>() / 100,
                    TipoDeTransacao   = "2 - vendas",
                    TipoDeCaptura     = retornoTransacaoVendaStripeV10.default_payment_method,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoDeVenda,
                    NumeroDeParcelas       = retornoTransacaoVendaStripeV10.lines.total_count

                };

                // A null or empty tax string counts as zero. Otherwise it is read in cents like
                // the totals, so 250 becomes 2.50.
                var tax                     = string.IsNullOrEmpty(retornoTransacaoVendaStripeV10.tax) ? decimal.Zero : retornoTransacaoVendaStripeV10.tax.To<decimal>() / 100;
                // Used only as the divisor of the tax percentage below.
                var amount_excluding_tax    = retornoTransacaoVendaStripeV10.total_excluding_tax.To<decimal>() / 100;

                // ValorTaxaDeDesconto is written even when zero. PercentualTaxaDeDesconto is then
                // left at its default.
                transacaoDeCartao.ValorTaxaDeDesconto = tax;
                // The percentage is only set when tax is positive, so zero tax never divides. For
                // example, tax 500 (5.00) with total_excluding_tax 10000 (100.00) gives 5 / 100 * 100 = 5.
                if (tax > 0) transacaoDeCartao.PercentualTaxaDeDesconto = (tax / amount_excluding_tax) * 100;

                // The lines decide the shape of the record. With none, the invoice is stored
                // without installments. Otherwise each line becomes one installment and the net
                // value is rebuilt from them.
                var lines = retornoTransacaoVendaStripeV10.lines.data;

                // With no lines, the record gets installment number "00" and its whole
                // total_excluding_tax as the first installment's net value. Parcelas stays empty
                // and ValorLiquido keeps total_excluding_tax.
                if (lines.Count() == 0)
                {
                    transacaoDeCartao.NumeroDaParacelaRv = 0.ToString("00");
                    transacaoDeCartao.ValorLiquidoParcela1 = retornoTransacaoVendaStripeV10.total_excluding_tax.To<decimal>() / 100;

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
                else
                {
                    // Position counter starting at 1, used only for lines that carry no number.
                    // For example, the third line without a number gets "3".
                    var numeroDaParcela = (decimal)1;

                    foreach (var line in lines)
                    {
                        var number = line.number;

                        // StatusCredito copies the record's StatusTransacao as it stands here.
                        // That property is not set anywhere in this method.
                        var parcela = new TransacaoDeCartaoParcela
                        {
                            NumeroAutorizacao = line.id,
                            NumeroParcela     = string.IsNullOrEmpty(number) ? numeroDaParcela.ToString() : number,
                            ValorParcela      = line.amount_excluding_tax.To<decimal>()/100,
                            StatusCredito     = transacaoDeCartao.StatusTransacao
                        };

                        // A zero due date is skipped, leaving the installment's DataVencimento at
                        // its default instead of converting zero into a date.
                        if(line.due_date != decimal.Zero) parcela.DataVencimento = line.due_date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc);

                        transacaoDeCartao.Parcelas.Add(parcela);

                        numeroDaParcela++;
                    }

                    // ValorLiquido is replaced by the sum of installment values whatever
                    // total_excluding_tax said. For example, lines of 3000 and 2000 cents give
                    // 50.00.
                    if (transacaoDeCartao.Parcelas.Any()) transacaoDeCartao.ValorLiquido = transacaoDeCartao.Parcelas.Sum(x => x.ValorParcela);

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        private void ObtemTransacaoesDeVendaDueDate(RetornoTransacaoStripeV10 retornoTransacao)
        {
            // This follows the same rules as ObtemTransacaoesDeVendaCreated. Only the source list
            // differs, and invoices already read from the created list are skipped, so a change
            // made in one loop needs the same change in the other.
            foreach (var retornoTransacaoVendaStripeV10 in retornoTransacao.RetornoTransacaoVendaDueDate.data)
            {
                // Matching is by invoice id only. The created list is scanned again for each
                // due-date invoice, so the cost grows with the product of both list sizes.
                if (retornoTransacao.RetornoTransacaoVendaCreated.data.Any(x => x.id == retornoTransacaoVendaStripeV10.id)) continue;
                var vendaCancelada = (retornoTransacaoVendaStripeV10.status == "void");

                var transacaoDeCartao = new TransacaoDeCartao
                {
                    NumeroFilial = ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty,
                    Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo,
                    DataProcessamento = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataTransacaoCv   = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataVencimento    = retornoTransacaoVendaStripeV10.due_date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataDebitoCredito = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroDocNsu      = retornoTransacaoVendaStripeV10.id,
                    NumeroCv          = retornoTransacaoVendaStripeV10.id,
                    NumeroAutorizacao = retornoTransacaoVendaStripeV10.id,
                    DataRvRo          = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroRvRo        = Convert.ToString(retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc).ToString("yyyyMMdd")),
                    Tid               = retornoTransacaoVendaStripeV10.customer,
                    TipoDeConciliacao = TipoDeConciliacao.Vendas,
                    TipoDeOperacao    = ObterTipoDeOperacaoVenda(retornoTransacaoVendaStripeV10, vendaCancelada),
                    ValorVenda        = retornoTransacaoVendaStripeV10.total.To<decimal>() / 100,
                    ValorLiquido      = retornoTransacaoVendaStripeV10.total_excluding_tax.To<decimal>() / 100,
                    TipoDeTransacao   = "2 - vendas",
                    TipoDeCaptura     = retornoTransacaoVendaStripeV10.default_payment_method,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoDeVenda,
                    NumeroDeParcelas       = retornoTransacaoVendaStripeV10.lines.total_count

                };

                var tax                     = string.IsNullOrEmpty(retornoTransacaoVendaStripeV10.tax) ? decimal.Zero : retornoTransacaoVendaStripeV10.tax.To<decimal>() / 100;
                var amount_excluding_tax    = retornoTransacaoVendaStripeV10.total_excluding_tax.To<decimal>() / 100;

                transacaoDeCartao.ValorTaxaDeDesconto = tax;
                if (tax > 0) transacaoDeCartao.PercentualTaxaDeDesconto = (tax / amount_excluding_tax) * 100;
                
                var lines = retornoTransacaoVendaStripeV10.lines.data;

                if (lines.Count() == 0)
                {
                    transacaoDeCartao.NumeroDaParacelaRv = 0.ToString("00");
                    transacaoDeCartao.ValorLiquidoParcela1 = retornoTransacaoVendaStripeV10.total_excluding_tax.To<decimal>() / 100;

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
                else
                {
                    var numeroDaParcela = (decimal)1;

                    foreach (var line in lines)
                    {
                        var number = line.number;

                        var parcela = new TransacaoDeCartaoParcela
                        {
                            NumeroAutorizacao = line.id,
                            NumeroParcela     = string.IsNullOrEmpty(number) ? numeroDaParcela.ToString() : number,

                            ValorParcela      = line.amount_excluding_tax.To<decimal>()/100,
                            StatusCredito     = transacaoDeCartao.StatusTransacao
                        };

                        if(line.due_date != decimal.Zero) parcela.DataVencimento = line.due_date.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc);

                        transacaoDeCartao.Parcelas.Add(parcela);

                        numeroDaParcela++;
                    }

                    if (transacaoDeCartao.Parcelas.Any()) transacaoDeCartao.ValorLiquido = transacaoDeCartao.Parcelas.Sum(x => x.ValorParcela);

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }

        }

        /// <summary>
        /// Builds one record per transfer, with no installments and no due date. ValorVenda and
        /// ValorLiquido are both the amount divided by 100, Tid is the destination, and source_type
        /// fills both the transaction and capture type. No status is read, so every transfer gets
        /// TipoDeOperacao.Transferencia.
        /// </summary>
        private void ObtemTransacoesDeTransferencia(RetornoTransacaoStripeV10 retornoTransacao)
        {
            foreach (var retornoTransacaoVendaStripeV10 in retornoTransacao.RetornoTransacaoTransferencia.data)
            {
                var transacaoDeCartao = new TransacaoDeCartao
                {
                    NumeroFilial = ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty,
                    Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo,
                    DataProcessamento = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataTransacaoCv   = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataDebitoCredito = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroDocNsu      = retornoTransacaoVendaStripeV10.id,
                    NumeroCv          = retornoTransacaoVendaStripeV10.id,
                    NumeroAutorizacao = retornoTransacaoVendaStripeV10.id,
                    DataRvRo          = retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroRvRo        = Convert.ToString(retornoTransacaoVendaStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc).ToString("yyyyMMdd")),
                    Tid               = retornoTransacaoVendaStripeV10.destination,
                    TipoDeConciliacao = TipoDeConciliacao.TransferenciaBancaria,
                    TipoDeOperacao    = TipoDeOperacao.Transferencia,
                    ValorVenda        = retornoTransacaoVendaStripeV10.amount.To<decimal>() / 100,
                    ValorLiquido      = retornoTransacaoVendaStripeV10.amount.To<decimal>() / 100,
                    TipoDeTransacao   = retornoTransacaoVendaStripeV10.source_type,
                    TipoDeCaptura     = retornoTransacaoVendaStripeV10.source_type,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoDeVenda

                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);

            }
        }
    
        /// <summary>
        /// Builds one record per payout, marked TipoDeConciliacao.Pagamento, with no installments.
        /// The amount divided by 100 is used as both sale and net value, and the destination fills
        /// Tid.
        /// </summary>
        private void ObtemTransacoesDePagamento(RetornoTransacaoStripeV10 retornoTransacao)
        {
            foreach (var retornoTransacaoPagamentoStripeV10 in retornoTransacao.RetornoTransacaoPagamento.data)
            {
                // Only "canceled" is passed as cancelled here. A "failed" payout reaches
                // CanceladoOuEstorno through the switch in ObterTipoDeOperacaoPagamento instead.
                var vendaCancelada = (retornoTransacaoPagamentoStripeV10.status == "canceled");

                var transacaoDeCartao = new TransacaoDeCartao
                {
                    NumeroFilial = ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty,
                    Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo,
                    DataProcessamento = retornoTransacaoPagamentoStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    DataTransacaoCv   = retornoTransacaoPagamentoStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),                 
                    DataDebitoCredito = retornoTransacaoPagamentoStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroDocNsu      = retornoTransacaoPagamentoStripeV10.id,
                    NumeroCv          = retornoTransacaoPagamentoStripeV10.id,
                    NumeroAutorizacao = retornoTransacaoPagamentoStripeV10.id,
                    DataRvRo          = retornoTransacaoPagamentoStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc),
                    NumeroRvRo        = Convert.ToString(retornoTransacaoPagamentoStripeV10.created.ConverteMileSegundosUtcZonaParaData(DateTimeKind.Utc).ToString("yyyyMMdd")),
                    Tid               = retornoTransacaoPagamentoStripeV10.destination,
                    TipoDeConciliacao = TipoDeConciliacao.Pagamento,
                    TipoDeOperacao    = ObterTipoDeOperacaoPagamento(retornoTransacaoPagamentoStripeV10, vendaCancelada),
                    ValorVenda        = retornoTransacaoPagamentoStripeV10.amount.To<decimal>() / 100,
                    ValorLiquido      = retornoTransacaoPagamentoStripeV10.amount.To<decimal>() / 100,
                    TipoDeTransacao   = "1 - pagamento",
                    TipoDeCaptura     = retornoTransacaoPagamentoStripeV10.source_type,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.CodigoDeVenda
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// A true cancelled flag wins first. Otherwise more than one line counts as split: "paid"
        /// with 2 lines gives Gross and with 1 or 0 gives Net. Any status other than "paid" or
        /// "void" gives ParceladoLojista with 2 or more lines and Transferencia otherwise.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoVenda(DataVenda transacaoVenda, bool cancelado)
        {
            if (cancelado) return TipoDeOperacao.CanceladoOuEstorno;

            var status  = transacaoVenda.status;
            // Counts the lines actually received in lines.data, not lines.total_count, so paging
            // of lines inside an invoice can change the result.
            var parcelado = transacaoVenda.lines.data.Count > decimal.One;

            switch (status)
            {
                case "paid": return parcelado ? TipoDeOperacao.Gross: TipoDeOperacao.Net;
                case "void": return TipoDeOperacao.CanceladoOuEstorno;
                default: return parcelado? TipoDeOperacao.ParceladoLojista: TipoDeOperacao.Transferencia;
            }
        }

        /// <summary>
        /// Maps a payout status. "paid" and any status not listed give Gross, "in_transit" gives
        /// Pendente, and "canceled" and "failed" give CanceladoOuEstorno.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoPagamento(DataPagamento transacaoVenda, bool cancelado)
        {
            if (cancelado) return TipoDeOperacao.CanceladoOuEstorno;

            var status = transacaoVenda.status;

            switch (status)
            {
                case "paid"     : return TipoDeOperacao.Gross;
                case "in_transit" : return TipoDeOperacao.Pendente;              
                case "canceled" : return TipoDeOperacao.CanceladoOuEstorno;
                case "failed"   : return TipoDeOperacao.CanceladoOuEstorno;
                default         : return TipoDeOperacao.Gross;
            }
        }

        /// <summary>
        /// Returns the four-list bundle that ConverterRespostaEmTransacao later casts back to
        /// RetornoTransacaoStripeV10.
        /// </summary>
        protected override object ObterDoWebService()
        {
            return ExecutarRequisicao();
        }

        private object ExecutarRequisicao()
        {
            // The requests run one after another in this order. An exception from any of them ends
            // the whole fetch without returning a partial bundle, though the bodies already read
            // stay in JsonRetornoApi.
            var retornoTransacao = new RetornoTransacaoStripeV10();

            var retornoTransacaoVendaCreated = ObterVendasPorCreatedRequisicaoApi();
            retornoTransacao.RetornoTransacaoVendaCreated = retornoTransacaoVendaCreated;

            var retornoTransacaoVendaDueDate = ObterVendasPorDueDateRequisicaoApi();
            retornoTransacao.RetornoTransacaoVendaDueDate = retornoTransacaoVendaDueDate;

            var retornoTransacaoTransferencia = ObterTransferenciaRequisicaoApi();
            retornoTransacao.RetornoTransacaoTransferencia = retornoTransacaoTransferencia;

            var retornoTransacaoPagamento = ObterPagamentoRequisicaoApi();
            retornoTransacao.RetornoTransacaoPagamento = retornoTransacaoPagamento;

            return retornoTransacao;
        }

        /// <summary>
        /// Fetches all invoices created on the operation day, calling itself with the last id read
        /// while more pages exist. aposId is null for the first page, which leaves starting_after
        /// out of the query.
        /// </summary>
        private RetornoTransacaoVendaStripeV10 ObterVendasPorCreatedRequisicaoApi(string aposId = null)
        {
            //build stripe api
            ComunicadorWebService.WsParams.Clear();
            // The communicator is shared by all four requests and every page, so both collections
            // are emptied first. Without this, Authorization would be added again on each call.
            ComunicadorWebService.WsHeaders.Clear();

            // The base URI is reset on every call because the same communicator object serves each
            // request.
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;

            // ini and fim take only the date parts of DataDeOperacao and build UTC times from
            // them, so its time of day and Kind are dropped. The window runs from 00:00:00.000 to
            // 23:59:59.999 of that calendar day, converted with ConverteDataEmSegundosUtcZona.
            var ini = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 0, 0, 0, 0, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
            var fim = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 23, 59, 59, 999, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
            // Each request asks for at most 100 records. While the answer says has_more, the next
            // page, after the last id read, is asked for and its records appended.
            var dateParam = $"invoices?created[gte]={ini}&created[lte]={fim}&limit=100" + (aposId == null ? "" : $"&starting_after={aposId}");
            // The full query string, filters and page limit included, goes into WsApi rather than
            // into WsParams, which stays empty.
            ComunicadorWebService.WsApi = dateParam;

            //autenticação
            ComunicadorWebService.WsHeaders.Add("Authorization", "Bearer " + ConciliacaoDeCartao.WsChaveDeAutorizacao);

            // execução do get
            var retorno = (IRestResponse)ComunicadorWebService.ObtenhaResposta();

            // The body is recorded before the status check, so failed responses are kept too, and
            // each page adds its own entry.
            PreencherJsonRetornoApi(retorno);

            //verificando a resposta
            if (retorno.StatusCode == HttpStatusCode.OK)
            {
                var jsonDeserializer = new JsonDeserializer();
                var respostaExemplo = jsonDeserializer.Deserialize<RetornoTransacaoVendaStripeV10>(retorno);
                // The next page is fetched before this one returns and its data is appended after
                // this page's, so records keep response order. The recursion depth grows by one
                // per further page of 100. The data.Any check stops the recursion when has_more is
                // set on an empty page, since there would be no id to continue after.
                if (respostaExemplo.has_more && respostaExemplo.data.Any()) respostaExemplo.data.AddRange(ObterVendasPorCreatedRequisicaoApi(respostaExemplo.data.Last().id).data);

                //return the response
                return respostaExemplo;
            }
            else
            {
                string erro;

                // With an empty body the message uses the numeric status and its description, such
                // as "401 - Unauthorized". Otherwise the raw body is used. Any transport exception
                // is kept as the inner exception.
                if (retorno.Content == null || string.IsNullOrEmpty(retorno.Content))
                {
                    erro = $"{Convert.ToInt32(retorno.StatusCode)} - {retorno.StatusDescription}";
                }
                else
                {
                    erro = retorno.Content;
                }

                throw new Exception("Erro [" + erro + "] na comunicação com o webservice", retorno.ErrorException);
            }
        }

        /// <summary>
        /// Same steps as the created-date request, but invoices are filtered by due_date over the
        /// same UTC day. Pages are followed the same way and the result feeds the due-date list.
        /// </summary>
        private RetornoTransacaoVendaStripeV10 ObterVendasPorDueDateRequisicaoApi(string aposId = null)
        {
            //build stripe api
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();

            // Reset for the same reason as in the other requests: the communicator object is
            // shared.
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;

            var ini = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 0, 0, 0, 0, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
            var fim = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 23, 59, 59, 999, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
            // Both bounds are inclusive, matching the created-date request, so an invoice due at
            // exactly 23:59:59 is still included.
            var dateParam = $"invoices?due_date[gte]={ini}&due_date[lte]={fim}&limit=100" + (aposId == null ? "" : $"&starting_after={aposId}");
            ComunicadorWebService.WsApi = dateParam;

            //autenticação
            ComunicadorWebService.WsHeaders.Add("Authorization", "Bearer " + ConciliacaoDeCartao.WsChaveDeAutorizacao);

            // execução do get
            var retorno = (IRestResponse)ComunicadorWebService.ObtenhaResposta();

            // One JsonRetornoApi entry per page, recorded before the status check as in the other
            // requests.
            PreencherJsonRetornoApi(retorno);

            //verificando a resposta
            if (retorno.StatusCode == HttpStatusCode.OK)
            {
                var jsonDeserializer = new JsonDeserializer();
                var respostaExemplo = jsonDeserializer.Deserialize<RetornoTransacaoVendaStripeV10>(retorno);
                // Pages are appended in order. The recursion stops on has_more false or on an
                // empty page.
                if (respostaExemplo.has_more && respostaExemplo.data.Any()) respostaExemplo.data.AddRange(ObterVendasPorDueDateRequisicaoApi(respostaExemplo.data.Last().id).data);

                //return the response
                return respostaExemplo;
            }
            else
            {
                string erro;

                if (retorno.Content == null || string.IsNullOrEmpty(retorno.Content))
                {
                    erro = $"{Convert.ToInt32(retorno.StatusCode)} - {retorno.StatusDescription}";
                }
                else
                {
                    erro = retorno.Content;
                }

                throw new Exception("Erro [" + erro + "] na comunicação com o webservice", retorno.ErrorException);
            }
        }

        /// <summary>
        /// Fetches every transfer created on the operation day, with the same UTC window, page
        /// size, headers and error handling as the invoice requests, into
        /// RetornoTransacaoTransferenciaStripeV10.
        /// </summary>
        private RetornoTransacaoTransferenciaStripeV10 ObterTransferenciaRequisicaoApi(string aposId = null)
        {
            //build stripe api
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();

            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;

            var ini = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 0, 0, 0, 0, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
            var fim = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 23, 59, 59, 999, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
            var dateParam = $"transfers?created[gte]={ini}&created[lte]={fim}&limit=100" + (aposId == null ? "" : $"&starting_after={aposId}");
            ComunicadorWebService.WsApi = dateParam;

            //autenticação
            ComunicadorWebService.WsHeaders.Add("Authorization", "Bearer " + ConciliacaoDeCartao.WsChaveDeAutorizacao);

            // execução do get
            var retorno = (IRestResponse)ComunicadorWebService.ObtenhaResposta();

            PreencherJsonRetornoApi(retorno);

            //verificando a resposta
            if (retorno.StatusCode == HttpStatusCode.OK)
            {
                var jsonDeserializer = new JsonDeserializer();
                var respostaExemplo = jsonDeserializer.Deserialize<RetornoTransacaoTransferenciaStripeV10>(retorno);
                // Each further page is requested after the last transfer id read and appended in
                // order, so all transfers of the day end up in one list.
                if (respostaExemplo.has_more && respostaExemplo.data.Any()) respostaExemplo.data.AddRange(ObterTransferenciaRequisicaoApi(respostaExemplo.data.Last().id).data);

                //return the response
                return respostaExemplo;
            }
            else
            {
                string erro;

                if (retorno.Content == null || string.IsNullOrEmpty(retorno.Content))
                {
                    erro = $"{Convert.ToInt32(retorno.StatusCode)} - {retorno.StatusDescription}";
                }
                else
                {
                    erro = retorno.Content;
                }

                throw new Exception("Erro [" + erro + "] na comunicação com o webservice", retorno.ErrorException);
            }
        }

        /// <summary>
        /// Fetches every payout created on the operation day, with the same UTC window, paging and
        /// error handling, into RetornoTransacaoPagamentoStripeV10.
        /// </summary>
        private RetornoTransacaoPagamentoStripeV10 ObterPagamentoRequisicaoApi(string aposId = null)
        {
            //build stripe api
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();

            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;

            var ini = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 0, 0, 0, 0, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
            var fim = new DateTime(ConciliacaoDeCartao.DataDeOperacao.Year, ConciliacaoDeCartao.DataDeOperacao.Month, ConciliacaoDeCartao.DataDeOperacao.Day, 23, 59, 59, 999, DateTimeKind.Utc).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
            var dateParam = $"payouts?created[gte]={ini}&created[lte]={fim}&limit=100" + (aposId == null ? "" : $"&starting_after={aposId}");
            ComunicadorWebService.WsApi = dateParam;

            //autenticação
            ComunicadorWebService.WsHeaders.Add("Authorization", "Bearer " + ConciliacaoDeCartao.WsChaveDeAutorizacao);

            // execução do get
            var retorno = (IRestResponse)ComunicadorWebService.ObtenhaResposta();

            PreencherJsonRetornoApi(retorno);

            //verificando a resposta
            if (retorno.StatusCode == HttpStatusCode.OK)
            {
                var jsonDeserializer = new JsonDeserializer();
                var respostaExemplo = jsonDeserializer.Deserialize<RetornoTransacaoPagamentoStripeV10>(retorno);
                // As in the other requests, paging continues only while has_more is set and the
                // current page is not empty.
                if (respostaExemplo.has_more && respostaExemplo.data.Any()) respostaExemplo.data.AddRange(ObterPagamentoRequisicaoApi(respostaExemplo.data.Last().id).data);

                //return the response
                return respostaExemplo;
            }
            else
            {
                string erro;

                if (retorno.Content == null || string.IsNullOrEmpty(retorno.Content))
                {
                    erro = $"{Convert.ToInt32(retorno.StatusCode)} - {retorno.StatusDescription}";
                }
                else
                {
                    erro = retorno.Content;
                }

                // A non-OK status on any page throws here, which also discards the earlier pages
                // of this same list.
                throw new Exception("Erro [" + erro + "] na comunicação com o webservice", retorno.ErrorException);
            }
        }

        /// <summary>
        /// Always throws. The requests in this class send WsChaveDeAutorizacao as a Bearer header
        /// instead of using a token from this method.
        /// </summary>
        protected override object ObterToken()
        {
            throw new Exception("Método não implementado para essa operadora");
        }

        /// <summary>
        /// Adds the response body, or an empty string when the response or its content is null.
        /// Each request method calls this once, so JsonRetornoApi gets exactly one entry per
        /// request made.
        /// </summary>
        private void PreencherJsonRetornoApi(object retorno)
        {
            ConciliacaoDeCartao.JsonRetornoApi.Add(((IRestResponse)retorno)?.Content ?? string.Empty);
        }
    }
}
