/*
 * Reads a PagSeguro V3.00 sales return file and turns it into a card reconciliation with one
 * transaction per sale detail record. The FileHelpers MultiRecordEngine calls CustomRecordSelector
 * on each line to pick a header, detail, split or trailer type. The parsed records then go to
 * ConvertaListaDeRegistrosEmTransacaoCartao, which fills the reconciliation header first and
 * builds the transactions after it. Each transaction is derived from a detail record plus the
 * header's processing date, and it gets one installment entry. Split and trailer records let the
 * file parse, but no values are taken from them.
 */
#region

using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Venda
{
    public class RetornoPagSeguroVendaV30 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// Must equal columns 42 to 48 of the header line, after trimming.
        /// </summary>
        private const string NomeDaOperadoraECodLayoutDoHeaderDoArquivo = "PAGSG01";

        private const string DoisEspacosEmBranco = "  ";
        private const string VersaoLayout = "003.00";

        public RetornoPagSeguroVendaV30()
        {
            // Layout code, description and operator code come from the transactional layout, for
            // error messages and the reconciliation header.
            LayoutDeConciliacaoDeCartao = new LayoutPagSeguroV30Transacional();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
             new RecordTypeSelector(CustomRecordSelector),
              typeof(PagSeguroV30HeaderTransacional),//primeiro registro no arquivo, header do arquivo
              typeof(PagSeguroV30DetalheTransacional),//detalhe do arquivo
              typeof(PagSeguroV30Split),//3
              typeof(PagSeguroV30Trailer));//ultimo registro no arquivo

        /// <summary>
        /// Checks run in order: header, then sale detail (1) and split (3), then trailer (9). Any
        /// other line throws and stops reading the file, including a line starting with 0 whose
        /// operator code or version does not match.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var type)) return type;

            if (ValidaDetalhes(recordString, out var type1))
            {
                return type1;
            }
            if (ValidaTrailer(recordString, out var typef)) return typef;

            throw new Exception("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " + LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]!");
        }

        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeFor0HeaderDoArquivo(recordString))
            {
                type = typeof(PagSeguroV30HeaderTransacional);
                return true;
            }
            type = null;
            return false;
        }

        private bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeFor1ComprovanteVenda(recordString))
            {
                type1 = typeof(PagSeguroV30DetalheTransacional);
                return true;
            }
            if (SeFor3DetalheSplit(recordString))
            {
                type1 = typeof(PagSeguroV30Split);
                return true;
            }

            type1 = null;
            return false;
        }

        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeFor9TrailerDoArquivo(recordString))
            {
                typef = typeof(PagSeguroV30Trailer);
                return true;
            }
            typef = null;
            return false;
        }

        /// <summary>
        /// Substring needs at least 55 characters, so a line that starts with 0 but is shorter
        /// throws ArgumentOutOfRangeException instead of returning false.
        /// </summary>
        private static bool SeFor0HeaderDoArquivo(string recordString) => recordString.StartsWith("0") && recordString.Substring(42, 7).Trim().Equals(NomeDaOperadoraECodLayoutDoHeaderDoArquivo) && recordString.Substring(49, 6).Contains(VersaoLayout);

        private bool SeFor1ComprovanteVenda(string recordString) => recordString.StartsWith("1");
        private bool SeFor3DetalheSplit(string recordString) => recordString.StartsWith("3");
        /// <summary>
        /// A line starting with 9 is a trailer only when columns 18 and 19 are two blanks. Such a
        /// line that is shorter than 20 characters makes Substring throw.
        /// </summary>
        private static bool SeFor9TrailerDoArquivo(string recordString) => recordString.StartsWith("9") && recordString.Substring(18, 2).Equals(DoisEspacosEmBranco);

        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Clearing first makes the list hold only this file's transactions.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            // Must run before the transactions, because ObterTransacao copies
            // ConciliacaoDeCartao.Operadora, which this step sets.
            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }

        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ObterTransacoesDeVendas(listaDeRegistrosDoArquivoDeRetorno);
        }

        private void ObterTransacoesDeVendas(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Only sale detail records become transactions, kept in file order, and the first
            // header record supplies their processing date.
            var listaComprovantes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(PagSeguroV30DetalheTransacional)).Cast<PagSeguroV30DetalheTransacional>().ToList();
            var header = (PagSeguroV30HeaderTransacional)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(PagSeguroV30HeaderTransacional));
            foreach (var comprovante in listaComprovantes)
            {
                var transacao = ObterTransacao(comprovante, header);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        private TransacaoDeCartao ObterTransacao(PagSeguroV30DetalheTransacional comprovante, PagSeguroV30HeaderTransacional headerArquivo)
        {
            // Installment number 0 is treated as 1.
            var numeroParcela = comprovante.NumeroParcela.To<int>() == decimal.Zero ? decimal.One.To<int>() : comprovante.NumeroParcela.To<int>();
            // When Parcelas is 0 or 1 the net transaction value is used, otherwise the
            // per-installment value. Convert.ToInt32 throws FormatException if Parcelas is not
            // integer text.
            var valorDaParcela = (decimal)Convert.ToInt32(comprovante.Parcelas) <= decimal.One ? comprovante.ValorLiquisoTransacao : comprovante.ValorDaParcela;
            // A count of 0 becomes 1.
            var numeroParcelas = (decimal)Convert.ToInt32(comprovante.Parcelas) == decimal.Zero ? decimal.One.To<int>() : Convert.ToInt32(comprovante.Parcelas);

            // Fee as a percentage of the gross sale, rounded to two places and made positive: a
            // fee of -3.50 on 100.00 gross gives 3.50. A gross of zero or less gives 0, which
            // avoids division by zero.
            var percentualTaxaDeDesconto = comprovante.VendaBruta > decimal.Zero ? Math.Abs(decimal.Round((comprovante.TaxaIntermediacao / comprovante.VendaBruta) * 100, 2)) : decimal.Zero;
            // Fee split evenly over the installments, keeping its sign: 6.00 over 3 installments
            // gives 2.00.
            var valorTaxaDeDesconto = numeroParcelas > decimal.Zero ? (comprovante.TaxaIntermediacao / (decimal)numeroParcelas) : decimal.Zero;
            TipoDeConciliacao tipoDeConciliacao = ObterTipoDeConciliacao(comprovante);

            var tipoDeOperacao = ObterTipoDeOperacao(comprovante);
            // An advance event overrides the reconciliation type chosen from the installment
            // count.
            if (tipoDeOperacao == TipoDeOperacao.Antecipacao)
            {
                tipoDeConciliacao = TipoDeConciliacao.Antecipacao;
            }
            // NumeroCv, NumeroDocNsu, ResumoId and TransacaoId all get the same NSU-or-order
            // value. Bandeira is fixed to "0", and the card number joins CartaoBin, nine asterisks
            // and CartaoHolder. The terminal number is trimmed and capped by MaxLength(30), and
            // matching at settlement is by NSU.
            var transacao = new TransacaoDeCartao()
            {
                TipoDeConciliacao = tipoDeConciliacao,
                TipoDeOperacao = tipoDeOperacao,
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = comprovante.Estabelecimento,
                Bandeira = decimal.Zero.ToString("0")//obtem bandeira em outra regra
            ,
                NumeroRvRo = ObterNumeroRvRo(comprovante).ToString(),
                DataRvRo = headerArquivo.DataProcessamento
            ,
                DataTransacaoCv = comprovante.DataTransacao
            ,
                NumeroCv = ObterComprovanteNumeroNsu(comprovante)
            ,
                NumeroDocNsu = ObterComprovanteNumeroNsu(comprovante),
                DataProcessamento = headerArquivo.DataProcessamento
            ,
                ValorVenda = comprovante.VendaBruta
            ,
                ValorTaxaDeDesconto = valorTaxaDeDesconto
            ,
                ValorLiquido = comprovante.ValorDaParcela
            ,
                PercentualTaxaDeDesconto = percentualTaxaDeDesconto
            ,
                DataVencimento = comprovante.PrevisaoPagamento
            ,
                StatusTransacao = comprovante.StatusPagamento
            ,
                NumeroAutorizacao = ObterNumeroAutorizacao(comprovante)
            ,
                NumeroDoCartao = comprovante.CartaoBin + "*********" + comprovante.CartaoHolder,
                Produto = comprovante.MeioDePagamento
            ,
                TipoDeCaptura = comprovante.MeioCaptura
            ,
                TipoDeTransacao = comprovante.TipoTransacao
            ,
                NumeroDaParacelaRv = numeroParcela.ToString("00"),
                HoraDaTransacaoCv = comprovante.HoraVendaAjuste
            ,
                NumeroDoTerminalCv = comprovante.NumeroSerieLeitor.Trim().MaxLength(30)
            ,
                NumeroDoBilhete1 = string.Empty
            ,
                NumeroDeParcelas = numeroParcelas
            ,
                ResumoId = ObterComprovanteNumeroNsu(comprovante),
                TransacaoId = ObterComprovanteNumeroNsu(comprovante),
                ValorLiquidoParcela1 = numeroParcela == decimal.One ? valorDaParcela : decimal.Zero,
                ValorLiquidoDemaisParcelas = numeroParcela >= decimal.One ? valorDaParcela : decimal.Zero,
                NumeroPedido = comprovante.NrPedido?.Trim(),
                Tid = comprovante.IdTransacao?.Trim(),
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.Nsu
            };

            // Account debits take the processing date as their debit/credit date, while other
            // operations leave it unset here.
            if (transacao.TipoDeOperacao == TipoDeOperacao.DebitoEmConta)
            {
                transacao.DataDebitoCredito = transacao.DataProcessamento;
            }

            // Runs last because it reads the installment number, values, card, due date,
            // authorization and status already set on the transaction.
            FormatarParcelasDaTransacao(transacao);

            return transacao;
        }

        private static string ObterNumeroAutorizacao(PagSeguroV30DetalheTransacional comprovante)
        {
            // Falls back to the trimmed order number when the authorization is blank or all zeros;
            // "000000" trims to empty, so the order number is used. Otherwise the authorization is
            // returned untrimmed.
            var numeroAutorizacao = string.IsNullOrEmpty(comprovante.NumeroAutorizacao?.Trim()) || string.IsNullOrEmpty(comprovante.NumeroAutorizacao?.TrimStart('0')) ? comprovante.NrPedido?.Trim() : comprovante.NumeroAutorizacao;
            return numeroAutorizacao;
        }

        private static int ObterNumeroRvRo(PagSeguroV30DetalheTransacional comprovante)
        {
            // Keeps the last nine characters of the NSU, or of the order number when the NSU is
            // blank, and converts them with To<int>.
            const int numeroDeDigitosDoRv = 9;
            if (string.IsNullOrEmpty(comprovante.NumeroNsu?.Trim()))//se nao informou o numeroNsu da transacao, considera o nrPedido
            {
                var posicaoInicialDoValorDoRv = (comprovante.NrPedido?.RemovaSimbolos()?.NoSpaces()?.Trim() ?? "").Length - numeroDeDigitosDoRv;

                // Gives 0 when EhSomenteNumeros is false. Longer order numbers keep their last
                // nine characters: "00012345678901" (14 characters) starts at 5 and gives
                // 345678901. Shorter ones are converted whole.
                var idDoResumo = !comprovante.NrPedido.EhSomenteNumeros() ? decimal.Zero.To<int>() : comprovante.NrPedido?.Trim().Length > numeroDeDigitosDoRv ? comprovante.NrPedido.Substring(posicaoInicialDoValorDoRv, numeroDeDigitosDoRv).Trim().To<int>() : (comprovante.NrPedido?.RetornaSomenteNumeros()?.Trim()).To<int>();

                return idDoResumo;
            }
            else
            {//caso tenha o numeroNsu,
                var posicaoInicialDoValorDoRv = comprovante.NumeroNsu.Length - numeroDeDigitosDoRv;

                // An NSU longer than nine characters keeps its last nine: "123456789012" starts at
                // 3 and gives 456789012. Shorter ones are trimmed and converted whole.
                var numeroRv = comprovante.NumeroNsu.Length > numeroDeDigitosDoRv ? comprovante.NumeroNsu.Substring(posicaoInicialDoValorDoRv, numeroDeDigitosDoRv).Trim().To<int>() : comprovante.NumeroNsu.Trim().To<int>();

                return numeroRv;
            }
        }

        private static string ObterComprovanteNumeroNsu(PagSeguroV30DetalheTransacional comprovante)
        {
            string resumoPagador;
            // A blank NSU falls back to the trimmed order number. Otherwise the trimmed NSU is cut
            // to its first 20 characters, unlike the RV/RO number, which keeps the last nine.
            if (string.IsNullOrEmpty(comprovante.NumeroNsu.Trim()))//se nao informou o numeroNsu da transacao, considera o nrPedido
            {
                resumoPagador = comprovante.NrPedido?.Trim();
            }
            else
            {//caso tenha o numeroNsu,
                resumoPagador = comprovante.NumeroNsu.Trim().Length > 20 ? comprovante.NumeroNsu.Trim().Substring(0, 20) : comprovante.NumeroNsu.Trim();
            }

            return resumoPagador;
        }

        private static void FormatarParcelasDaTransacao(TransacaoDeCartao transacao)
        {
            var numeroParcela = transacao.NumeroDaParacelaRv.To<int>();
            var valor = decimal.Zero;
            // Installment 1 takes ValorLiquidoParcela1, and any other number, including 0, takes
            // ValorLiquidoDemaisParcelas.
            switch (numeroParcela)
            {
                case 1:
                    valor = transacao.ValorLiquidoParcela1;
                    break;

                default:
                    valor = transacao.ValorLiquidoDemaisParcelas;
                    break;
            }

            List<TransacaoDeCartaoParcela> parcelas = new List<TransacaoDeCartaoParcela>()
            {
                new TransacaoDeCartaoParcela()
                {
                    // Zero is written as "01", so the entry never carries installment 00.
                    NumeroParcela = numeroParcela == decimal.Zero ? decimal.One.ToString("00") : numeroParcela.ToString("00"),
                    NumeroCartao = transacao.NumeroDoCartao,
                    DataVencimento = transacao.DataVencimento,
                    NumeroAutorizacao = transacao.NumeroAutorizacao,
                    StatusCredito = transacao.StatusTransacao,
                    ValorParcela = valor
                }
            };

            // Replaces any existing list with exactly one installment entry.
            transacao.Parcelas = parcelas;
        }

        #region Validacoes das regras

        private TipoDeOperacao ObterTipoDeOperacao(PagSeguroV30DetalheTransacional comprovante)
        {
            // Event codes win over the installment count: 06 advance, 05 chargeback, 03 reversal,
            // 02 Indevido. Parcelas decides only when none of them matches.
            if (comprovante.TipoEvento.Equals("06"))
                return TipoDeOperacao.Antecipacao;
            if (comprovante.TipoEvento.Equals("05"))
                return TipoDeOperacao.Chargeback;
            if (comprovante.TipoEvento.Equals("03"))
                return TipoDeOperacao.Estorno;
            if (comprovante.TipoEvento.Equals("02"))
                return TipoDeOperacao.Indevido;
            // Parcelas 00 means account debit, 01 a sale, and any other value Bonificacao.
            switch (comprovante.Parcelas)
            {
                case "00":
                    return TipoDeOperacao.DebitoEmConta;

                case "01":
                    return TipoDeOperacao.Venda;

                default:
                    return TipoDeOperacao.Bonificacao;
            }
        }

        /// <summary>
        /// Installment count 00 maps to Antecipacao and any other value to Transacional;
        /// ObterTransacao still overrides this for event 06.
        /// </summary>
        private TipoDeConciliacao ObterTipoDeConciliacao(PagSeguroV30DetalheTransacional comprovante)
        {
            //1 - Crédito '01' / 2 - Debito '00' - TABELA O20
            var tipoDeConciliacao = comprovante.Parcelas.Equals("00") ? TipoDeConciliacao.Antecipacao : TipoDeConciliacao.Transacional;
            return tipoDeConciliacao;
        }

        /// <summary>
        /// Obtém todos os dados do header do arquivo de retorno.
        /// </summary>
        /// <param name="listaDeRegistrosDoArquivoDeRetorno"></param>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            var header = (PagSeguroV30HeaderTransacional)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(PagSeguroV30HeaderTransacional));
            // Without a header record DataEHoraDoArquivo is left unchanged.
            if (header != null)
                ConciliacaoDeCartao.DataEHoraDoArquivo = header.DataProcessamento;

            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.OnlineConciliacaoBackOffice;
        }

        #endregion Validacoes das regras
    }
}
