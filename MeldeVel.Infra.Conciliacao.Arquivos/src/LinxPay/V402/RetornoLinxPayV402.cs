/*
 * Reads a LinxPay return file of layout version 004.02 with FileHelpers and turns its records into
 * one card-conciliation result. The engine built here hands each line to a selector that picks the
 * record class from the line's two-character prefix and throws on any line it cannot place. The
 * conversion override then works on the inherited ConciliacaoDeCartao instance: it clears its
 * transaction list, fills the header fields, and appends one TransacaoDeCartao per sale (CV),
 * adjustment (AJ) and cancellation (CC) record, in that group order. Header, lot-header and
 * trailer records only steer parsing, apart from the file date taken from the A0 header.
 */
using FileHelpers;

using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

using MeldeVel.Infra.Tipos.Extensoes;

using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.LinxPay.V402
{
    /// <summary>
    /// Leitor for the LinxPay 004.02 layout; the transaction builders below all write into the
    /// inherited ConciliacaoDeCartao, so one instance keeps the result of its latest conversion.
    /// </summary>
    public class RetornoLinxPayV402 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        public RetornoLinxPayV402()
        {
            // The layout object supplies the code and description shown in the selector's error
            // message and the operator code and conciliation type copied into the header.
            LayoutDeConciliacaoDeCartao = new LayoutLinxPayV402();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every type the selector can return must be listed here, since the engine only builds
            // records of its registered classes.
            return new MultiRecordEngine(new RecordTypeSelector(CustomRecordSelector), typeof(LinxPayA0HeaderArquivoV402), typeof(LinxPayL0HeadeLoteV402), typeof(LinxPayCvComprovanteVendaV402),
                typeof(LinxPayAjAjustesV402), typeof(LinxPayCcCancelamentoV402), typeof(LinxPayL9TrailerDoLoteV402), typeof(LinxPayA9TrailerDoArquivoV402));
        }

        /// <summary>
        /// Checks run headers first, then details, then trailers, and the first match wins. A line
        /// matching none of them makes the whole read fail with the layout's code and description
        /// instead of being skipped.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out Type type)) return type;

            if (ValidaDetalhes(recordString, out Type type1)) return type1;

            if (ValidaTrailer(recordString, out Type typef)) return typef;

            throw new Exception($"Arquivo incompatível com o Layout [{LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]!");
        }

        /// <summary>
        /// Out-parameter pattern shared by the three Valida methods: a matched type with true, or
        /// null with false so the selector moves on to the next group.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForA0HeaderDoArquivo(recordString))
            {
                type = typeof(LinxPayA0HeaderArquivoV402);
                return true;
            }
            else if (SeForLoHeaderDoLote(recordString))
            {
                type = typeof(LinxPayL0HeadeLoteV402);
                return true;
            }
            else
            {
                type = null;
                return false;
            }
        }

        /// <summary>
        /// Detail records are told apart only by their CV, AJ or CC prefix; their content is not
        /// checked here.
        /// </summary>
        private bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForCvTransacao(recordString))
            {
                type1 = typeof(LinxPayCvComprovanteVendaV402);
                return true;
            }
            else if (SeForAjAjuste(recordString))
            {
                type1 = typeof(LinxPayAjAjustesV402);
                return true;
            }
            else if (SeForCcCancelamento(recordString))
            {
                type1 = typeof(LinxPayCcCancelamentoV402);
                return true;
            }
            else
            {
                type1 = null;
                return false;
            }
        }

        /// <summary>
        /// L9 is checked before A9, but the prefixes differ, so the order does not change the
        /// outcome.
        /// </summary>
        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeForL9TrailerDoLote(recordString))
            {
                typef = typeof(LinxPayL9TrailerDoLoteV402);
                return true;
            }
            else if (SeForA9TrailerDoArquivo(recordString))
            {
                typef = typeof(LinxPayA9TrailerDoArquivoV402);
                return true;
            }
            else
            {
                typef = null;
                return false;
            }
        }

        /// <summary>
        /// Only this record checks the version: characters 2–7, trimmed, must equal "004.02". An A0
        /// line of another version matches nothing and ends in the selector's exception. An A0 line
        /// shorter than 8 characters makes Substring throw ArgumentOutOfRangeException instead.
        /// </summary>
        private static bool SeForA0HeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("A0") && recordString.Substring(2, 6).Trim().Equals("004.02");
        }

        /// <summary>
        /// The lot header and the remaining prefix checks test only the first two characters, with
        /// no version or length check.
        /// </summary>
        private static bool SeForLoHeaderDoLote(string recordString)
        {
            return recordString.StartsWith("L0");
        }

        private static bool SeForCvTransacao(string recordString)
        {
            return recordString.StartsWith("CV");
        }

        private static bool SeForAjAjuste(string recordString)
        {
            return recordString.StartsWith("AJ");
        }

        private static bool SeForCcCancelamento(string recordString)
        {
            return recordString.StartsWith("CC");
        }

        private static bool SeForL9TrailerDoLote(string recordString)
        {
            return recordString.StartsWith("L9");
        }

        private static bool SeForA9TrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("A9");
        }

        /// <summary>
        /// Clearing first keeps a repeated conversion on the same instance from piling up
        /// transactions. The header must be filled before the transactions because every builder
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
        /// Records are grouped by exact runtime type and each group keeps its file order. The
        /// output therefore lists all sales, then all adjustments, then all cancellations, not the
        /// interleaved order of the file.
        /// </summary>
        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var comprovantesVenda =
                listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(LinxPayCvComprovanteVendaV402)).Cast<LinxPayCvComprovanteVendaV402>().ToList();
            var comprovantesAjustados =
                listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(LinxPayAjAjustesV402)).Cast<LinxPayAjAjustesV402>().ToList();
            var registroDeCancelamento =
                listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(LinxPayCcCancelamentoV402)).Cast<LinxPayCcCancelamentoV402>().ToList();
            
            ObterTransacoesDeVendasEPagamentos(comprovantesVenda);
            ObterTransacoesDeAjustes(comprovantesAjustados);
            ObterTransacoesDeCancelamento(registroDeCancelamento);
        }

        private void ObterTransacoesDeCancelamento(List<LinxPayCcCancelamentoV402> registroDeCancelamento)
        {
            foreach (var comprovante in registroDeCancelamento)
            {
                var transacaoDeCartao = ObterTransacaoCancelamento(comprovante);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// A cancellation carries no amounts or bank data. The cancellation date fills the lot,
        /// maturity, debit/credit and processing dates, while the original transaction date goes to
        /// DataTransacaoCv. It is matched in settlement by NSU alone.
        /// </summary>
        private TransacaoDeCartao ObterTransacaoCancelamento(LinxPayCcCancelamentoV402 comprovante)
        {
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COMPROVANTE_DE_CARTAO,
                TipoDeOperacao = TipoDeOperacao.CANCELAMENTO_DA_CV,
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = comprovante.NumeroDoPv,
                Bandeira = string.Empty,
                NumeroRvRo = comprovante.SequenciaRegistro,
                DataRvRo = comprovante.DataDoCancelamento,
                NumeroDocNsu = comprovante.NumeroNsu,
                BancoCredito = string.Empty,
                AgenciaCredito = string.Empty,
                ContaCredito = string.Empty,
                DataVencimento = comprovante.DataDoCancelamento,
                DataDebitoCredito = comprovante.DataDoCancelamento,
                DataProcessamento = comprovante.DataDoCancelamento,
                DataTransacaoCv = comprovante.DataDaTransacao,
                NumeroDeParcelas = decimal.Zero.To<int>(),
                MotivoAjuste = string.Empty,
                TipoDeAjuste = string.Empty,
                Produto = string.Empty,
                ResumoId = string.Empty,
                NumeroDoPvAjustado = comprovante.NumeroDoPv,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.COMPROVANTE_DECARTAO_NSU,
                NumeroCv = comprovante.NumeroNsu,
                NumeroDaParacelaRv = comprovante.NumeroDaParcela,
                TipoDeCaptura = comprovante.MeioDeCaptura
            };

            return transacaoDeCartao;
        }

        private void ObterTransacoesDeAjustes(List<LinxPayAjAjustesV402> comprovantesAjustados)
        {
            foreach (var comprovante in comprovantesAjustados)
            {
                var transacaoDeCartao = ObterTransacaoAjustes(comprovante);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// Builds one adjustment transaction; ValorLiquido and ValorAjuste both get the same chosen
        /// amount.
        /// </summary>
        private TransacaoDeCartao ObterTransacaoAjustes(LinxPayAjAjustesV402 comprovante)
        {
            // The percentage stays 0 unless the gross value is positive, which also avoids
            // dividing by zero. Example: discount -3.50 on gross 100 gives -3.5, and the absolute
            // value rounded to 2 places is 3.50.
            decimal percentualTaxaDesconto = 0;
            if (comprovante.ValorBruto > decimal.Zero)
                percentualTaxaDesconto = Math.Abs(decimal.Round((comprovante.ValorDoDesconto / comprovante.ValorBruto) * 100, 2));

            // Only the code "1" gives a credit adjustment; any other value, null included, gives a
            // debit.
            var tipoOperacao = comprovante.TipoDeAjuste == "1" ? TipoDeOperacao.AJUSTE_CREDITO : TipoDeOperacao.AJUSTE_DEBITO;
            // Both dates are text in yyyyMMdd. Where the result equals DateTime.MinValue, the
            // initializer below uses DataLancamento instead.
            var dataTransacaoCv = comprovante.DataDaTransacao.ConverteStringParaData("yyyyMMdd");
            var dataProcessamento = comprovante.DataDoAjuste.ConverteStringParaData("yyyyMMdd");

            // The net value is kept unless it and the anticipated net value are both zero or
            // below; then the gross value is used. Example: net 0, anticipated 0, gross 50 gives
            // 50. Net 0 with anticipated 20 keeps 0, because the anticipated value is never used
            // as the amount.
            var valorDoAjuste = comprovante.ValorLiquido;
            if (comprovante.ValorLiquido <= decimal.Zero && comprovante.ValorLiquidoAntecipacao <= decimal.Zero)
            {
                valorDoAjuste = comprovante.ValorBruto;
            }

            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = ObterTipoDeConciliacao(comprovante.TipoDeLancamento),
                TipoDeOperacao = tipoOperacao,
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = comprovante.NumeroDoPv,
                Bandeira = comprovante.Bandeira,
                NumeroRvRo = comprovante.SequenciaRegistro,
                DataRvRo = (dataProcessamento == DateTime.MinValue) ? comprovante.DataLancamento : dataProcessamento,
                NumeroDocNsu = comprovante.NumeroNsu,
                BancoCredito = comprovante.Banco,
                AgenciaCredito = comprovante.Agencia,
                ContaCredito = comprovante.Conta,
                DataVencimento = comprovante.DataLancamento,
                DataDebitoCredito = comprovante.DataLancamento,
                DataProcessamento = (dataProcessamento == DateTime.MinValue) ? comprovante.DataLancamento : dataProcessamento,
                DataTransacaoCv = (dataTransacaoCv == DateTime.MinValue) ? comprovante.DataLancamento : dataTransacaoCv,
                ValorVenda = comprovante.ValorBruto,
                ValorTaxaDeDesconto = comprovante.ValorDoDesconto,
                PercentualTaxaDeDesconto = percentualTaxaDesconto,
                NumeroDeParcelas = decimal.Zero.To<int>(),
                ValorLiquido = valorDoAjuste,
                StatusTransacao = comprovante.TipoDeLancamento,
                MotivoAjuste = string.Empty,
                TipoDeAjuste = comprovante.TipoDeAjuste,
                ValorAjuste = valorDoAjuste,
                Produto = comprovante.Produto,
                ResumoId = string.Empty,
                NumeroDoPvAjustado = comprovante.NumeroDoPv,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.COMPROVANTE_DECARTAO_NSU,
                NumeroCv = comprovante.NumeroNsu,
                ValorTaxaDeAntecipacao = comprovante.ValorTaxaAntecipacao,
                NumeroDaParacelaRv = comprovante.NumeroDaParcela,
            };

            return transacaoDeCartao;
        }

        private void ObterTransacoesDeVendasEPagamentos(List<LinxPayCvComprovanteVendaV402> comprovantes)
        {
            foreach (var comprovante in comprovantes)
            {
                var transacaoDeCartao = ObterTransacao(comprovante);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// Builds one sale transaction. A single-installment sale uses whole-sale amounts, and a
        /// sale in installments uses the per-installment amounts.
        /// </summary>
        private TransacaoDeCartao ObterTransacao(LinxPayCvComprovanteVendaV402 comprovante)
        {
            // An installment number of 0 becomes 1, so the installment fields set below always
            // treat the record as installment 1 or later.
            int parcela = comprovante.NumeroDaParcela.To<int>() == decimal.Zero ? decimal.One.To<int>() : comprovante.NumeroDaParcela.To<int>();
            // Up to one installment uses the whole-sale amounts; more uses the per-installment
            // ones. Example: NumeroParcelas 3 takes ValorLiquidoParcela and ValorBrutoParcela.
            decimal valorLiquidoTransacao = Convert.ToInt32(comprovante.NumeroParcelas) <= decimal.One ? comprovante.ValorLiquido : comprovante.ValorLiquidoParcela;
            decimal valorBrutoTransacao = Convert.ToInt32(comprovante.NumeroParcelas) <= decimal.One ? comprovante.ValorBruto : comprovante.ValorBrutoParcela;
            // Zero installments becomes 1, which keeps the divisions by numeroParcelas below from
            // dividing by zero.
            int numeroParcelas = Convert.ToInt32(comprovante.NumeroParcelas) == decimal.Zero ? decimal.One.To<int>() : Convert.ToInt32(comprovante.NumeroParcelas);
            decimal valorTaxaDesconto = 0;
            decimal percentualTaxaDesconto = 0;

            // This percentage starts at 0, so the first tier depends only on the per-installment
            // gross. Each later tier runs only while the percentage is still 0, which includes a
            // rate that rounds to 0.00.
            if (percentualTaxaDesconto <= decimal.Zero && comprovante.ValorBrutoParcela > decimal.Zero)
            {
                percentualTaxaDesconto = Math.Abs(decimal.Round((comprovante.ValorDoDescontoParcela / comprovante.ValorBrutoParcela) * 100, 2));
                valorTaxaDesconto = comprovante.ValorDoDescontoParcela;
            }

            // Second tier: administration fee over the whole gross, with the fee amount split
            // evenly across installments. Example: gross 300, fee 9, 3 installments,
            // per-installment gross 0 gives 3.00% and 3.00 per installment.
            if (percentualTaxaDesconto <= decimal.Zero && comprovante.ValorBruto > decimal.Zero)
            {
                percentualTaxaDesconto = Math.Abs(decimal.Round((comprovante.ValorTaxaAdministracao / comprovante.ValorBruto) * 100, 2));
                valorTaxaDesconto = comprovante.ValorTaxaAdministracao / numeroParcelas;
            }

            // Last tier: the whole-sale discount over gross, with the discount amount split across
            // installments in the same way.
            if (percentualTaxaDesconto <= decimal.Zero && comprovante.ValorBruto > decimal.Zero)
            {
                percentualTaxaDesconto = Math.Abs(decimal.Round((comprovante.ValorDoDesconto / comprovante.ValorBruto) * 100, 2));
                valorTaxaDesconto = comprovante.ValorDoDesconto / numeroParcelas;
            }

            // The full length keeps every character when the trimmed terminal is under
            // 30 characters, e.g. "TERM01" (6) gives 6 and yields "TERM01"; 30 characters or more
            // keeps the first 30.
            var path = (comprovante.NumeroTerminal?.Trim().Length < 30) ? comprovante.NumeroTerminal?.Trim()?.Length : 30;

            // For the terminal, a null or blank value stays as its trimmed form, and otherwise
            // path is set, so path.Value holds a length. Because parcela is at least 1,
            // ValorLiquidoDemaisParcelas always gets the net value, and installment 1 gets it in
            // both installment fields. Matching in settlement uses NSU, transaction date and
            // value.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = ObterTipoDeConciliacao(comprovante.TipoDeLancamento),
                TipoDeOperacao = ObterTipoDeOperacao(comprovante),
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = comprovante.NumeroDoPv,
                Bandeira = comprovante.Bandeira,
                NumeroRvRo = comprovante.SequenciaRegistro,
                DataRvRo = comprovante.DataDoLancamento,
                BancoCredito = comprovante.Banco,
                AgenciaCredito = comprovante.Agencia,
                ContaCredito = comprovante.Conta,
                DataDebitoCredito = comprovante.DataDoLancamento,
                DataTransacaoCv = comprovante.DataDaTransacao,
                NumeroCv = comprovante.NumeroNsu,
                NumeroDocNsu = comprovante.NumeroNsu,
                DataProcessamento = comprovante.DataDoLancamento,
                ValorVenda = valorBrutoTransacao,
                ValorTaxaDeDesconto = valorTaxaDesconto,
                ValorLiquido = valorLiquidoTransacao,
                PercentualTaxaDeDesconto = percentualTaxaDesconto,
                DataVencimento = comprovante.DataDoLancamento,
                StatusTransacao = comprovante.TipoDeLancamento,
                NumeroAutorizacao = string.Empty,
                NumeroDoCartao = string.Empty,
                Produto = comprovante.Produto,
                TipoDeCaptura = comprovante.MeioDeCaptura,
                TipoDeTransacao = comprovante.TipoDeLancamento,
                NumeroDaParacelaRv = parcela.ToString("00"),
                HoraDaTransacaoCv = comprovante.HoraDaTransacao,
                NumeroDoTerminalCv = string.IsNullOrEmpty(comprovante.NumeroTerminal?.Trim()) ? comprovante.NumeroTerminal?.Trim() : comprovante.NumeroTerminal?.Trim()?.Substring(0, path.Value),
                NumeroDoBilhete1 = string.Empty,
                NumeroDeParcelas = numeroParcelas,
                ResumoId = comprovante.SequenciaRegistro,
                TransacaoId = comprovante.NumeroNsu,
                ValorLiquidoParcela1 = parcela == decimal.One ? valorLiquidoTransacao : decimal.Zero,
                ValorLiquidoDemaisParcelas = parcela >= decimal.One ? valorLiquidoTransacao : decimal.Zero,
                NumeroPedido = string.Empty,
                Tid = string.Empty,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.COMPROVANTE_DECARTAO_NSU_DATADATRANSACAO_VALOR
            };

            // Must run after the initializer, because it reads the installment number and the
            // amounts already stored on the transaction.
            FormatarParcelasDaTransacao(transacaoDeCartao);

            return transacaoDeCartao;
        }

        /// <summary>
        /// Replaces Parcelas with a one-element list for the installment this record represents.
        /// Example: NumeroDaParacelaRv "03" gives 3, takes ValorLiquidoDemaisParcelas, and the
        /// entry gets NumeroParcela "03"; a 0 would be written as "01".
        /// </summary>
        private static void FormatarParcelasDaTransacao(TransacaoDeCartao transacao)
        {
            var parcela = transacao.NumeroDaParacelaRv.To<int>();
            var valorLiquidoParcela = parcela switch
            {
                1 => transacao.ValorLiquidoParcela1,
                _ => transacao.ValorLiquidoDemaisParcelas
            };
            var parcelas = new List<TransacaoDeCartaoParcela>();
            var tranParcel = new TransacaoDeCartaoParcela()
            {
                NumeroParcela = parcela == decimal.Zero ? decimal.One.ToString("00") : parcela.ToString("00"),
                NumeroCartao = transacao.NumeroDoCartao,
                DataVencimento = transacao.DataVencimento,
                NumeroAutorizacao = transacao.NumeroAutorizacao,
                StatusCredito = transacao.StatusTransacao,
                ValorParcela = valorLiquidoParcela
            };

            parcelas.Add(tranParcel);
            transacao.Parcelas = parcelas;
        }

        /// <summary>
        /// Lançamento "0" records map by product type, and a "C" with any installment count above
        /// zero, 1 included, counts as parcelado. That guarded case must stay above the plain "C"
        /// case. Codes without a case, such as "P", fall through. After that, lançamento "2" means
        /// anticipation; other records get a discount operation by product, with unknown products
        /// treated as credit à vista discount. TipoDeLancamento must be non-null to reach the
        /// Equals call.
        /// </summary>
        private static TipoDeOperacao ObterTipoDeOperacao(LinxPayCvComprovanteVendaV402 comprovante)
        {
            var tipoDeConciliacao = ObterTipoDeConciliacao(comprovante.TipoDeLancamento);

            if (tipoDeConciliacao == TipoDeConciliacao.COMPROVANTE_DE_CARTAO)
            {
                switch (comprovante.TipoDeProduto)
                {
                    case "D":
                        return TipoDeOperacao.CART_DEBITO;
                    case "C" when comprovante.NumeroParcelas > decimal.Zero:
                        return TipoDeOperacao.CART_CREDITO_PARCELADO;
                    case "C":
                        return TipoDeOperacao.CART_CREDITO_A_VISTA;
                    case "V":
                        return TipoDeOperacao.CART_DEBITO;
                    case "Q":
                        return TipoDeOperacao.CART_DEBITO;
                    case "B":
                        return TipoDeOperacao.CART_DEBITO;
                    default:
                        break;
                }
            }

            if (comprovante.TipoDeLancamento.Equals("2")) return TipoDeOperacao.ANTECIPACAO;

            switch (comprovante.TipoDeProduto)
            {
                case "D":
                    return TipoDeOperacao.CART_DEBITO_DESCONTO;
                case "C":
                    return TipoDeOperacao.CART_CRED_VISTA_DESCONTO;
                case "V":
                    return TipoDeOperacao.CART_DEBITO_DESCONTO;
                case "Q":
                    return TipoDeOperacao.CART_DEBITO_DESCONTO;
                case "B":
                    return TipoDeOperacao.CART_DEBITO_DESCONTO;
                case "P":
                    return TipoDeOperacao.CART_DEBITO_DESCONTO;
                default:
                    return TipoDeOperacao.CART_CRED_VISTA_DESCONTO;
            }
        }

        /// <summary>
        /// The one-entry table maps only lançamento "0" to COMPROVANTE_DE_CARTAO; any other code,
        /// null included, gives DETALHE.
        /// </summary>
        private static TipoDeConciliacao ObterTipoDeConciliacao(string tipoDeLancamento)
        {
            var tipoDeLancamentoParaTipoConciliacaoCartao = new[]
            {
                new { TipoDeLancamento = "0", TipoDeConciliacao = TipoDeConciliacao.COMPROVANTE_DE_CARTAO }
            };

            var temTipoDeLancamento = tipoDeLancamentoParaTipoConciliacaoCartao.Where(x => x.TipoDeLancamento.Equals(tipoDeLancamento)).FirstOrDefault();

            return temTipoDeLancamento?.TipoDeConciliacao ?? TipoDeConciliacao.DETALHE;
        }

        /// <summary>
        /// Layout code, operator, file name and conciliation type come from the reader, not from
        /// the file. The file date comes from the first A0 record; without one, DataEHoraDoArquivo
        /// is not assigned here. The processing type is set to CONSUMIDO_VIA_URA in every case.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            var headerConciliacao = (LinxPayA0HeaderArquivoV402)listaDeRegistrosDoArquivoDeRetorno
                .FirstOrDefault(x => x.GetType() == typeof(LinxPayA0HeaderArquivoV402));
            if (headerConciliacao != null) ConciliacaoDeCartao.DataEHoraDoArquivo = headerConciliacao.DataDoArquivo;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.CONSUMIDO_VIA_URA;
        }
    }
}
