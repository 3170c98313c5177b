/*
 * Reads a fixed-width card reconciliation return file with FileHelpers and turns its records into
 * card transactions on the shared ConciliacaoDeCartao object. A record selector picks one of eight
 * record types for each line from its first character and, for some types, a marker at a fixed
 * position; an unknown line aborts the read. Conversion clears the transaction list, fills the
 * header data, then adds sales and payment transactions, then anticipation ones, then adjustments,
 * in that order. Recognising type-3 lines depends on the static status list loaded by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V103
{
    public class RetornoGetNetV103 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// Static because the static SeFor3Ajustes reads it; every constructor call overwrites it,
        /// so all instances share the list loaded last.
        /// </summary>
        private static List<StatusDoCreditoCartao> _statusPagamentoGetNet;

        /// <summary>
        /// Compared with the eight characters at zero-based position 23 of a line starting with "0"
        /// to accept it as the header.
        /// </summary>
        private const string ArquivoEVersaoNoHeader = "CEADM100";
        /// <summary>
        /// Compared exactly, with no trim, against the comprovante's Bandeira in
        /// ObterTipoDeOperacao, so a space-padded brand does not match.
        /// </summary>
        private const string BandeiraVisaCredito = "CVC";
        /// <summary>
        /// A line starting with "9" is the trailer only if its characters at positions 10 and 11
        /// equal this value.
        /// </summary>
        private const string DoisEspacosEmBranco = "  ";
        /// <summary>
        /// The "01" check in ObterTipoDeOperacaoAjuste compares the sign untrimmed, while the
        /// "02"/"08" check and the sign fallback trim it first.
        /// </summary>
        private const string SinalMenosDebito = "-";
        private const string SinalMaisCredito = "+";

        /// <summary>
        /// Product codes matched exactly against resumo.Produto; with a brand other than
        /// BandeiraVisaCredito, a match turns a credit sale into DebitoAutomatico and a debit sale
        /// into VendaDebitoDebito.
        /// </summary>
        private readonly List<string> _listaProdutoDebito = new List<string>()
        {
            "SR",
            "SE",
            "PV",
            "PM",
            "ED"
        };

        /// <summary>
        /// The layout must be assigned first because the status list is read from it.
        /// </summary>
        public RetornoGetNetV103()
        {
            LayoutDeConciliacaoDeCartao = new LayoutGetNetV103();
            _statusPagamentoGetNet = LayoutDeConciliacaoDeCartao.ObterStatusDeCredito();
        }

        /// <summary>
        /// Lists every record type the engine may produce; CustomRecordSelector decides which one
        /// each line becomes.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(CustomRecordSelector,
                typeof(GetNet0HeaderArquivoV103),
                typeof(GetNet1ResumoDeOperacaoV103),
                typeof(GetNet2ComprovanteVendaV103),
                typeof(GetNet3AjustesV103),
                typeof(GetNet4DetalheAntecipacaoV103),
                typeof(GetNet5DetalheOperacaDeGravameV103),
                typeof(GetNet6DetalheRecebiveisOperacaoGravameV103),
                typeof(GetNet9TrailerV103));
        }

        /// <summary>
        /// Tries the header, then the detail types 1 to 6, then the trailer, and returns the first
        /// match. A line no check accepts throws with the layout code and description, so one stray
        /// line fails the whole file.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var type)) return type;

            if (ValidaDetalhes(recordString, out var type1)) return type1;

            if (ValidaTrailer(recordString, out var type2)) return type2;

            throw new Exception(
                $"Arquivo incompatível com o Layout [{LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]");
        }

        /// <summary>
        /// Sets type to null and returns false when the line is not a header, so the caller can try
        /// the next group.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeFor0HeaderDoArquivo(recordString))
            {
                type = typeof(GetNet0HeaderArquivoV103);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Checks run in record-number order and each one first tests the leading character, so at
        /// most one detail type can match. Types 1, 5 and 6 are accepted on the first character
        /// alone; 2, 3 and 4 also need a fixed-position marker.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeFor1ResumoVenda(recordString))
            {
                type1 = typeof(GetNet1ResumoDeOperacaoV103);
                return true;
            }

            if (SeFor2ComprovanteDeVenda(recordString))
            {
                type1 = typeof(GetNet2ComprovanteVendaV103);
                return true;
            }

            if (SeFor3Ajustes(recordString))
            {
                type1 = typeof(GetNet3AjustesV103);
                return true;
            }

            if (SeFor4DetalheAntecipacao(recordString))
            {
                type1 = typeof(GetNet4DetalheAntecipacaoV103);
                return true;
            }

            if (SeFor5DetalheOperacaDeGravame(recordString))
            {
                type1 = typeof(GetNet5DetalheOperacaDeGravameV103);
                return true;
            }

            if (SeFor6DetalheRecebiveisOperacaoGravame(recordString))
            {
                type1 = typeof(GetNet6DetalheRecebiveisOperacaoGravameV103);
                return true;
            }
            
            type1 = null;
            return false;

        }

        /// <summary>
        /// Same out-parameter pattern as ValidaHeaders: null and false when the line is not a
        /// trailer.
        /// </summary>
        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeFor9TrailerDoArquivo(recordString))
            {
                typef = typeof(GetNet9TrailerV103);
                return true;
            }

            typef = null;
            return false;

        }

        private static bool SeFor6DetalheRecebiveisOperacaoGravame(string recordString)
        {
            return recordString.StartsWith("6");
        }

        private static bool SeFor5DetalheOperacaDeGravame(string recordString)
        {
            return recordString.StartsWith("5");
        }

        private static bool SeFor0HeaderDoArquivo(string recordString)
        {
            // Substring(23, 8) needs at least 31 characters; a shorter line starting with "0"
            // throws ArgumentOutOfRangeException instead of returning false.
            return recordString.StartsWith("0") && recordString.Substring(23, 8).Equals(ArquivoEVersaoNoHeader);
        }

        private static bool SeFor1ResumoVenda(string recordString)
        {
            return recordString.StartsWith("1");
        }

        private static bool SeFor2ComprovanteDeVenda(string recordString)
        {
            // The single character at zero-based position 143 must be C, X or E.
            // ObterTipoDeOperacao later treats anything but "C" as a reversal.
            return recordString.StartsWith("2") && new[] {"C", "X", "E"}.Contains(recordString.Substring(143, 1));
        }

        private static bool SeFor3Ajustes(string recordString)
        {
            // The two characters at position 133 must equal the Codigo of some credit status
            // loaded from the layout; the substring is taken again for each status compared.
            return recordString.StartsWith("3") &&
                   _statusPagamentoGetNet.Exists(x => x.Codigo == recordString.Substring(133, 2));
        }

        private static bool SeFor4DetalheAntecipacao(string recordString)
        {
            // Requires "AC" at positions 132 and 133.
            return recordString.StartsWith("4") && recordString.Substring(132, 2).Equals("AC");

        }

        private static bool SeFor9TrailerDoArquivo(string recordString)
        {
            // Requires at least 12 characters, otherwise Substring throws.
            return recordString.StartsWith("9") && recordString.Substring(10, 2).Equals(DoisEspacosEmBranco);
        }

        /// <summary>
        /// Clearing first keeps a second conversion on the same reader from adding to the previous
        /// file's transactions; the same shared object is filled and returned.
        /// </summary>
        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(
            object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }


        /// <summary>
        /// Records are filtered with GetType() equality, so only these exact classes are gathered.
        /// Only resumo, comprovante and ajuste records feed transactions here.
        /// </summary>
        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var resumoTransacional = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(GetNet1ResumoDeOperacaoV103))
                .Cast<GetNet1ResumoDeOperacaoV103>().ToList();

            var comprovantes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(GetNet2ComprovanteVendaV103))
                .Cast<GetNet2ComprovanteVendaV103>().ToList();

            var comprovantesAjustados = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(GetNet3AjustesV103))
                .Cast<GetNet3AjustesV103>().ToList();

            // The order of these three calls fixes the order of the transactions in the output
            // list.
            ObterTransacoesDeVendasEPagamentos(resumoTransacional, comprovantes);

            ObterTransacoesDeAntecipacao(resumoTransacional);

            ObterTransacoesDeAjustes(resumoTransacional, comprovantesAjustados);



        }

        /// <summary>
        /// Takes each resumo whose TipoPagamento contains "AC" anywhere. Sorting uses the
        /// concatenated strings, so the order is lexicographic, e.g. "01" + "123" gives "01123",
        /// which sorts before "01200".
        /// </summary>
        private void ObterTransacoesDeAntecipacao(List<GetNet1ResumoDeOperacaoV103> resumoTransacional)
        {
            foreach (var resumo in resumoTransacional.Where(x => x.TipoPagamento.Contains("AC"))
                .OrderBy(x => x.NumeroDaFilial + x.NumeroDoRv))
            {

                var transacao = ObterTransacaoAntecipacao(resumo);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }

        }

        /// <summary>
        /// Builds one transaction per anticipation resumo with no comprovante. The RV number is
        /// reused as CV, NSU, authorization and ResumoId, and settlement is grouped by ResumoId.
        /// Rate example: ValorTaxaDesconto -2.50 over ValorBruto 100 gives -2.5, stored as 2.50000.
        /// A ValorBruto of zero throws DivideByZeroException.
        /// </summary>
        private TransacaoDeCartao ObterTransacaoAntecipacao(GetNet1ResumoDeOperacaoV103 resumoTransacional)
        {
            var percentualTaxaDeDesconto =
                Math.Abs(decimal.Round(resumoTransacional.ValorTaxaDesconto / resumoTransacional.ValorBruto * 100, 5));

            var numeroDaParcela = resumoTransacional.NumeroParcelaRv.To<int>();

            // The total count comes from NumeroParcelaRv, the same field used as the installment
            // number; "03" gives 3 and "00" becomes 1.
            var numeroDeParcelas = Convert.ToInt32(resumoTransacional.NumeroParcelaRv) == 0 ? decimal.One.To<int>() : Convert.ToInt32(resumoTransacional.NumeroParcelaRv);

            var vencimento = resumoTransacional.DataDoPagamento.ConverteStringParaData("ddMMyyyy");

            var dataProcessamento = resumoTransacional.DataRv.ConverteStringParaData("ddMMyyyy");

            var transacaoCartao = new TransacaoDeCartao()
            {
                TipoDeConciliacao = ObterTipoDeConciliacao(resumoTransacional),
                TipoDeOperacao =  TipoDeOperacao.EstornoDeAntecipacao,
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = resumoTransacional.NumeroDaFilial.Trim(),
                Bandeira = string.Empty,
                NumeroRvRo = resumoTransacional.NumeroDoRv,
                DataRvRo = dataProcessamento,
                BancoCredito = resumoTransacional.Banco,
                AgenciaCredito = resumoTransacional.Agencia,
                ContaCredito = resumoTransacional.ContaCorrente,
                DataDebitoCredito = vencimento,
                DataTransacaoCv = dataProcessamento,
                NumeroCv = resumoTransacional.NumeroDoRv,
                NumeroDocNsu = resumoTransacional.NumeroDoRv,
                DataProcessamento = dataProcessamento,
                ValorVenda = resumoTransacional.ValorBruto,
                ValorTaxaDeDesconto = resumoTransacional.ValorTaxaDesconto,
                ValorLiquido = resumoTransacional.ValorLiquido,
                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                DataVencimento = vencimento,
                StatusTransacao = resumoTransacional.TipoPagamento,
                NumeroAutorizacao = resumoTransacional.NumeroDoRv,
                NumeroDoCartao = string.Empty,
                Produto = resumoTransacional.Produto,
                TipoDeCaptura = resumoTransacional.FormaDeCaptura,
                TipoDeTransacao = decimal.One.ToString("00"),
                NumeroDaParacelaRv = resumoTransacional.NumeroParcelaRv.To<int>().ToString("00"),
                HoraDaTransacaoCv = string.Empty,
                NumeroDoTerminalCv = string.Empty,
                NumeroDoBilhete1 = string.Empty,
                NumeroDeParcelas = numeroDeParcelas,
                ResumoId = resumoTransacional.NumeroDoRv,
                ValorLiquidoParcela1 = numeroDaParcela == decimal.One ? resumoTransacional.ValorLiquido : decimal.Zero,
                ValorLiquidoDemaisParcelas = numeroDaParcela != decimal.One ? resumoTransacional.ValorLiquido : decimal.Zero,
                NumeroPedido = string.Empty,
                Tid = string.Empty,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.PorResumoId
            };

            // Adds the single installment entry derived from the fields set above.
            FormatarParcelasDaTransacao(transacaoCartao);

            return transacaoCartao;
        }

        private void ObterTransacoesDeAjustes(List<GetNet1ResumoDeOperacaoV103> resumosDeOperacao,
            List<GetNet3AjustesV103> comprovantesAjustados)
        {
            // Ordered by the same lexicographic concatenation as the anticipation loop.
            foreach (var comprovante in comprovantesAjustados.OrderBy(x => x.NumeroDaFilial + x.NumeroRv))
            {
                // The resumo is looked up by trimmed filial and RV number, like the match used
                // for sales receipts. An adjustment with no matching resumo produces no transaction.
                var resumo = resumosDeOperacao.FirstOrDefault(x =>
                    x.NumeroDaFilial.Trim() == comprovante.NumeroDaFilial.Trim() && x.NumeroDoRv.Trim() == comprovante.NumeroRv.Trim());

                if (resumo == null)
                    continue;

                var transacao = ObterTransacaoAjustes(resumo, comprovante);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }

        }

        private TransacaoDeCartao ObterTransacaoAjustes(GetNet1ResumoDeOperacaoV103 resumo,
            GetNet3AjustesV103 comprovante)
        {
            // The rate comes from the matched resumo; an adjustment without one does not reach
            // this point. A ValorBruto of zero throws.
            var percentualTaxaDeDesconto =
                Math.Abs(decimal.Round(resumo.ValorTaxaDesconto / resumo.ValorBruto * 100, 5));

            // The resumo's rate is applied to the signed adjustment. Example: ValorAjuste -50 at
            // 2.5 percent gives a fee of -1.25 and a net of -50 - (-1.25) = -48.75. ValorVenda and
            // ValorAjuste below store the absolute value, but the fee and net keep the sign.
            var valorTaxaDeDesconto = decimal.Round(comprovante.ValorAjuste * percentualTaxaDeDesconto / 100, 5);

            var valorLiquido = decimal.Round(comprovante.ValorAjuste - valorTaxaDeDesconto, 5);

            var tipoDeOperacaoAjuste = ObterTipoDeOperacaoAjuste(comprovante);

            // Glosa is always settled by CSU. Any other type uses the adjustment NSU only when it
            // converts to a positive integer, and falls back to CSU otherwise.
            var agruparBaixaPor = TipoAgrupadorNaBaixaEnum.PorCsu;

            if (tipoDeOperacaoAjuste != TipoDeOperacao.Glosa)
            {
                agruparBaixaPor = comprovante.NumeroNsu.To<int>() > decimal.Zero ? TipoAgrupadorNaBaixaEnum.PorNsuDoAjuste : TipoAgrupadorNaBaixaEnum.PorCsu;
            }

            // Due and processing dates come from the resumo, while DataRvRo and DataTransacaoCv
            // come from the adjustment record's own dates.
            var vencimento = resumo.DataDoPagamento.ConverteStringParaData("ddMMyyyy");

            var dataProcessamento = resumo.DataRv.ConverteStringParaData("ddMMyyyy");

            // No installment count and no Parcelas are set here, since FormatarParcelasDaTransacao
            // is not called for adjustments; ResumoId stays empty and the adjusted PV number comes
            // from the resumo.
            var ajusteDeCartao = new TransacaoDeCartao()
            {
                TipoDeConciliacao = ObterTipoDeConciliacao(resumo),
                TipoDeOperacao = tipoDeOperacaoAjuste,
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = comprovante.NumeroDaFilial.Trim(),
                Bandeira = string.Empty,
                NumeroRvRo = comprovante.NumeroRv,
                DataRvRo = comprovante.DataRv.ConverteStringParaData("ddMMyyyy"),
                BancoCredito = resumo.Banco,
                AgenciaCredito = resumo.Agencia,
                ContaCredito = resumo.ContaCorrente,
                DataVencimento = vencimento,
                DataDebitoCredito = vencimento,
                DataProcessamento = dataProcessamento,
                DataTransacaoCv = comprovante.DataTrnasacaoOriginal.ConverteStringParaData("ddMMyyyy"),
                ValorVenda = Math.Abs(comprovante.ValorAjuste),
                ValorTaxaDeDesconto = valorTaxaDeDesconto,
                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                NumeroDeParcelas = decimal.Zero.To<int>(),
                ValorLiquido = valorLiquido,
                StatusTransacao = resumo.TipoPagamento,
                MotivoAjuste = comprovante.MotivoAjuste,
                TipoDeAjuste = comprovante.MotivoAjuste,
                ValorAjuste = Math.Abs(comprovante.ValorAjuste),
                Produto = resumo.Produto,
                TipoDeTransacao = resumo.TipoPagamento,
                ResumoId = string.Empty,
                NumeroDoPvAjustado = resumo.NumeroDoPv,
                IdentificadoNaBaixaPor = agruparBaixaPor,
                NumeroDocNsu = comprovante.NumeroNsu,
                NumeroCv = comprovante.NumeroNsu
            };

            return ajusteDeCartao;
        }

        /// <summary>
        /// Maps the two-character reason code and the sign to an operation type. "01" follows the
        /// sign; a code with no case falls back to the sign rule at the end.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacaoAjuste(GetNet3AjustesV103 comprovanteDeAjuste)
        {
            var motivoAjuste = comprovanteDeAjuste.MotivoAjuste;

            // Untrimmed comparison; a "01" whose sign is padded or neither value passes both
            // checks and reaches the sign fallback, where a trimmed "-" still gives AjusteDebito.
            if (motivoAjuste.Equals("01") && comprovanteDeAjuste.SinalAjuste == SinalMenosDebito)
                return TipoDeOperacao.AjusteDebito;

            if (motivoAjuste.Equals("01") && comprovanteDeAjuste.SinalAjuste == SinalMaisCredito)
                return TipoDeOperacao.AjusteCredito;

            switch (motivoAjuste)
            {
                case "02":
                case "08":
                    // A trimmed "-" gives Glosa; "+" or a blank sign gives EstornoDeGlosa.
                    return comprovanteDeAjuste.SinalAjuste.Trim().Equals(SinalMenosDebito) ? TipoDeOperacao.Glosa : TipoDeOperacao.EstornoDeGlosa;

                case "03":
                case "12":
                    return TipoDeOperacao.EstornoDeVenda;

                case "04":
                    // The sign is compared untrimmed here, so " -" gives
                    // EstornoDeDescontoRetroativo.
                    return comprovanteDeAjuste.SinalAjuste.Equals(SinalMenosDebito) ? TipoDeOperacao.DescontoRetroativo : TipoDeOperacao.EstornoDeDescontoRetroativo;

                case "16":
                    return TipoDeOperacao.EstornoDeDescontoRetroativo;

                case "05":
                case "07":
                case "09":
                case "10":
                case "11":
                case "13":
                    // These codes are debits whatever their sign.
                    return TipoDeOperacao.AjusteDebito;
            }

            // E.g. reason "06" with sign "+" gives AjusteCredito; with "-" or blank it gives
            // AjusteDebito.
            return ObterTipoDeOperacaoAjustePeloSinal(comprovanteDeAjuste);
        }

        /// <summary>
        /// Only a trimmed "+" counts as credit; every other value, blank included, is a debit.
        /// </summary>
        private static TipoDeOperacao ObterTipoDeOperacaoAjustePeloSinal(GetNet3AjustesV103 comprovanteDeAjuste)
        {
            return comprovanteDeAjuste.SinalAjuste.Trim().Equals(SinalMaisCredito) ? TipoDeOperacao.AjusteCredito : TipoDeOperacao.AjusteDebito;
        }

        /// <summary>
        /// For each non-anticipation resumo, emits one transaction per comprovante whose trimmed
        /// filial and RV match and whose installment number equals the resumo's NumeroParcelaRv
        /// after conversion. A comprovante that matches no resumo produces nothing, and one
        /// matching several resumos produces one transaction for each.
        /// </summary>
        private void ObterTransacoesDeVendasEPagamentos(List<GetNet1ResumoDeOperacaoV103> resumosDeOperacao,
            List<GetNet2ComprovanteVendaV103> comprovantes)
        {
            foreach (var resumo in resumosDeOperacao.Where(x => !x.TipoPagamento.Contains("AC"))
                .OrderBy(x => x.NumeroDaFilial + x.NumeroDoRv))
            {
                var comprovantesDoResumo =
                    comprovantes.Where(x => x.NumeroDaFilial.Trim() == resumo.NumeroDaFilial.Trim()
                                            && x.NumeroRv.Trim() == resumo.NumeroDoRv.Trim()
                                            && x.NumeroDaParcela.To<int>() ==
                                            resumo.NumeroParcelaRv.To<int>())
                        .OrderBy(x => x.NumeroDaParcela);

                foreach (var comprovante in comprovantesDoResumo)
                {
                    var transacao = ObterTransacao(resumo, comprovante);

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
                }
            }
        }

        /// <summary>
        /// The rate is taken from the resumo totals and applied to the comprovante. Example: tax 3
        /// over gross 100 gives 3 percent; ValorTransacao 300 gives round(9) / QuantidadeParcelaRv
        /// 3 = 3 fee; with ValorDaParcela 100 the net is 97. When ValorDaParcela is zero, sale and
        /// net use ValorTransacao.
        /// </summary>
        private TransacaoDeCartao ObterTransacao(GetNet1ResumoDeOperacaoV103 resumo,
            GetNet2ComprovanteVendaV103 comprovante)
        {
            var percentualTaxaDeDesconto =
                Math.Abs(decimal.Round(resumo.ValorTaxaDesconto / resumo.ValorBruto * 100, 5));

            var numeroDaParcela = comprovante.NumeroDaParcela.To<int>();

            var numeroDeParcelas = Convert.ToInt32(comprovante.NumeroParcelas) == 0 ? decimal.One.To<int>() : Convert.ToInt32(comprovante.NumeroParcelas);

            var valorDaParcela = comprovante.ValorDaParcela != decimal.Zero
                ? comprovante.ValorDaParcela
                : comprovante.ValorTransacao;

            // The fee is based on the whole transaction value and then split evenly across the
            // RV's installment count. Division comes after rounding, so 10 / 3 can exceed five
            // decimals. A zero QuantidadeParcelaRv throws.
            var valorTaxaDeDesconto =
                decimal.Round(comprovante.ValorTransacao * percentualTaxaDeDesconto / 100, 5) / resumo.QuantidadeParcelaRv;

            var valorLiquido = comprovante.ValorDaParcela != decimal.Zero
                ? comprovante.ValorDaParcela - valorTaxaDeDesconto
                : comprovante.ValorTransacao - valorTaxaDeDesconto;

            var vencimento = resumo.DataDoPagamento.ConverteStringParaData("ddMMyyyy");

            var dataProcessamento = resumo.DataRv.ConverteStringParaData("ddMMyyyy");

            var transacaoCartao = new TransacaoDeCartao()
            {
                TipoDeConciliacao = ObterTipoDeConciliacao(resumo),
                TipoDeOperacao = ObterTipoDeOperacao(resumo, comprovante),
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroFilial = comprovante.NumeroDaFilial.Trim(),
                Bandeira = comprovante.Bandeira.Trim(),
                NumeroRvRo = resumo.NumeroDoRv,
                DataRvRo = dataProcessamento,
                BancoCredito = resumo.Banco,
                AgenciaCredito = resumo.Agencia,
                ContaCredito = resumo.ContaCorrente,
                DataDebitoCredito = vencimento,
                DataTransacaoCv = comprovante.DataTransacao,
                NumeroCv = comprovante.NumeroNsu,
                NumeroDocNsu = comprovante.NumeroNsu,
                DataProcessamento = dataProcessamento,
                ValorVenda = valorDaParcela,
                ValorTaxaDeDesconto = valorTaxaDeDesconto,
                ValorLiquido = valorLiquido,
                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                DataVencimento = comprovante.DataDoPagamento,
                StatusTransacao = resumo.TipoPagamento,
                NumeroAutorizacao = comprovante.NumeroAutorizacao,
                NumeroDoCartao = comprovante.NumeroCartao,
                Produto = resumo.Produto,
                TipoDeCaptura = resumo.FormaDeCaptura,
                TipoDeTransacao = decimal.One.ToString("00"),
                NumeroDaParacelaRv = comprovante.NumeroDaParcela.To<int>().ToString("00"),
                HoraDaTransacaoCv = comprovante.HoraTransacao,
                NumeroDoTerminalCv = comprovante.NumeroTerminal,
                NumeroDoBilhete1 = string.Empty,
                NumeroDeParcelas = numeroDeParcelas,
                ResumoId = resumo.NumeroDoRv,
                TransacaoId = comprovante.NumeroNsu,
                ValorLiquidoParcela1 = numeroDaParcela == decimal.One ? valorLiquido : decimal.Zero,
                ValorLiquidoDemaisParcelas = numeroDaParcela != decimal.One ? valorLiquido : decimal.Zero,
                NumeroPedido = string.Empty,
                Tid = string.Empty,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.PorNsuCv
            };

            // Adds the single installment entry; settlement is grouped by the comprovante NSU.
            FormatarParcelasDaTransacao(transacaoCartao);

            return transacaoCartao;
        }

        /// <summary>
        /// Creates a list with one installment from the transaction's own installment number.
        /// Number 1 takes ValorLiquidoParcela1 and any other number takes
        /// ValorLiquidoDemaisParcelas; number 0 is labelled "01" but still takes the
        /// other-installments value.
        /// </summary>
        private static void FormatarParcelasDaTransacao(TransacaoDeCartao transacao)
        {
            var numeroDaParacelaRv = transacao.NumeroDaParacelaRv.To<int>();

            decimal valorLiquidoParcela;

            switch (numeroDaParacelaRv)
            {
                case 1:
                    valorLiquidoParcela = transacao.ValorLiquidoParcela1;
                    break;
                default:
                    valorLiquidoParcela = transacao.ValorLiquidoDemaisParcelas;
                    break;
            }

            var parcelasDaTransacao = new List<TransacaoDeCartaoParcela>()
            {
                new TransacaoDeCartaoParcela()
                {
                    NumeroParcela = numeroDaParacelaRv == decimal.Zero ? decimal.One.ToString("00") : numeroDaParacelaRv.ToString("00"),
                    NumeroCartao = transacao.NumeroDoCartao,
                    DataVencimento = transacao.DataVencimento,
                    NumeroAutorizacao = transacao.NumeroAutorizacao,
                    StatusCredito = transacao.StatusTransacao,
                    ValorParcela = valorLiquidoParcela
                }
            };

            transacao.Parcelas = parcelasDaTransacao;
        }

        /// <summary>
        /// For credit, a status other than "C" is a reversal; a non-CVC brand with a product from
        /// _listaProdutoDebito is DebitoAutomatico; CVC with more than one installment is
        /// VendaParceladaLogista; anything else is VendaLogista. Debit follows the same reversal
        /// and product tests, with the "AC" check placed first.
        /// </summary>
        private TipoDeOperacao ObterTipoDeOperacao(GetNet1ResumoDeOperacaoV103 resumo,
            GetNet2ComprovanteVendaV103 comprovante)
        {
            var tipoDeConciliacao = ObterTipoDeConciliacao(resumo);

            if (tipoDeConciliacao == TipoDeConciliacao.Credito)
            {
                if (!comprovante.StatusTransacao.Equals("C")) return TipoDeOperacao.EstornoDeVenda;

                if (!comprovante.Bandeira.Equals(BandeiraVisaCredito) && _listaProdutoDebito.Contains(resumo.Produto))
                    return TipoDeOperacao.DebitoAutomatico;

                return comprovante.Bandeira.Equals(BandeiraVisaCredito) && comprovante.NumeroParcelas > decimal.One ? TipoDeOperacao.VendaParceladaLogista : TipoDeOperacao.VendaLogista;
            }

            if (!comprovante.StatusTransacao.Equals("C")) return TipoDeOperacao.EstornoDeVenda;

            return resumo.TipoPagamento.Contains("AC") ? TipoDeOperacao.EstornoDeAntecipacao :
                !comprovante.Bandeira.Equals(BandeiraVisaCredito) && _listaProdutoDebito.Contains(resumo.Produto) ? TipoDeOperacao.VendaDebitoDebito : TipoDeOperacao.VendaDebito;

        }

        /// <summary>
        /// Only a trimmed TipoPagamento of exactly "PF" or "RA" is credit; e.g. " PF" is credit,
        /// and every other value, blank included, is debit.
        /// </summary>
        private static TipoDeConciliacao ObterTipoDeConciliacao(GetNet1ResumoDeOperacaoV103 resumoOperacao)
        {
            var tiposPagamentoCredito = new[] { "PF", "RA" };

            return tiposPagamentoCredito.Contains(resumoOperacao.TipoPagamento.Trim()) ? TipoDeConciliacao.Credito :
                TipoDeConciliacao.Debito;
        }

        /// <summary>
        /// Layout code, operator, file name and reconciliation type come from the reader's layout
        /// and base fields, not from the file. Only the date comes from the first header record
        /// found; without one, DataEHoraDoArquivo keeps its previous value.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            var header = (GetNet0HeaderArquivoV103)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x =>
                x.GetType() == typeof(GetNet0HeaderArquivoV103));

            if (header != null)
                ConciliacaoDeCartao.DataEHoraDoArquivo = header.DataDoArquivo;

            // Set to OnLine for every file this reader converts.
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.OnLine;
        }
    }
}
