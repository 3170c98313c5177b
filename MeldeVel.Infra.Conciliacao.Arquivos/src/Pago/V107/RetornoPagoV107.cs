/*
 * Parses a fixed-width PAGO return file with a FileHelpers MultiRecordEngine and turns its records
 * into the base class's card reconciliation object. A selector reads each line's first character
 * and fixed positions to pick the header, transaction or trailer class, and throws when a line
 * matches none. Conversion clears the transaction list, fills header fields, then builds one
 * TransacaoDeCartao per transaction record. Types "1", "2" and "4" go through the sale and payment
 * builder with a single parcel, and type "3" goes through the adjustment builder. The first header
 * record supplies branch number and file date for every transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using Enums = MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago.V107
{
    /// <summary>
    /// The layout object set in the constructor supplies the code, description and operator used in
    /// the error message and in the reconciliation header.
    /// </summary>
    public class RetornoPagoV107 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// Nome da operadora que é escrito no campo 2 do headerArquivo do arquivo de layout PAGO.
        /// </summary>
        private const string NomeDaOperadoraDoHeaderDoArquivo = "PAGO SA";
        /// <summary>
        /// Conteúdo esperado nas posições de validação dos registros de transação e de trailer do arquivo PAGO.
        /// </summary>
        private const string DoisEspacosEmBranco = "  ";
        /// <summary>
        /// Tipos de registro de transação.
        /// </summary>
        private readonly string[] _tiposDeRegistroTransacao;

        /// <summary>
        /// Sets LayoutDeConciliacaoDeCartao before any parsing, because both the selector's error
        /// message and ObtemHeaderDaConciliacao read it.
        /// </summary>
        public RetornoPagoV107()
        {
            LayoutDeConciliacaoDeCartao = new LayoutPagoV107();
            // These four codes are the record types accepted as transaction lines; all of them
            // parse into Pago1TransacaoV107 and are split later by TipoDeTransacao.
            _tiposDeRegistroTransacao = new[] { TipoDeRegistroPago107.TipoDeRegistroTransacao, TipoDeRegistroPago107.TipoDeRegistroCancelamento, TipoDeRegistroPago107.TipoDeRegistroPagamento, TipoDeRegistroPago107.TipoDeRegistroAjuste };
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Registers the three record classes the selector can return; FileHelpers calls
            // CustomRecordSelector for each line to choose among them.
            var engine = new MultiRecordEngine(new RecordTypeSelector(CustomRecordSelector), typeof(Pago0HeaderArquivoV107), typeof(Pago1TransacaoV107), typeof(Pago9TrailerV107));
            return engine;
        }

        /// <summary>
        /// Tries header, then transaction, then trailer, returning the first match. A line matching
        /// none raises an exception naming the layout code and description, which stops the whole
        /// read. Each check reads fixed positions, so a line too short for a Substring call it
        /// reaches throws ArgumentOutOfRangeException instead.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type;

            if (ValidaHeaders(recordString, out type))
                return type;

            if (ValidaDetalhes(recordString, out type))
                return type;

            if (ValidaTrailer(recordString, out type))
                return type;

            throw new Exception("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " +
                                LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]!");
        }

        /// <summary>
        /// Each Valida method follows the Try pattern: true with the record class, or false with a
        /// null type so the next check runs.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeFor0HeaderDoArquivo(recordString))
            {
                type = typeof(Pago0HeaderArquivoV107);
                return true;
            }
            type = null;
            return false;
        }

        private bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeFor1234Transacao(recordString))
            {
                type1 = typeof(Pago1TransacaoV107);
                return true;
            }
            type1 = null;
            return false;
        }

        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeFor9TrailerDoArquivo(recordString))
            {
                typef = typeof(Pago9TrailerV107);
                return true;
            }
            typef = null;
            return false;
        }

        /// <summary>
        /// A header starts with "0" and has "PAGO SA" in characters 1 to 30 once padding is
        /// trimmed; for example "0" followed by "PAGO SA" and 23 spaces passes. Once it starts with
        /// "0", the line needs at least 31 characters.
        /// </summary>
        private static bool SeFor0HeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith(TipoDeRegistroPago107.TipoDeRegistroHeader)
                   && recordString.Substring(1, 30).Trim().Equals(NomeDaOperadoraDoHeaderDoArquivo);
        }

        /// <summary>
        /// The first character must be one of "1" to "4", and the characters at zero-based
        /// positions 311 and 312 must both be spaces, so a matching line has at least 313
        /// characters.
        /// </summary>
        private bool SeFor1234Transacao(string recordString)
        {
            return _tiposDeRegistroTransacao.Contains(recordString.Substring(0, 1))
                   && recordString.Substring(311, 2).Equals(DoisEspacosEmBranco);
        }

        /// <summary>
        /// A trailer starts with "9" and has two spaces at zero-based positions 17 and 18.
        /// </summary>
        private static bool SeFor9TrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith(TipoDeRegistroPago107.TipoDeRegistroTrailer)
                   && recordString.Substring(17, 2).Equals(DoisEspacosEmBranco);
        }

        /// <summary>
        /// ObtemHeaderDaConciliacao sets ConciliacaoDeCartao.Operadora, which every transaction
        /// builder copies, so it must run before ObtemTransacoesDaConciliacao. Clearing first keeps
        /// transactions from an earlier file converted by the same instance out of the result.
        /// </summary>
        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();
            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
            return ConciliacaoDeCartao;
        }

        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Only the first header record is used, matched by exact runtime type.
            var headerArquivo = (Pago0HeaderArquivoV107) listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(Pago0HeaderArquivoV107));
            var comprovantes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Pago1TransacaoV107)).Cast<Pago1TransacaoV107>().ToList();
            // Sales and payments are appended before adjustments, so the resulting list is grouped
            // by that split rather than following file order.
            ObterTransacoesDeVendasEPagamentos(comprovantes, headerArquivo);
            ObterTransacoesDeAjustes(comprovantes, headerArquivo);
        }

        /// <summary>
        /// Only records whose TipoDeTransacao is "3" are converted here; each produces one entry
        /// appended to the shared list.
        /// </summary>
        private void ObterTransacoesDeAjustes(List<Pago1TransacaoV107> comprovantesAjustados, Pago0HeaderArquivoV107 headerArquivo)
        {
            var listaDeTransacaoDeVendaEPagamento = new List<string>() { TipoDeRegistroPago107.TipoDeRegistroAjuste };
            foreach (var transacao in comprovantesAjustados.Where(x => listaDeTransacaoDeVendaEPagamento.Contains(x.TipoDeTransacao)))
            {
                var transacaoJaProcessada = ObterTransacaoAjustes(transacao, headerArquivo);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoJaProcessada);
            }
        }

        private TransacaoDeCartao ObterTransacaoAjustes(Pago1TransacaoV107 comprovante, Pago0HeaderArquivoV107 headerArquivo)
        {
            decimal percentualTaxaDeDesconto = 0;

            // The fee percentage is fee over gross times 100, rounded to two places with the
            // default to-even rounding and made positive. For ValorTaxaAdmin 2.50 and
            // ValorTransacao 80.00, 3.125 becomes 3.12. A gross value of zero or less leaves 0 and
            // avoids dividing by zero.
            if (comprovante.ValorTransacao > 0)
                percentualTaxaDeDesconto = Math.Abs(Math.Round(comprovante.ValorTaxaAdmin / comprovante.ValorTransacao * 100, 2));

            // TipoAjuste 1 maps to Credito; 2 and any other value map to Debito.
            var tipoDeOperacao = comprovante.TipoAjuste == TipoDeAjustePago107.TipoDeAjusteCredito ? TipoDeOperacao.Credito : TipoDeOperacao.Debito;
            // Adjustments take DataRvRo and DataProcessamento from the header date and report
            // NumeroDeParcelas as 0. FormatarParcelasDaTransacao is not called for them.
            // ValorLiquido is used as ValorAjuste, and the entry is marked Ajustado with the
            // header's ProjetoParceiro as the adjusted PV.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = ObterTipoDeConciliacao(comprovante),
                TipoDeOperacao = tipoDeOperacao,

                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = headerArquivo.ProjetoParceiro,

                Bandeira = comprovante.Bandeira,

                NumeroRvRo = comprovante.SequencialRegistro,
                DataRvRo = headerArquivo.DataDoArquivo,

                BancoCredito = string.Empty,
                AgenciaCredito = string.Empty,
                ContaCredito = string.Empty,

                DataVencimento = comprovante.DataDoPagamento,
                DataDebitoCredito = comprovante.DataDoPagamento,

                DataProcessamento = headerArquivo.DataDoArquivo,
                DataTransacaoCv = comprovante.DataTransacao,

                ValorVenda = comprovante.ValorTransacao,
                ValorTaxaDeDesconto = comprovante.ValorTaxaAdmin,

                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                NumeroDeParcelas = 0.To<int>(),
                ValorLiquido = comprovante.ValorLiquido,

                StatusTransacao = comprovante.TipoDeLancamento,

                MotivoAjuste = string.Empty,
                TipoDeAjuste = comprovante.TipoAjuste.ToString(),
                ValorAjuste = comprovante.ValorLiquido,

                Produto = comprovante.Bandeira,
                TipoDeTransacao = comprovante.TipoVenda.To<string>(),

                ResumoId = string.Empty,
                NumeroDoPvAjustado = headerArquivo.ProjetoParceiro,
                IdentificadoNaBaixaPor = Enums.TipoAgrupadorNaBaixaEnum.Ajustado,

                NumeroDocNsu = comprovante.NumeroNsu,
                NumeroCv = comprovante.NumeroNsu,
                ValorTaxaDeAntecipacao = comprovante.ValorTaxaAntecipacao,

                NumeroDaParacelaRv = comprovante.NumeroDaParcela,

            };

            return transacaoDeCartao;
        }

        /// <summary>
        /// Records of types "1", "2" and "4" are converted one by one through ObterTransacao and
        /// appended to the shared list.
        /// </summary>
        private void ObterTransacoesDeVendasEPagamentos(List<Pago1TransacaoV107> comprovantes, Pago0HeaderArquivoV107 headerArquivo)
        {
            var listaDeTransacaoDeVendaEPagamento =
                new List<string>() { TipoDeRegistroPago107.TipoDeRegistroTransacao
                                    ,TipoDeRegistroPago107.TipoDeRegistroCancelamento,
                                    TipoDeRegistroPago107.TipoDeRegistroPagamento };
            foreach (var transacao in comprovantes.Where(x => listaDeTransacaoDeVendaEPagamento.Contains(x.TipoDeTransacao)))
            {
                var transacaoJaProcessada = ObterTransacao(transacao, headerArquivo);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoJaProcessada);
            }
        }

        private TransacaoDeCartao ObterTransacao(Pago1TransacaoV107 comprovante, Pago0HeaderArquivoV107 headerArquivo)
        {
            // A parcel number of 0 is treated as 1, so NumeroDaParacelaRv never becomes "00" on
            // this path.
            var numeroDaParcela = (comprovante.NumeroDaParcela.To<int>()) == 0 ? 1.To<int>() : comprovante.NumeroDaParcela.To<int>();
            // With one instalment or none, the whole ValorLiquido is the parcel value; otherwise
            // the per-parcel net value is used. For example, NumeroParcelas 3 and NumeroDaParcela
            // 2 give parcel "02", three parcels and ValorLiquidoParcela as the value.
            var valorLiquidoDaParcela = Convert.ToInt32(comprovante.NumeroParcelas) <= 1
                ? comprovante.ValorLiquido
                : comprovante.ValorLiquidoParcela;
            // Zero instalments means a single payment, reported as 1.
            var numeroDeParcelas = Convert.ToInt32(comprovante.NumeroParcelas) == 0
                ? 1.To<int>()
                : Convert.ToInt32(comprovante.NumeroParcelas);
            decimal percentualTaxaDeDesconto = 0;

            // Same rounded, absolute fee percentage as the adjustment builder, and 0 when the
            // gross value is not positive.
            if (comprovante.ValorTransacao > 0)
                percentualTaxaDeDesconto = Math.Abs(Math.Round(comprovante.ValorTaxaAdmin / comprovante.ValorTransacao * 100, 2));

            // TipoDeTransacao is always "01", because 1.00M formatted with "00" yields "01". Since
            // numeroDaParcela is at least 1, parcel 1 fills both ValorLiquidoParcela1 and
            // ValorLiquidoDemaisParcelas, while later parcels fill only the second. DataRvRo uses
            // the transaction date, unlike adjustments, and the entry is identified in settlement
            // by Resumo, with SequencialRegistro as ResumoId.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = ObterTipoDeConciliacao(comprovante),
                TipoDeOperacao = ObterTipoDeOperacao(comprovante),
                TipoDeTransacao = 1.00M.ToString("00"),

                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = headerArquivo.ProjetoParceiro,

                Bandeira = comprovante.Bandeira,

                NumeroRvRo = comprovante.SequencialRegistro,
                DataRvRo = comprovante.DataTransacao,

                NumeroDaParacelaRv = numeroDaParcela.ToString("00"),
                BancoCredito = string.Empty,
                AgenciaCredito = string.Empty,
                ContaCredito = string.Empty,
                DataDebitoCredito = comprovante.DataDoPagamento,
                DataTransacaoCv = comprovante.DataTransacao,
                HoraDaTransacaoCv = comprovante.HoraTransacao,
                NumeroCv = comprovante.NumeroNsu,
                NumeroDocNsu = comprovante.NumeroNsu,
                NumeroDoTerminalCv = comprovante.NumeroTerminal,
                DataProcessamento = headerArquivo.DataDoArquivo,
                NumeroDoBilhete1 = string.Empty,

                ValorVenda = comprovante.ValorTransacao,
                ValorTaxaDeDesconto = comprovante.ValorTaxaAdmin,
                ValorLiquido = comprovante.ValorLiquido,
                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,

                NumeroDeParcelas = numeroDeParcelas,

                DataVencimento = comprovante.DataDoPagamento,

                ResumoId = comprovante.SequencialRegistro,
                TransacaoId = comprovante.NumeroNsu,
                ValorLiquidoParcela1 = numeroDaParcela == 1 ? valorLiquidoDaParcela : 0,
                ValorLiquidoDemaisParcelas = numeroDaParcela >= 1 ? valorLiquidoDaParcela : 0,
                NumeroPedido = string.Empty,
                StatusTransacao = comprovante.TipoDeLancamento,
                NumeroAutorizacao = string.Empty,
                NumeroDoCartao = string.Empty,

                Tid = string.Empty,
                TipoDeCaptura = comprovante.MeioDeCaptura,

                Produto = comprovante.Bandeira,
                IdentificadoNaBaixaPor = Enums.TipoAgrupadorNaBaixaEnum.Resumo,

            };

            // Must run after the initializer, since it reads NumeroDaParacelaRv and the per-parcel
            // values set there.
            FormatarParcelasDaTransacao(transacaoDeCartao);

            return transacaoDeCartao;
        }

        /// <summary>
        /// Builds a one-element Parcelas list, replacing any existing one. The parcel number is
        /// parsed back from its "00" string. Parcel 1 takes ValorLiquidoParcela1 and any other
        /// number takes ValorLiquidoDemaisParcelas; for example, "03" picks the latter.
        /// </summary>
        private static void FormatarParcelasDaTransacao(TransacaoDeCartao transacao)
        {
            var numeroDaParcela = transacao.NumeroDaParacelaRv.To<int>();
            var valorLiquidoDaParcela = numeroDaParcela == 1
                ? transacao.ValorLiquidoParcela1
                : transacao.ValorLiquidoDemaisParcelas;

            transacao.Parcelas = new List<TransacaoDeCartaoParcela>()
                                 {
                                     new TransacaoDeCartaoParcela
                                     {
                                         // A zero parcel number is written as "01", matching the
                                         // default applied in ObterTransacao.
                                         NumeroParcela = (numeroDaParcela == 0)? 1.00m.ToString("00") : numeroDaParcela.ToString("00"),
                                         NumeroCartao = transacao.NumeroDoCartao,
                                         DataVencimento = transacao.DataVencimento,
                                         NumeroAutorizacao = transacao.NumeroAutorizacao,
                                         StatusCredito = transacao.StatusTransacao,
                                         ValorParcela = valorLiquidoDaParcela
                                     }
                                 };
        }

        /// <summary>
        /// Operational entries become PreDatadoParcelado when TipoVenda is 3 and NumeroParcelas is
        /// above 0, and Credito otherwise. For the rest, record type "2" is ChargeBack and type "4"
        /// with lancamento "3" is Antecipacao. TipoVenda 1 is Debito, and everything else,
        /// TipoVenda 3 included, is ParceladoLoja.
        /// </summary>
        private static Enums.TipoDeOperacao ObterTipoDeOperacao(Pago1TransacaoV107 comprovante)
        {
            var tipoDeConciliacao = ObterTipoDeConciliacao(comprovante);
            if (tipoDeConciliacao == Enums.TipoDeConciliacao.Operacional)
            {
                if (comprovante.TipoVenda.Equals(3) && Convert.ToDecimal(comprovante.NumeroParcelas) > 0)
                    return Enums.TipoDeOperacao.PreDatadoParcelado;

                return Enums.TipoDeOperacao.Credito;
            }

            if (comprovante.TipoDeTransacao.Equals("2"))
                return Enums.TipoDeOperacao.ChargeBack;

            // TipoDeLancamento is compared without trimming here, unlike in
            // ObterTipoDeConciliacao, so the value must be exactly "3".
            if (comprovante.TipoDeTransacao.Equals("4") && comprovante.TipoDeLancamento == "3")
                return Enums.TipoDeOperacao.Antecipacao;

            // Case 3 and the fallback give the same result, so only TipoVenda 1 changes the
            // outcome.
            switch (comprovante.TipoVenda)
            {
                case 1:
                    return Enums.TipoDeOperacao.Debito;
                case 3:
                    return Enums.TipoDeOperacao.ParceladoLoja;
            }
            return Enums.TipoDeOperacao.ParceladoLoja;
        }

        /// <summary>
        /// Only a trimmed TipoDeLancamento of "1" is operational; "2", "3", blanks and any other
        /// value are financial. Both builders and ObterTipoDeOperacao call this, so changing the
        /// set changes conciliation and operation type together.
        /// </summary>
        private static Enums.TipoDeConciliacao ObterTipoDeConciliacao(Pago1TransacaoV107 comprovante)
        {
            var tiposDeConciliacaoOperacional = new[] { TipoDeLancamentoPago107.TipoLancamentoPrevisao };

            return tiposDeConciliacaoOperacional.Contains(comprovante.TipoDeLancamento.Trim())
                ? Enums.TipoDeConciliacao.Operacional
                : Enums.TipoDeConciliacao.Financeira;
        }

        /// <summary>
        /// Copies layout code, operator code, file name and conciliation type from the layout and
        /// base class, then takes the file date from the first header record.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            var headerArquivo =
                (Pago0HeaderArquivoV107)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(
                    x => x.GetType() == typeof(Pago0HeaderArquivoV107));
            // Without a header record, DataEHoraDoArquivo keeps whatever value it already had.
            if (headerArquivo != null)
                ConciliacaoDeCartao.DataEHoraDoArquivo = headerArquivo.DataDoArquivo;

            // The processing type is set to Financeira for the whole file, even when individual
            // transactions are classified Operacional.
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = Enums.TipoDeProcessamentoEnum.Financeira;
        }
    }
}
