/*
 * Reads one day of card activity from the PagarMe V5 REST API (v5/recipients, v5/payables,
 * v5/charges) and turns it into TransacaoDeCartao records on the inherited ConciliacaoDeCartao.
 * ObterDoWebService clears the shared _retornoSucessoPagarMeV5 and fills it by paging through all
 * recipients, the payables created on DataDeOperacao, the payables whose payment date is
 * DataDeOperacao, and the charges created that day. Each raw response body is kept in
 * JsonRetornoApi. Given that filled object, ConverterRespostaEmTransacao sets the header and adds
 * one record per payable tied to a charge of the day, then one record per payment-date payable
 * tied to no such charge. Every request goes through ChamadaWebService, which rebuilds the params
 * and the Basic auth header each time, and any non-OK response throws through
 * RetornaErroRequisicao.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Formatadoess;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5
{
    /// <summary>
    /// Needs ConciliacaoDeCartao.DataDeOperacao, WsUrl, WsChaveDeAutorizacao and WsSenha to be set
    /// before fetching: the date fixes the UTC day queried, and the two credentials form the Basic
    /// auth header.
    /// </summary>
    public class RetornoPagarMe10 : BaseLeitorDeWebService
    {
        /// <summary>
        /// Query parameter names for the creation-date filter; the payment-date request passes
        /// payment_date_since and payment_date_until instead.
        /// </summary>
        private const String NomePadraoDataIncialOperacao = "created_since";

        private const String NomePadraoDataFinalOperacao = "created_until";

        /// <summary>
        /// One instance is reused on every fetch, so ObterDoWebService empties its lists first and
        /// always returns this same object; a new fetch discards the previous results.
        /// </summary>
        private readonly RetornoSucessoPagarMeV5 _retornoSucessoPagarMeV5 = new RetornoSucessoPagarMeV5();

        public RetornoPagarMe10()
        {
            IConversor conversorDeNumerico = new Conversor();
            // This single communicator serves every endpoint because ChamadaWebService rewrites
            // its WsApi, WsBaseUri, WsParams and WsHeaders before each call.
            ComunicadorWebService = new ComunicadorWebServicePagarMeV5(conversorDeNumerico);
            LayoutDeConciliacaoDeCartao = new LayoutPagarMeV5();
        }

        #region [ Override methods ]

        /// <summary>
        /// Any object that is not a RetornoSucessoPagarMeV5 leaves the transaction list as it was
        /// and returns ConciliacaoDeCartao unchanged.
        /// </summary>
        protected override IConciliacaoCartao ConverterRespostaEmTransacao(Object respostaDoWebService)
        {
            if (respostaDoWebService is RetornoSucessoPagarMeV5 registros)
                ObterTransacoesDoConciliador(registros);

            return ConciliacaoDeCartao;
        }

        private void ObterTransacoesDoConciliador(RetornoSucessoPagarMeV5 registros)
        {
            // Emptied first so that a second conversion does not append to records from an earlier
            // one.
            this.ConciliacaoDeCartao.TransacaoDeCartao.Clear();
            // ObtemTransacoes handles payables whose charge_id matches a charge of the day, and
            // ObtemTransacoesPorDataDePagamento keeps only those whose charge_id matches none, so
            // the two record sets do not share a payable by charge.
            ObtemHeaderDaConciliacao();
            ObtemTransacoes(registros);
            ObtemTransacoesPorDataDePagamento(registros);
        }
        private void ObtemHeaderDaConciliacao()
        {
            this.ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            this.ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            // The file name is the layout code, then _VendaEPagamento_, then DataDeOperacao as
            // dd-MM-yyyy, then .json; DataEHoraDoArquivo takes the same date.
            this.ConciliacaoDeCartao.NomeDoArquivo = $"{LayoutDeConciliacaoDeCartao.CodigoDoLayout}_VendaEPagamento_{this.ConciliacaoDeCartao.DataDeOperacao:dd-MM-yyyy}.json";
            this.ConciliacaoDeCartao.TipoDeConciliacao = TipoDeConciliacao.CicloCompleto;
            this.ConciliacaoDeCartao.DataEHoraDoArquivo = this.ConciliacaoDeCartao.DataDeOperacao;
            this.ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.Vencimento;
        }

        protected override Object ObterDoWebService()
        {
            // All four lists are emptied because the result object is shared between fetches.
            _retornoSucessoPagarMeV5.Recebedores.Clear();
            _retornoSucessoPagarMeV5.Cobrancas.Clear();
            _retornoSucessoPagarMeV5.Pagamentos.Clear();
            _retornoSucessoPagarMeV5.PagamentosPorDataDePagamento.Clear();

            // Payables must be fetched before the payment-date payables, because the payment-date
            // request drops entries already present in Pagamentos. A failing request throws and
            // leaves the object partly filled.
            RealizarRequisicaoRecebedor(_retornoSucessoPagarMeV5);
            RealizarRequisicaoPagamentos(_retornoSucessoPagarMeV5);
            RealizarRequisicaoPagamentosPorDataDePagamento(_retornoSucessoPagarMeV5);
            RealizarRequisicaoCobranca(_retornoSucessoPagarMeV5);

            return _retornoSucessoPagarMeV5;
        }

        /// <summary>
        /// For each charge, every payable from both lists whose charge_id equals the charge id
        /// becomes one record. A charge with no payable adds nothing, and a payable with no
        /// matching charge is skipped here.
        /// </summary>
        private void ObtemTransacoes(RetornoSucessoPagarMeV5 listaDeRegistros)
        {
            List<CobrancaPagarMeV5.Datum> cobrancas = listaDeRegistros.Cobrancas;

            List<PagamentoPagarMeV5.Datum> pagamentos = listaDeRegistros.Pagamentos;
            // AddRange appends into the Pagamentos list of the shared result itself, so from here
            // on that list also holds the payment-date payables until the next fetch clears it.
            pagamentos.AddRange(listaDeRegistros.PagamentosPorDataDePagamento);

            List<RecipientPagarMeV5.Datum> recebedores = listaDeRegistros.Recebedores;

            List<BandeiraCartao> bandeiraCartaos = LayoutDeConciliacaoDeCartao.ObterBandeiras();

            foreach (CobrancaPagarMeV5.Datum cobranca in cobrancas)
            {
                List<PagamentoPagarMeV5.Datum> pagamentosDaCobranca = pagamentos.Where(x => x.charge_id == cobranca.id).ToList();
                // In the ISO text, T becomes a space and Z is removed before conversion; only the
                // date part is kept, so the time of day is dropped.
                DateTime dataDeCaptura = cobranca.created_at.Replace("T", " ").Replace("Z", "").To<DateTime>().Date;
                // A null installments value counts as 1 installment.
                Int32 parcelas = (cobranca.last_transaction.installments?.Trim() ?? "1").To<Int32>();
                String valorVenda = Math.Abs(cobranca.amount).ToString();
                // Fallback account: the bank account of the last recipient fetched, used when a
                // payable's recipient_id matches no recipient.
                RecipientPagarMeV5.DefaultBankAccount contaDefault = recebedores.LastOrDefault()?.default_bank_account;

                foreach (PagamentoPagarMeV5.Datum pagamento in pagamentosDaCobranca)
                {
                    RecipientPagarMeV5.Datum recipient = recebedores.FirstOrDefault(x => x.id == pagamento.recipient_id);
                    RecipientPagarMeV5.DefaultBankAccount conta = recipient?.default_bank_account ?? contaDefault;
					String bancoCredito = conta?.bank;
                    // Agency and account get a dash and check digit when one exists: branch 1234
                    // with digit 5 gives 1234-5, no digit gives 1234, and no account at all gives
                    // an empty string.
                    String agenciaCredito = String.IsNullOrEmpty(conta?.branch_check_digit) ? conta?.branch_number ?? "" : conta?.branch_number + "-" + conta?.branch_check_digit;
					String contaCredito = String.IsNullOrEmpty(conta?.account_check_digit) ? conta?.account_number ?? "" : conta?.account_number + "-" + conta?.account_check_digit;

					// Dates are taken from payment_date for the expected credit and from
					// created_at for processing, each cut to its date.
					DateTime dataPrevistaPagamento = pagamento.payment_date.Replace("T", " ").Replace("Z", " ").To<DateTime>().Date;
                    DateTime dataTransacao = pagamento.created_at.Replace("T", " ").Replace("Z", " ").To<DateTime>().Date;
                    Decimal valorRetidoTaxa = Math.Abs(pagamento.fee.ConvertTo2Decimal());
                    Decimal valorDaTransacao = Math.Abs(pagamento.amount.ConvertTo2Decimal());
                    Int32 numeroDaParcela = (pagamento.installment?.Trim() ?? "1").To<Int32>();
                    // Net here is amount minus fee only: 100.00 with fee 3.50 gives 96.50.
                    Decimal valorLiquidoCalculado = valorDaTransacao - valorRetidoTaxa;
                    // The card number is the first six digits, seven asterisks and the last four
                    // digits; it is empty when the first six digits are missing.
                    String numeroDoCartao = !String.IsNullOrEmpty(cobranca.last_transaction?.card?.first_six_digits) ? cobranca.last_transaction?.card?.first_six_digits + "*******" + cobranca.last_transaction?.card?.last_four_digits : String.Empty;
                    // The fee percentage is rounded to 2 places; for example, a fee of 3.50 on
                    // 100.00 gives 3.50. A zero amount gives a percentage of zero.
                    Decimal percentualDaTaxa = valorDaTransacao == Decimal.Zero ? Decimal.Zero : Math.Round((valorRetidoTaxa / valorDaTransacao) * 100, 2);

                    String idDoRecebedor = recipient?.id?.Trim() ?? "";
                    // NumeroFilial keeps at most the last 15 characters of the recipient id, so a
                    // 20-character id loses its first 5. It is empty when no recipient matched,
                    // even though the fallback account still fills the bank fields.
                    String numeroFilial = idDoRecebedor.Length <= 15 ? idDoRecebedor : idDoRecebedor.Substring(idDoRecebedor.Length - 15, 15);

                    // The brand lookup key prefers payment_method, then type, then a single space.
                    String codigoExternoBandeira = pagamento.payment_method ?? pagamento.type ?? " ";
                    // Only CodigoExterno is trimmed before the case-insensitive comparison; with
                    // no match, Produto and Bandeira use the trimmed lookup key.
                    BandeiraCartao bandeiraCartao = bandeiraCartaos.FirstOrDefault(x => x.CodigoExterno?.Trim().ToUpper() == codigoExternoBandeira.ToUpper());

                    // A null type is passed as a space, which lands in the default branch of
                    // ObterTipoDeOperacao.
                    TipoDeOperacao tipoDeOperacao = ObterTipoDeOperacao(pagamento.type ?? " ", parcelas, pagamento.status);

                    // Transaction type is 1, except BoletoBancario and Debito, which give 2.
                    String tipoDeTransacao = "1";

                    switch (tipoDeOperacao)
                    {
                        case TipoDeOperacao.BoletoBancario:
                        case TipoDeOperacao.Debito:
                            tipoDeTransacao = "2";
                            break;
                    }

                    // BoletoBancario, Credito and Venda are conciliated as Captura; Ajuste, Debito
                    // and Estorno are conciliated as Venda.
                    List<TipoDeOperacao> operacoesParaCaptura = new List<TipoDeOperacao>()
                    {
                        TipoDeOperacao.BoletoBancario,
                        TipoDeOperacao.Credito,
                        TipoDeOperacao.Venda
                    };

                    TipoDeConciliacao tipoDeConciliacao = operacoesParaCaptura.Contains(tipoDeOperacao) ? TipoDeConciliacao.Captura : TipoDeConciliacao.Venda;

                    // NumeroDocNsu, NumeroCv and ResumoId all take the trimmed gateway_id, falling
                    // back to the charge's acquirer_nsu. The installment number is padded to two
                    // digits (3 gives 03). The net value goes to ValorLiquidoParcela1 for
                    // installment 1 and to ValorLiquidoDemaisParcelas otherwise. StatusTransacao
                    // is 1 here and 2 for payment-date records, and TipoDeCaptura is the first
                    // capture type of the layout.
                    TransacaoDeCartao transacaoDeCartao = new TransacaoDeCartao
                    {
                        TipoDeConciliacao = tipoDeConciliacao,
                        AgenciaCredito = agenciaCredito,
                        ContaCredito = contaCredito,
                        BancoCredito = bancoCredito,
                        TipoDeOperacao = tipoDeOperacao,
                        Operadora = "016",
                        DataTransacaoCv = dataDeCaptura,
                        ValorLiquido = valorLiquidoCalculado,
                        ValorVenda = valorVenda.ConvertTo2Decimal(),
                        NumeroDaParacelaRv = numeroDaParcela.ToString("00"),
                        NumeroDocNsu = pagamento.gateway_id?.Trim() ?? cobranca.last_transaction.acquirer_nsu?.Trim(),
						NumeroAutorizacao = cobranca.last_transaction.acquirer_auth_code,
                        NumeroCv = pagamento.gateway_id?.Trim() ?? cobranca.last_transaction.acquirer_nsu?.Trim(),
                        DataProcessamento = dataTransacao,
                        DataVencimento = dataPrevistaPagamento,
                        DataDebitoCredito = dataPrevistaPagamento,
                        NumeroDoCartao = numeroDoCartao,
                        TipoDeCaptura = LayoutDeConciliacaoDeCartao.ObterTipoDeCaptura()?.FirstOrDefault()?.Codigo,
                        Produto = bandeiraCartao?.Codigo ?? codigoExternoBandeira?.Trim(),
                        MotivoAjuste = String.Empty,
                        TipoDeAjuste = String.Empty,
                        IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Diaria,
                        StatusTransacao = "1",
                        ValorTaxaDeDesconto = valorRetidoTaxa,
                        PercentualTaxaDeDesconto = percentualDaTaxa,
                        ResumoId = pagamento.gateway_id?.Trim() ?? cobranca.last_transaction.acquirer_nsu?.Trim(),
						Tid = cobranca.last_transaction.acquirer_tid,
						TransacaoId = cobranca.id,
						TipoDeTransacao = tipoDeTransacao,
						ValorLiquidoDemaisParcelas = numeroDaParcela != Decimal.One ? valorLiquidoCalculado : Decimal.Zero,
						ValorLiquidoParcela1 = numeroDaParcela == Decimal.One ? valorLiquidoCalculado : Decimal.Zero,
						NumeroDeParcelas = (cobranca.last_transaction.installments?.Trim() ?? "1").To<Int32>(),
						NumeroFilial = numeroFilial,
						DataRvRo = dataTransacao,
						Bandeira = bandeiraCartao?.Codigo ?? codigoExternoBandeira?.Trim(),
                    };

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
                }
            }
        }

        /// <summary>
        /// Builds records for payment-date payables that belong to no charge of the day, using only
        /// the payable's own data, since there is no charge to read.
        /// </summary>
        private void ObtemTransacoesPorDataDePagamento(RetornoSucessoPagarMeV5 listaDeRegistros)
        {
            List<PagamentoPagarMeV5.Datum> pagamentosPorDataDePagamento = listaDeRegistros.PagamentosPorDataDePagamento;

            List<CobrancaPagarMeV5.Datum> cobrancas = listaDeRegistros.Cobrancas;
            List<String> idsDasCobrancas = cobrancas.Select(x => x.id).ToList();

            List<RecipientPagarMeV5.Datum> recebedores = listaDeRegistros.Recebedores;

            List<BandeiraCartao> bandeiraCartaos = LayoutDeConciliacaoDeCartao.ObterBandeiras();


            List<String> saldosNaoPagos = new List<String>()
            {
                "refused",
                "transfer"
            };

            // Kept entries have a charge_id outside the day's charges, a status other than refused
            // or transfer, and a type other than transfer. A null status is compared as an empty
            // string, so it is kept.
            var movimentacoes = pagamentosPorDataDePagamento.Where(p => !idsDasCobrancas.Contains(p.charge_id)).Where(x => !saldosNaoPagos.Contains(x.status ?? "") && x.type != "transfer").ToList();
            RecipientPagarMeV5.DefaultBankAccount contaDefault = recebedores.LastOrDefault()?.default_bank_account;

            foreach (PagamentoPagarMeV5.Datum movimentoPagamento in movimentacoes)
            {
                DateTime dataDeCaptura = movimentoPagamento.created_at.Replace("T", " ").Replace("Z", "").To<DateTime>().Date;
                // Installments here come from the payable itself, defaulting to 1.
                Int32 parcelas = (movimentoPagamento.installment?.Trim() ?? "1").To<Int32>();

                Decimal valorVenda = Math.Abs(movimentoPagamento.amount.ConvertTo2Decimal());

                // This variable holds the matching recipient record, or null, in which case the
                // last recipient's account is used.
                RecipientPagarMeV5.Datum id = recebedores.FirstOrDefault(x => x.id == movimentoPagamento.recipient_id);
                RecipientPagarMeV5.DefaultBankAccount conta = id?.default_bank_account ?? contaDefault;
                String bancoCredito = conta?.bank;
				String agenciaCredito = String.IsNullOrEmpty(conta?.branch_check_digit) ? conta?.branch_number ?? "" : conta?.branch_number + "-" + conta.branch_check_digit;
				String contaCredito = String.IsNullOrEmpty(conta?.account_check_digit) ? conta?.account_number ?? "" : conta?.account_number + "-" + conta?.account_check_digit;

                // When payment_date is empty, the expected payment date falls back to created_at.
                DateTime dataPrevistaPagamento = !String.IsNullOrEmpty(movimentoPagamento.payment_date) ? movimentoPagamento.payment_date.Replace("T", " ").Replace("Z", " ").To<DateTime>().Date : movimentoPagamento.created_at.Replace("T", " ").Replace("Z", " ").To<DateTime>().Date;
                DateTime dataCredito = dataPrevistaPagamento;
                DateTime dataTransacao = movimentoPagamento.created_at.Replace("T", " ").Replace("Z", " ").To<DateTime>().Date;
                Decimal valorDaTransacao = Math.Abs(movimentoPagamento.amount.ConvertTo2Decimal());
                Decimal valorRetidoTaxa = Math.Abs(movimentoPagamento.fee.ConvertTo2Decimal());
                Int32 numeroDaParcela = (movimentoPagamento.installment?.Trim() ?? "1").To<Int32>();
                Decimal antecipacao = Math.Abs(movimentoPagamento.anticipation_fee.ConvertTo2Decimal());
                // Net subtracts both the fee and the anticipation fee: 100.00 with fee 3.50 and
                // anticipation 1.20 gives 95.30.
                Decimal valorLiquidoCalculado = valorDaTransacao - (valorRetidoTaxa + antecipacao);
                // The percentage uses only the regular fee, not the anticipation fee.
                Decimal percentualDaTaxa = valorDaTransacao == Decimal.Zero ? Decimal.Zero : Math.Round((valorRetidoTaxa / valorDaTransacao) * 100, 2);

                String codigoExternoBandeira = movimentoPagamento.payment_method ?? movimentoPagamento.type ?? " ";
                // This match is case-insensitive on the trimmed CodigoExterno, as in
                // ObtemTransacoes.
                BandeiraCartao bandeiraCartao = bandeiraCartaos.FirstOrDefault(x => x.CodigoExterno?.Trim().ToUpper() == codigoExternoBandeira.ToUpper());

                // A null type is passed as an empty string here, which also takes the default
                // branch.
                TipoDeOperacao tipoDeOperacao = ObterTipoDeOperacao(movimentoPagamento.type ?? "", parcelas, movimentoPagamento.status);

                String tipoDeTransacao = "1";

                switch (tipoDeOperacao)
                {
                    case TipoDeOperacao.BoletoBancario:
                    case TipoDeOperacao.Debito:
                        tipoDeTransacao = "2";
                        break;
                }

                // The Antecipacao override comes after tipoDeTransacao is chosen, so the
                // transaction type still reflects the original operation. Antecipacao is not in
                // the capture list, so such records are conciliated as Venda.
                if (antecipacao > Decimal.Zero)
                {
                    tipoDeOperacao = TipoDeOperacao.Antecipacao;
                }

                List<TipoDeOperacao> operacoesParaCaptura = new List<TipoDeOperacao>()
                {
                    TipoDeOperacao.BoletoBancario,
                    TipoDeOperacao.Credito,
                    TipoDeOperacao.Venda
                };

                TipoDeConciliacao tipoDeConciliacao = operacoesParaCaptura.Contains(tipoDeOperacao) ? TipoDeConciliacao.Captura : TipoDeConciliacao.Venda;

                // Identifiers fall back to the payable id when gateway_id is null, and Tid uses
                // the same value. NumeroFilial is the raw recipient_id, not cut to 15 characters,
                // and Bandeira and Produto use the lookup key untrimmed. The anticipation fee is
                // recorded separately in ValorTaxaDeAntecipacao.
                TransacaoDeCartao transacaoDeCartao = new TransacaoDeCartao
                {
                    TipoDeConciliacao = tipoDeConciliacao,
                    AgenciaCredito = agenciaCredito,
                    ContaCredito = contaCredito,
                    BancoCredito = bancoCredito,
                    TipoDeOperacao = tipoDeOperacao,
                    Operadora = "016",
                    DataTransacaoCv = dataDeCaptura,
                    ValorLiquido = valorLiquidoCalculado,
                    ValorVenda = valorVenda,
                    NumeroDaParacelaRv = numeroDaParcela.ToString("00"),
                    NumeroDocNsu =  movimentoPagamento.gateway_id?.Trim() ?? movimentoPagamento.id,
                    NumeroCv = movimentoPagamento.gateway_id?.Trim() ?? movimentoPagamento.id,
                    NumeroFilial = movimentoPagamento.recipient_id,
                    ValorLiquidoDemaisParcelas = numeroDaParcela != Decimal.One ? valorLiquidoCalculado : Decimal.Zero,
                    ValorLiquidoParcela1 = numeroDaParcela == Decimal.One ? valorLiquidoCalculado : Decimal.Zero,
                    DataRvRo = dataTransacao,
                    Bandeira = bandeiraCartao?.Codigo ?? codigoExternoBandeira,
                    DataProcessamento = dataTransacao,
                    DataVencimento = dataCredito,
                    DataDebitoCredito = dataPrevistaPagamento,
                    TipoDeCaptura = LayoutDeConciliacaoDeCartao.ObterTipoDeCaptura()?.FirstOrDefault()?.Codigo,
                    Produto = bandeiraCartao?.Codigo ?? codigoExternoBandeira,
                    MotivoAjuste = String.Empty,
                    TipoDeAjuste = String.Empty,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Diaria,
                    StatusTransacao = "2",
                    ValorTaxaDeDesconto = valorRetidoTaxa,
                    PercentualTaxaDeDesconto = percentualDaTaxa,
                    ResumoId = movimentoPagamento.gateway_id?.Trim() ?? movimentoPagamento.id,
                    Tid = movimentoPagamento.gateway_id?.Trim() ?? movimentoPagamento.id,
                    TransacaoId = movimentoPagamento.id,
                    TipoDeTransacao = tipoDeTransacao,
                    ValorTaxaDeAntecipacao = antecipacao,
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// Any status that contains "paid" turns card and other unlisted types into Ajuste, and
        /// debit, pix, boleto and ted into Debito. Chargeback and refund are always Estorno,
        /// whatever the status. An unpaid credit card with more than one installment is Credito;
        /// otherwise it is Venda. A null pagamentoStatus is treated as unpaid.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacao(String tipoPagamento, Int32 parcelas, String pagamentoStatus)
        {
            // The status counts as paid when it contains the substring paid, using a
            // case-sensitive ordinal test.
            var status = pagamentoStatus?.Contains("paid") == true;

            // Types are matched as exact lowercase strings; any other value, including a space or
            // an empty string, takes the default branch.
            switch (tipoPagamento)
            {
                case "credit_card":
                    return status ? TipoDeOperacao.Ajuste : parcelas > 1 ? TipoDeOperacao.Credito : TipoDeOperacao.Venda;
                case "debit_card":
                case "pix":
                case "boleto":
                case "ted":
                    return status ? TipoDeOperacao.Debito : TipoDeOperacao.BoletoBancario;
                case "chargeback":
                case "refund":
                    return TipoDeOperacao.Estorno;
                default:
                    return status ? TipoDeOperacao.Ajuste : TipoDeOperacao.Venda;
            }
        }

        /// <summary>
        /// Recipients are fetched without a date filter: the date parameters are sent with empty
        /// values under the created_since and created_until names.
        /// </summary>
        private void RealizarRequisicaoRecebedor(RetornoSucessoPagarMeV5 listaDeRegistros, Int32 maxCount = 1000)
        {
            Int32 page = 1;

            ComunicadorWebService.WsApi = "v5/recipients";
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;

            String isoDataInicialOperacao = String.Empty;

            String isoDataFinalOperacao = String.Empty;

            IRestResponse responseTransacao = ChamadaWebService(maxCount, "v5/recipients", page, isoDataInicialOperacao, isoDataFinalOperacao, NomePadraoDataIncialOperacao, NomePadraoDataFinalOperacao);
            PreencherJsonRetornoApi(responseTransacao);

            // A non-OK first page throws at once through RetornaErroRequisicao.
            if (responseTransacao.StatusCode == HttpStatusCode.OK)
            {
                RecipientPagarMeV5 deserialize = new JsonDeserializer().Deserialize<RecipientPagarMeV5>(responseTransacao);

                if (deserialize != null && deserialize.data.Any())
                {
                    listaDeRegistros.Recebedores.AddRange(deserialize.data);
                }

                // Paging continues while the last page returned data and page is below
                // paging.total. A missing total or an empty or null page ends the loop.
                while (deserialize?.data?.Any() == true && page < deserialize.paging?.total)
                {
                    // Each further page is requested with the same parameters; only page changes.
                    page++;
                    responseTransacao = ChamadaWebService(maxCount, "v5/recipients", page, isoDataInicialOperacao, isoDataFinalOperacao, NomePadraoDataIncialOperacao, NomePadraoDataFinalOperacao);
                    PreencherJsonRetornoApi(responseTransacao);
                    if (responseTransacao.StatusCode == HttpStatusCode.OK)
                    {
                        deserialize = new JsonDeserializer().Deserialize<RecipientPagarMeV5>(responseTransacao);
                        if (deserialize != null && deserialize.data.Any())
                        {
                            listaDeRegistros.Recebedores.AddRange(deserialize.data);
                        }
                    }
                    else
                    {
                        // RetornaErroRequisicao always throws, so a failing page ends the fetch
                        // with an exception.
                        RetornaErroRequisicao(responseTransacao);
                        break;
                    }
                }
            }
            else
            {
                RetornaErroRequisicao(responseTransacao);
            }
        }

        /// <summary>
        /// Fetches the payables created within the UTC day of DataDeOperacao, page by page.
        /// </summary>
        private void RealizarRequisicaoPagamentos(RetornoSucessoPagarMeV5 listaDeRegistros, Int32 maxCount = 1000)
        {
            Int32 page = 1;

            ComunicadorWebService.WsApi = "v5/payables";
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;

            // "2019-04-15T00:00:00.000Z";
            String isoDataInicialOperacao = new DateTime(this.ConciliacaoDeCartao.DataDeOperacao.Year, this.ConciliacaoDeCartao.DataDeOperacao.Month, this.ConciliacaoDeCartao.DataDeOperacao.Day, 0, 0, 0, 0, DateTimeKind.Utc).ToString("O").Replace(".0000000Z", ".000Z");

            // "2019-04-15T23:59:59.999Z";
            String isoDataFinalOperacao = new DateTime(this.ConciliacaoDeCartao.DataDeOperacao.Year, this.ConciliacaoDeCartao.DataDeOperacao.Month, this.ConciliacaoDeCartao.DataDeOperacao.Day, 23, 59, 59, 999, DateTimeKind.Utc).ToString("O").Replace(".9990000Z", ".999Z");

            // The range runs from midnight to 23:59:59.999 of DataDeOperacao, built as UTC. The
            // round-trip O format writes seven fraction digits, which the Replace cuts to three.
            IRestResponse responseTransacao = ChamadaWebService(maxCount, "v5/payables", page, isoDataInicialOperacao, isoDataFinalOperacao, NomePadraoDataIncialOperacao, NomePadraoDataFinalOperacao);
            PreencherJsonRetornoApi(responseTransacao);

            if (responseTransacao.StatusCode == HttpStatusCode.OK)
            {
                PagamentoPagarMeV5 deserialize = new JsonDeserializer().Deserialize<PagamentoPagarMeV5>(responseTransacao);

                if (deserialize != null && deserialize.data.Any())
                {
                    listaDeRegistros.Pagamentos.AddRange(deserialize.data);
                }

                // Same condition as in the recipients request.
                while (deserialize?.data?.Any() == true && page < deserialize.paging?.total)
                {
                    page++;
                    responseTransacao = ChamadaWebService(maxCount, "v5/payables", page, isoDataInicialOperacao, isoDataFinalOperacao, NomePadraoDataIncialOperacao, NomePadraoDataFinalOperacao);
                    PreencherJsonRetornoApi(responseTransacao);
                    if (responseTransacao.StatusCode == HttpStatusCode.OK)
                    {
                        deserialize = new JsonDeserializer().Deserialize<PagamentoPagarMeV5>(responseTransacao);
                        if (deserialize != null && deserialize.data.Any())
                        {
                            listaDeRegistros.Pagamentos.AddRange(deserialize.data);
                        }
                    }
                    else
                    {
                        RetornaErroRequisicao(responseTransacao);
                        break;
                    }
                }
            }
            else
            {
                RetornaErroRequisicao(responseTransacao);
            }
        }

        /// <summary>
        /// Fetches the payables whose payment date falls on DataDeOperacao. Unlike the other
        /// requests, it pages until a page comes back empty instead of using paging.total, and it
        /// then removes entries already fetched by creation date.
        /// </summary>
        private void RealizarRequisicaoPagamentosPorDataDePagamento(RetornoSucessoPagarMeV5 listaDeRegistros, Int32 maxCount = 1000)
        {
            Int32 page = 1;

            ComunicadorWebService.WsApi = "v5/payables";
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;

            // "2019-04-15T00:00:00.000Z";
            String isoDataInicialOperacao = new DateTime(
                    this.ConciliacaoDeCartao.DataDeOperacao.Year,
                    this.ConciliacaoDeCartao.DataDeOperacao.Month,
                    this.ConciliacaoDeCartao.DataDeOperacao.Day,
                    0,
                    0,
                    0,
                    0,
                    DateTimeKind.Utc
                    ).ToString("O").Replace(".0000000Z", ".000Z");

            // "2019-04-15T23:59:59.999Z";
            String isoDataFinalOperacao = new DateTime(
                    this.ConciliacaoDeCartao.DataDeOperacao.Year,
                    this.ConciliacaoDeCartao.DataDeOperacao.Month,
                    this.ConciliacaoDeCartao.DataDeOperacao.Day,
                    23,
                    59,
                    59,
                    999,
                    DateTimeKind.Utc
                    ).ToString("O").Replace(".9990000Z", ".999Z");

            // Assigned only on an OK response; a non-OK response throws before the loop condition
            // reads it.
            PagamentoPagarMeV5 deserialize;

            do
            {
                // Filters on payment_date_since and payment_date_until instead of the
                // creation-date names.
                IRestResponse responseTransacao = ChamadaWebService(maxCount, "v5/payables", page, isoDataInicialOperacao, isoDataFinalOperacao, "payment_date_since", "payment_date_until");
                PreencherJsonRetornoApi(responseTransacao);

                if (responseTransacao.StatusCode == HttpStatusCode.OK)
                {
                    deserialize = new JsonDeserializer().Deserialize<PagamentoPagarMeV5>(responseTransacao);
                    if (deserialize.data.Any())
                        listaDeRegistros.PagamentosPorDataDePagamento.AddRange(deserialize.data);
                }
                else
                {
                    RetornaErroRequisicao(responseTransacao);
                    break;
                }

                // The loop stops only on an empty page, so a full last page costs one more request
                // that returns no data.
                page++;
            } while (deserialize.data.Any());

            // Built from Pagamentos, which at this point holds only the payables created that day,
            // because ObterDoWebService runs this request right after
            // RealizarRequisicaoPagamentos.
            List<String> gateways = listaDeRegistros.Pagamentos.Where(x => x.gateway_id != null).Select(x => x.gateway_id).ToList();
            List<String> idsDosPagamentos = listaDeRegistros.Pagamentos.Select(x => x.id).ToList();
            // Payables by payment date whose gateway_id already appears among the day's payables
            // are dropped here; those without gateway_id are matched by id. Without this,
            // ObtemTransacoes would add the same payable twice after merging the two lists.
            listaDeRegistros.PagamentosPorDataDePagamento = listaDeRegistros.PagamentosPorDataDePagamento.Where(x => x.gateway_id != null ? !gateways.Contains(x.gateway_id) : !idsDosPagamentos.Contains(x.id)).ToList();
        }

        /// <summary>
        /// Fetches the charges created within the UTC day of DataDeOperacao, paging by paging.total
        /// like the recipients and payables requests.
        /// </summary>
        private void RealizarRequisicaoCobranca(RetornoSucessoPagarMeV5 listaDeRegistros, Int32 maxCount = 1000)
        {
            Int32 page = 1;

            // The order of these two assignments does not matter, since ChamadaWebService sets
            // both again before each request.
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;
            ComunicadorWebService.WsApi = "v5/charges";

            // "2019-04-15T00:00:00.000Z";
            String isoDataInicialOperacao = new DateTime(
                    this.ConciliacaoDeCartao.DataDeOperacao.Year,
                    this.ConciliacaoDeCartao.DataDeOperacao.Month,
                    this.ConciliacaoDeCartao.DataDeOperacao.Day,
                    0,
                    0,
                    0,
                    0,
                    DateTimeKind.Utc
                    ).ToString("O").Replace(".0000000Z", ".000Z");

            // "2019-04-15T23:59:59.999Z";
            String isoDataFinalOperacao = new DateTime(
                    this.ConciliacaoDeCartao.DataDeOperacao.Year,
                    this.ConciliacaoDeCartao.DataDeOperacao.Month,
                    this.ConciliacaoDeCartao.DataDeOperacao.Day,
                    23,
                    59,
                    59,
                    999,
                    DateTimeKind.Utc
                    ).ToString("O").Replace(".9990000Z", ".999Z");

            // Charges are the anchor for ObtemTransacoes: payables are turned into sale records
            // only through a charge fetched here.
            IRestResponse responseTransacao = ChamadaWebService(maxCount, "v5/charges", page, isoDataInicialOperacao, isoDataFinalOperacao, NomePadraoDataIncialOperacao, NomePadraoDataFinalOperacao);
            PreencherJsonRetornoApi(responseTransacao);

            if (responseTransacao.StatusCode == HttpStatusCode.OK)
            {
                CobrancaPagarMeV5 deserialize = new JsonDeserializer().Deserialize<CobrancaPagarMeV5>(responseTransacao);

                if (deserialize != null && deserialize.data.Any())
                {
                    listaDeRegistros.Cobrancas.AddRange(deserialize.data);
                }

                while (deserialize?.data?.Any() == true && page < deserialize.paging?.total)
                {
                    page++;
                    responseTransacao = ChamadaWebService(maxCount, "v5/charges", page, isoDataInicialOperacao, isoDataFinalOperacao, NomePadraoDataIncialOperacao, NomePadraoDataFinalOperacao);
                    PreencherJsonRetornoApi(responseTransacao);

                    if (responseTransacao.StatusCode == HttpStatusCode.OK)
                    {
                        deserialize = new JsonDeserializer().Deserialize<CobrancaPagarMeV5>(responseTransacao);
                        if (deserialize != null && deserialize.data.Any())
                        {
                            listaDeRegistros.Cobrancas.AddRange(deserialize.data);
                        }
                    }
                    else
                    {
                        RetornaErroRequisicao(responseTransacao);
                        break;
                    }
                }
            }
            else
            {
                RetornaErroRequisicao(responseTransacao);
            }
        }

        /// <summary>
        /// Always throws. The message is the body's message, or else the first error's message.
        /// With an empty body, the status code number and the RestSharp ErrorMessage are joined as
        /// code - text.
        /// </summary>
        private void RetornaErroRequisicao(IRestResponse retorno)
        {
            RetornoErroPagarMeV5 erro = new RetornoErroPagarMeV5();

            if (!String.IsNullOrEmpty(retorno.Content))
            {
                // With a non-empty body, the deserialized error replaces the empty default object,
                // so its message or errors list supplies the text.
                erro = new JsonDeserializer().Deserialize<RetornoErroPagarMeV5>(retorno);
            }
            else
            {
                erro.errors = new List<ErroPagarMeV5>() { new ErroPagarMeV5 { message = $"{retorno.StatusCode.To<Int32>()} - {retorno.ErrorMessage}" } };
            }

            ErroPagarMeV5 erroPagarMe = erro.errors?.FirstOrDefault();

            String mensagemErroDaRequisicao = erro.message ?? erroPagarMe?.message;

            // The exception names the operation date as dd-MM-yyyy so the failing day can be seen.
            throw new Exception($"Erro: [{mensagemErroDaRequisicao}] ao buscar as transações de vendas para a data [{this.ConciliacaoDeCartao.DataDeOperacao:dd-MM-yyyy}]");
        }

        /// <summary>
        /// Sends one GET-style request through the communicator with the date range under the given
        /// parameter names, plus size and page, and returns the raw RestSharp response without
        /// checking its status.
        /// </summary>
        private IRestResponse ChamadaWebService(Int32 maxCount, String apiTransacao, Int32 page, String isoDataInicialOperacao, String isoDataFinalOperacao, String nomeDataInicialOperacao, String nomeDataFinalOperacao)
        {
            // Params and headers are cleared on every call because the communicator is shared;
            // without this, each page would add duplicate page, size and date entries.
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();

            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;
            ComunicadorWebService.WsApi = apiTransacao;

            // The Basic credential is Base64 of WsChaveDeAutorizacao, a colon and WsSenha, encoded
            // as ISO-8859-1; an empty password still leaves the trailing colon.
            String apiKey = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(ConciliacaoDeCartao.WsChaveDeAutorizacao + ":" + ConciliacaoDeCartao.WsSenha));
            ComunicadorWebService.WsHeaders.Add("Authorization", "Basic " + apiKey);

            ComunicadorWebService.WsParams.Add(nomeDataInicialOperacao, isoDataInicialOperacao);
            ComunicadorWebService.WsParams.Add(nomeDataFinalOperacao, isoDataFinalOperacao);

            // size is the page length, 1000 by default in every caller, and page counts from 1.
            ComunicadorWebService.WsParams.Add("size", maxCount);
            ComunicadorWebService.WsParams.Add("page", page);

            // The communicator returns an object, which is cast to the RestSharp response type
            // used by all callers.
            IRestResponse transacaoResponse = (IRestResponse)ComunicadorWebService.ObtenhaResposta();
            return transacaoResponse;
        }

        /// <summary>
        /// Returns a placeholder object: authentication travels in the Basic header that
        /// ChamadaWebService adds to each request.
        /// </summary>
        protected override Object ObterToken()
        {
            return new Object();
        }

        /// <summary>
        /// Called before the status check, so error bodies are stored as well; a missing response
        /// or content is stored as an empty string.
        /// </summary>
        private void PreencherJsonRetornoApi(Object retorno)
        {
            this.ConciliacaoDeCartao.JsonRetornoApi.Add((retorno as IRestResponse)?.Content ?? String.Empty);
        }

        #endregion [ Override methods ]
    }
}
