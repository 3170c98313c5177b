/*
 * Parses a fixed-width card transaction return file in the version 8 layout and turns its lines
 * into card transactions. A FileHelpers multi-record engine reads the file. For each line it asks
 * CustomRecordSelector for a record class, chosen from the line's first character and
 * fixed-position markers, and any line that fits none of them is rejected. The parsed records then
 * go to ConvertaListaDeRegistrosEmTransacaoCartao. It clears the shared transaction list, fills
 * the header data, and appends sale and payment transactions, then anticipation transactions, then
 * adjustment transactions, in that order. Each transaction takes its bank, dates, status and fee
 * rate from a matching resumo record.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

#endregion

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V8
{
    public class RetornoGetNetV8 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// Static, so every instance and the static record checks share one list. Each constructor
        /// call replaces it with the layout's credit status codes, and the resumo and adjustment
        /// checks match a line's two-character status against it.
        /// </summary>
        static List<StatusDoCreditoCartao> _statusPagamentoGetNet;
        /// <summary>
        /// Must appear somewhere within the 25 characters at offsets 91 to 115 of the header line
        /// for that line to count as a header.
        /// </summary>
        const string VersaoDoLayoutNoHeaderArquivo = "SANT. V.8.0 400 BYTES";
        /// <summary>
        /// Must equal exactly the 8 characters at offsets 23 to 30 of the header line.
        /// </summary>
        const string ArquivoEVersaoNoHeader = "CEADM100";
        /// <summary>
        /// Compared exactly with the comprovante's Bandeira, with no trimming, in
        /// ObterTipoDeOperacao.
        /// </summary>
        const string BandeiraVisaCredito = "CVC";
        /// <summary>
        /// Each record check requires these two blanks at a fixed offset of its line, which
        /// separates the record types beyond their first character.
        /// </summary>
        const string DoisEspacosEmBranco = "  ";
        /// <summary>
        /// Values of SinalAjuste. Motive codes 01 and 04 compare the sign exactly, while 02 and 08
        /// trim it first.
        /// </summary>
        const string SinalMenosDebito = "-";
        const string SinalMaisCredito = "+";
        /// <summary>
        /// Product codes that make a sale a debit operation in ObterTipoDeOperacao when the
        /// Bandeira is not CVC.
        /// </summary>
        readonly List<string> _listaProdutoDebito = new List<string>
                                                    {
                                                        "SR", "SE",
                                                        "PV", "PM", "ED"
                                                    };

        /// <summary>
        /// The layout is set first because the status list used by the record checks is read from
        /// it.
        /// </summary>
        public RetornoGetNetV8()
        {
            LayoutDeConciliacaoDeCartao = new LayoutGetNetV8();
            _statusPagamentoGetNet = LayoutDeConciliacaoDeCartao.ObterStatusDeCredito();
        }

        /// <summary>
        /// Binds the selector below to the six record classes, and the engine calls
        /// CustomRecordSelector for each line to learn which class to parse it into.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(CustomRecordSelector, typeof(GetNet0HeaderArquivoV8),
                                         typeof(GetNet1ResumoDeOperacaoV8),
                                         typeof(GetNet2ComprovanteVendaV8),
                                         typeof(GetNet3AjustesV8),
                                         typeof(GetNet4DetalheAntecipacaoV8),
                                         typeof(GetNet9TrailerV8));
        }


        /// <summary>
        /// Tries the header check, then the detail checks, then the trailer check. A line that
        /// matches none stops the read with an exception naming the layout code and description, so
        /// unknown lines are never skipped silently.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type;
            if (ValidaHeaders(recordString, out type)) return type;

            if (ValidaDetalhes(recordString, out type)) return type;

            if (ValidaTrailer(recordString, out type)) return type;

            throw new Exception("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " + LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]");
        }

        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeFor0HeaderDoArquivo(recordString))
            {
                type = typeof(GetNet0HeaderArquivoV8);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Checks record types 1 to 4 in turn. Each check tests the leading digit first, so its
        /// Substring calls only run on lines of that type.
        /// </summary>
        static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeFor1ResumoVenda(recordString))
            {
                type1 = typeof(GetNet1ResumoDeOperacaoV8);
                return true;
            }
            if (SeFor2ComprovanteDeVenda(recordString))
            {
                type1 = typeof(GetNet2ComprovanteVendaV8);
                return true;
            }
            if (SeFor3Ajustes(recordString))
            {
                type1 = typeof(GetNet3AjustesV8);
                return true;
            }
            if (SeFor4DetalheAntecipacao(recordString))
            {
                type1 = typeof(GetNet4DetalheAntecipacaoV8);
                return true;
            }

            type1 = null;
            return false;
        }

        bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeFor9TrailerDoArquivo(recordString))
            {
                typef = typeof(GetNet9TrailerV8);
                return true;
            }

            typef = null;
            return false;
        }

        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when the line is shorter than offset plus
        /// length, here 116 characters. The leading StartsWith short-circuits, so only lines
        /// starting with 0 reach it.
        /// </summary>
        private static bool SeFor0HeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("0") &&
                   recordString.Substring(23, 8).Equals(ArquivoEVersaoNoHeader) &&
                   recordString.Substring(91, 25)
                               .Contains(VersaoDoLayoutNoHeaderArquivo);
        }

        /// <summary>
        /// Type 1 needs the two characters at offset 168 to be a known status code and blanks at
        /// 286, so such a line must be at least 288 characters long.
        /// </summary>
        private static bool SeFor1ResumoVenda(string recordString)
        {
            return recordString.StartsWith("1") &&
                   _statusPagamentoGetNet.Exists(x => x.Codigo == recordString.Substring(168, 2)) &&
                   recordString.Substring(286, 2)
                               .Equals(DoisEspacosEmBranco);
        }

        /// <summary>
        /// Type 2 needs C, X or E at offset 143 and blanks at 175, so at least 177 characters.
        /// </summary>
        private static bool SeFor2ComprovanteDeVenda(string recordString)
        {
            return recordString.StartsWith("2") &&
                   new[] { "C", "X", "E" }.Contains(recordString.Substring(143, 1)) &&
                   recordString.Substring(175, 2)
                               .Equals(DoisEspacosEmBranco);
        }

        /// <summary>
        /// Type 3 reuses the status list, read at offset 133, and needs blanks at 154, so at least
        /// 156 characters.
        /// </summary>
        private static bool SeFor3Ajustes(string recordString)
        {
            return recordString.StartsWith("3") &&
                   _statusPagamentoGetNet.Exists(x => x.Codigo == recordString.Substring(133, 2)) &&
                   recordString.Substring(154, 2)
                               .Equals(DoisEspacosEmBranco);
        }

        /// <summary>
        /// Type 4 needs AC at offset 132 followed by blanks. These records are parsed but not
        /// turned into transactions here.
        /// </summary>
        private static bool SeFor4DetalheAntecipacao(string recordString)
        {
            return recordString.StartsWith("4") &&
                   recordString.Substring(132, 2)
                               .Equals("AC") &&
                   recordString.Substring(134, 2)
                               .Equals(DoisEspacosEmBranco);
        }

        /// <summary>
        /// Trailer needs 9 first and blanks at offset 10, so at least 12 characters.
        /// </summary>
        private static bool SeFor9TrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("9") &&
                   recordString.Substring(10, 2)
                               .Equals(DoisEspacosEmBranco);
        }

        /// <summary>
        /// Clearing first keeps transactions from an earlier file read by the same instance out of
        /// the result. The header is filled before the transactions because they copy Operadora
        /// from the value set there.
        /// </summary>
        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(
            object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }

        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Filters by exact runtime type, so header, trailer and type 4 records take no part in
            // building transactions.
            var resumosDeOperacao = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() ==
                                                                                  typeof(GetNet1ResumoDeOperacaoV8))
                                                                      .Cast<GetNet1ResumoDeOperacaoV8>()
                                                                      .ToList();

            var listaDeComprovantesDeVenda = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() ==
                                                                                           typeof(
                                                                                               GetNet2ComprovanteVendaV8))
                                                                               .Cast<GetNet2ComprovanteVendaV8>()
                                                                               .ToList();

            var listaDeComprovantesAjustados = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() ==
                                                                                             typeof(GetNet3AjustesV8))
                                                                                 .Cast<GetNet3AjustesV8>()
                                                                                 .ToList();

            // All three passes append to one list, so the result holds sales grouped by resumo,
            // then anticipations, then adjustments.
            ObterTransacoesDeVendasEPagamentos(resumosDeOperacao, listaDeComprovantesDeVenda);
            ObterTransacoesDeAntecipacao(resumosDeOperacao);
            ObterTransacoesDeAjustes(resumosDeOperacao, listaDeComprovantesAjustados);
        }

        private void ObterTransacoesDeAntecipacao(List<GetNet1ResumoDeOperacaoV8> resumos)
        {
            // Uses Contains, not equality, so any status with AC anywhere in it counts. Ordering
            // is by the concatenated text, e.g. filial "0012" with RV "345" sorts as "0012345".
            var resumosDeAntecipacao = resumos.Where(x => x.StatusPagamento.Contains("AC"))
                                              .OrderBy(x => x.NumeroDaFilial + x.NumeroDoRv);

            foreach (var resumoDeAntecipacao in resumosDeAntecipacao)
            {
                var transacao = ObterTransacaoAntecipacao(resumoDeAntecipacao);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        /// <summary>
        /// Builds one transaction per anticipation resumo without any comprovante. The RV number
        /// fills the RV, CV, NSU, authorization and ResumoId fields, and the anticipation order
        /// number becomes TransacaoId.
        /// </summary>
        TransacaoDeCartao ObterTransacaoAntecipacao(GetNet1ResumoDeOperacaoV8 resumo)
        {
            // Rate in percent, rounded to 5 decimals and with the sign dropped: taxa -2.50 on
            // bruto 100.00 gives 2.5. A ValorBruto of zero throws DivideByZeroException.
            var percentualTaxaDeDesconto = Math.Abs(decimal.Round(resumo.ValorTaxaDesconto /
                                                                  resumo.ValorBruto * 100,
                                                                  5));
            var numeroDaParacelasDaTransacao = resumo.NumeroParcelaRv.To<int>();

            // An installment number of zero is counted as one installment. Three stays three.
            var numeroDeParcelas = Convert.ToInt32(resumo.NumeroParcelaRv) == 0
                                       ? decimal.One.To<int>()
                                       : Convert.ToInt32(resumo.NumeroParcelaRv);
            // The liquid value goes to ValorLiquidoParcela1 only for installment 1, and to
            // ValorLiquidoDemaisParcelas for any other number, including 0.
            // FormatarParcelasDaTransacao reads the same split back.
            var transacao = new TransacaoDeCartao
                            {
                                TipoDeConciliacao = ObterTipoDeConciliacao(resumo),
                                TipoDeOperacao = TipoDeOperacao.Antecipacao,
                                Operadora = ConciliacaoDeCartao.Operadora,
                                NumeroFilial = resumo.NumeroDaFilial.Trim(),
                                Bandeira = string.Empty,
                                NumeroRvRo = resumo.NumeroDoRv,
                                DataRvRo = resumo.DataRv,
                                BancoCredito = resumo.Banco,
                                AgenciaCredito = resumo.Agencia,
                                ContaCredito = resumo.ContaCorrente,
                                DataDebitoCredito = resumo.DataDoPagamento,
                                DataTransacaoCv = resumo.DataRv,
                                NumeroCv = resumo.NumeroDoRv,
                                NumeroDocNsu = resumo.NumeroDoRv,
                                DataProcessamento = resumo.DataRv,
                                ValorVenda = resumo.ValorBruto,
                                ValorTaxaDeDesconto = resumo.ValorTaxaDesconto,
                                ValorLiquido = resumo.ValorLiquido,
                                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                                DataVencimento = resumo.DataDoPagamento,
                                StatusTransacao = resumo.StatusPagamento,
                                NumeroAutorizacao = resumo.NumeroDoRv,
                                NumeroDoCartao = string.Empty,
                                Produto = resumo.Produto,
                                TipoDeCaptura = resumo.FormaDeCaptura,
                                TipoDeTransacao = decimal.One.ToString("00"),
                                NumeroDaParacelaRv = resumo.NumeroParcelaRv.To<int>().ToString("00"),
                                HoraDaTransacaoCv = string.Empty,
                                NumeroDoTerminalCv = string.Empty,
                                NumeroDoBilhete1 = string.Empty,
                                NumeroDeParcelas = numeroDeParcelas,
                                ResumoId = resumo.NumeroDoRv,
                                TransacaoId = resumo.NumeroOrdemAntecipacao,
                                ValorLiquidoParcela1 = numeroDaParacelasDaTransacao ==
                                                       decimal.One
                                                           ? resumo.ValorLiquido
                                                           : decimal.Zero,
                                ValorLiquidoDemaisParcelas = numeroDaParacelasDaTransacao !=
                                                             decimal.One
                                                                 ? resumo.ValorLiquido
                                                                 : decimal.Zero,
                                NumeroPedido = string.Empty,
                                Tid = string.Empty,
                                IdentificadoNaBaixaPor =
                                    TipoAgrupadorNaBaixaEnum
                                        .IdentificadaPeloResumo
                            };

            // Builds the installment entry from fields set in the initializer, so it must come
            // after it.
            FormatarParcelasDaTransacao(transacao);

            return transacao;
        }


        void ObterTransacoesDeAjustes(List<GetNet1ResumoDeOperacaoV8> resumosDeOperacao,
                                      List<GetNet3AjustesV8> comprovantesAjustados)
        {
            // Uses the same filial-plus-RV text ordering as the other passes. The resumo list here
            // still includes anticipation resumos, so an adjustment can match one of them.
            foreach (var comprovante in comprovantesAjustados.OrderBy(x => x.NumeroDaFilial + x.NumeroRv))
            {
                // Filial and RV are trimmed on both sides, as in the sales pass, because their
                // padding can differ. Adjustments with no matching resumo are skipped.
                var resumo = resumosDeOperacao.FirstOrDefault(x => x.NumeroDaFilial.Trim() == comprovante.NumeroDaFilial.Trim()
                                                                   &&
                                                                   x.NumeroDoRv.Trim() == comprovante.NumeroRv.Trim());
                if (resumo == null)
                    continue;
                var transacao = ObterTransacaoAjustes(resumo, comprovante);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
            }
        }

        TransacaoDeCartao ObterTransacaoAjustes(GetNet1ResumoDeOperacaoV8 resumo,
                                                GetNet3AjustesV8 comprovante)
        {
            // The fee rates come from the matching resumo and are then applied to the adjustment
            // amount. The resumo is looked up by filial and RV, and an adjustment with no matching
            // resumo does not reach this point.
            var percentualTaxaDeDesconto = Math.Abs(decimal.Round(resumo.ValorTaxaDesconto /
                                                                  resumo.ValorBruto * 100,
                                                                  5));
            // The charges rate is ValorEncargos over the same ValorBruto, and it gives
            // ValorTaxaDeAntecipacao below.
            var percentualTaxaDeAdesao = Math.Abs(decimal.Round(resumo.ValorEncargos /
                                                                resumo.ValorBruto * 100,
                                                                5));
            // Example: resumo taxa 3.00, encargos 1.00 and bruto 100.00 give 3% and 1%. An
            // adjustment of -50.00 then yields taxa -1.5, liquido -48.5 and antecipacao -0.5, each
            // rounded to 5 decimals. ValorVenda and ValorAjuste later drop the sign, but these
            // three values keep it.
            var valorTaxaDeDesconto = decimal.Round(comprovante.ValorAjuste *
                                                    percentualTaxaDeDesconto / 100,
                                                    5);
            var valorLiquido = decimal.Round(comprovante.ValorAjuste - valorTaxaDeDesconto,
                                             5);

            var valorTaxaDeAntecipacao = decimal.Round(comprovante.ValorAjuste * percentualTaxaDeAdesao / 100,
                                                       5);

            var tipoDeOperaccao = ObterTipoDeOperacaoAjuste(comprovante);

            var identificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum
                .NaoIdentificada;

            // Chargebacks always stay NaoIdentificada. Other operations count as identified by NSU
            // only when the NSU converts to a number above zero.
            if (tipoDeOperaccao != TipoDeOperacao.Chargeback)
            {
                identificadoNaBaixaPor = comprovante.NumeroNsu.To<int>() > decimal.Zero
                                             ? TipoAgrupadorNaBaixaEnum.IdentificadaPeloNsu
                                             : TipoAgrupadorNaBaixaEnum.NaoIdentificada;
            }

            // Bank data and payment dates come from the resumo. The transaction date is parsed
            // from the adjustment's original-date text with the ddMMyyyy pattern. The NSU fills
            // both the CV and document fields, and ResumoId is left empty.
            var transacao = new TransacaoDeCartao
                            {
                                TipoDeConciliacao = ObterTipoDeConciliacao(resumo),
                                TipoDeOperacao = tipoDeOperaccao,
                                Operadora = ConciliacaoDeCartao.Operadora,
                                NumeroFilial = comprovante.NumeroDaFilial.Trim(),
                                Bandeira = string.Empty,
                                NumeroRvRo = comprovante.NumeroRv,
                                DataRvRo = comprovante.DataRv,
                                BancoCredito = resumo.Banco,
                                AgenciaCredito = resumo.Agencia,
                                ContaCredito = resumo.ContaCorrente,
                                DataVencimento = resumo.DataDoPagamento,
                                DataDebitoCredito = resumo.DataDoPagamento,
                                DataProcessamento = resumo.DataRv,
                                DataTransacaoCv = comprovante.DataTrnasacaoOriginal.ConverteStringParaData("ddMMyyyy"),
                                ValorVenda = Math.Abs(comprovante.ValorAjuste),
                                ValorTaxaDeDesconto = valorTaxaDeDesconto,
                                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                                NumeroDeParcelas = decimal.Zero.To<int>(),
                                ValorLiquido = valorLiquido,
                                StatusTransacao = resumo.StatusPagamento,
                                MotivoAjuste = comprovante.MotivoAjuste,
                                TipoDeAjuste = comprovante.MotivoAjuste,
                                ValorAjuste = Math.Abs(comprovante.ValorAjuste),
                                Produto = resumo.Produto,
                                TipoDeTransacao = resumo.StatusPagamento,
                                ResumoId = string.Empty,
                                NumeroDoPvAjustado = resumo.NumeroDoPv,
                                IdentificadoNaBaixaPor = identificadoNaBaixaPor,
                                NumeroDocNsu = comprovante.NumeroNsu,
                                NumeroCv = comprovante.NumeroNsu,
                                ValorTaxaDeAntecipacao = valorTaxaDeAntecipacao
                            };
            return transacao;
        }

        TipoDeOperacao ObterTipoDeOperacaoAjuste(GetNet3AjustesV8 comprovanteDeAjuste)
        {
            var codigoDoMotivoDoAjuste = comprovanteDeAjuste.MotivoAjuste;


            // Code 01 compares the sign untrimmed: "-" gives Debito and "+" gives Credito. Any
            // other sign falls through the switch, which has no case for 01, and ends as Debito.
            if (codigoDoMotivoDoAjuste.Equals("01") && comprovanteDeAjuste.SinalAjuste == SinalMenosDebito)
                return TipoDeOperacao.Debito;

            if (codigoDoMotivoDoAjuste.Equals("01") && comprovanteDeAjuste.SinalAjuste == SinalMaisCredito)
                return TipoDeOperacao.Credito;

            switch (codigoDoMotivoDoAjuste)
            {
                case "02":
                case "08":
                    // The sign is trimmed here, so " -" also counts as Chargeback. Any other sign,
                    // including "+", gives Chargebackback.
                    return comprovanteDeAjuste.SinalAjuste.Trim()
                                              .Equals(SinalMenosDebito)
                               ? TipoDeOperacao.Chargeback
                               : TipoDeOperacao.Chargebackback;
                case "03":
                case "12":
                    return TipoDeOperacao.CancelamentoDeAntecipacao;

                case "04":
                    // Not trimmed, so only an exact "-" gives TarifaDoService.
                    return comprovanteDeAjuste.SinalAjuste.Equals(SinalMenosDebito)
                               ? TipoDeOperacao.TarifaDoService
                               : TipoDeOperacao.TarifaDoServiceBack;

                case "05":
                case "07":
                case "09":
                case "10":
                case "11":
                case "13":
                    return TipoDeOperacao.Debito;
            }

            // Codes not listed above, and 01 with an unexpected sign, end here with the same
            // Debito as codes 05 to 13.
            return TipoDeOperacao.Debito;
        }

        void ObterTransacoesDeVendasEPagamentos(List<GetNet1ResumoDeOperacaoV8> resumosDeOperacao,
                                                List<GetNet2ComprovanteVendaV8> comprovantes)
        {
            // Leaves out AC resumos, which the anticipation pass handles, so each resumo is used
            // by exactly one of these two passes.
            var resumosDePagamentoERecebiveis = resumosDeOperacao.Where(x =>
                                                                            !x.StatusPagamento.Contains("AC"))
                                                                 .OrderBy(x => x.NumeroDaFilial +
                                                                               x.NumeroDoRv);

            foreach (var resumo in resumosDePagamentoERecebiveis)
            {
                // A comprovante joins a resumo only when trimmed filial, trimmed RV and
                // installment number all match. Each resumo therefore covers one installment, e.g.
                // RV "123" installment 2 takes only comprovantes of RV 123 whose installment
                // converts to 2. A comprovante with no matching resumo yields nothing, and one
                // matching two resumos yields two transactions.
                var comprovantesAssociadosAoResumos = comprovantes
                    .Where(x => x.NumeroDaFilial.Trim() == resumo.NumeroDaFilial.Trim() &&
                                x.NumeroRv.Trim() == resumo.NumeroDoRv.Trim() &&
                                x.NumeroDaParcela.To<int>() == resumo.NumeroParcelaRv.To<int>())
                    .OrderBy(x => x.NumeroDaParcela);

                foreach (var comprovante in comprovantesAssociadosAoResumos)
                {
                    var transacao = ObterTransacao(resumo, comprovante);
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacao);
                }
            }
        }


        TransacaoDeCartao ObterTransacao(GetNet1ResumoDeOperacaoV8 resumo, GetNet2ComprovanteVendaV8 comprovante)
        {
            var percentualTaxaDeDesconto = Math.Abs(decimal.Round(resumo.ValorTaxaDesconto /
                                                                  resumo.ValorBruto * 100,
                                                                  5));

            var numeroDaParacelasDaTransacao = comprovante.NumeroDaParcela.To<int>();

            var numeroDeParcelas = Convert.ToInt32(comprovante.NumeroParcelas) == 0
                                       ? decimal.One.To<int>()
                                       : Convert.ToInt32(comprovante.NumeroParcelas);

            // Gross value is the installment value when it is non-zero, otherwise the full
            // transaction value.
            var valorBruto = comprovante.ValorDaParcela != decimal.Zero
                                 ? comprovante.ValorDaParcela
                                 : comprovante.ValorTransacao;

            // The fee is computed on the full transaction value and then divided by the resumo's
            // installment quantity, and the quotient is not rounded again. Example: 300.00 at 3%
            // over 3 installments gives 9 / 3 = 3, so a 100.00 installment nets 97.00. A quantity
            // of zero throws DivideByZeroException.
            var valorTaxaDeDescontoDaTransacao = decimal.Round((comprovante.ValorTransacao *
                                                                percentualTaxaDeDesconto) / 100,
                                                               5) / (decimal)resumo.QuantidadeParcelaRv;

            // Uses the same value choice as valorBruto, so the liquid value always equals
            // ValorVenda minus the fee.
            var valorLiquido = comprovante.ValorDaParcela != decimal.Zero
                                   ? comprovante.ValorDaParcela - valorTaxaDeDescontoDaTransacao
                                   : comprovante.ValorTransacao - valorTaxaDeDescontoDaTransacao;

            // The comprovante's NSU fills CV, document number and TransacaoId. DataVencimento
            // comes from the comprovante, while DataDebitoCredito comes from the resumo.
            var transacao = new TransacaoDeCartao
                            {
                                TipoDeConciliacao = ObterTipoDeConciliacao(resumo),
                                TipoDeOperacao = ObterTipoDeOperacao(resumo, comprovante),
                                Operadora = ConciliacaoDeCartao.Operadora,
                                NumeroFilial = comprovante.NumeroDaFilial.Trim(),
                                Bandeira = comprovante.Bandeira.Trim(),
                                NumeroRvRo = resumo.NumeroDoRv,
                                DataRvRo = resumo.DataRv,
                                BancoCredito = resumo.Banco,
                                AgenciaCredito = resumo.Agencia,
                                ContaCredito = resumo.ContaCorrente,
                                DataDebitoCredito = resumo.DataDoPagamento,
                                DataTransacaoCv = comprovante.DataTransacao,
                                NumeroCv = comprovante.NumeroNsu,
                                NumeroDocNsu = comprovante.NumeroNsu,
                                DataProcessamento = resumo.DataRv,
                                ValorVenda = valorBruto,
                                ValorTaxaDeDesconto = valorTaxaDeDescontoDaTransacao,
                                ValorLiquido = valorLiquido,
                                PercentualTaxaDeDesconto = percentualTaxaDeDesconto,
                                DataVencimento = comprovante.DataDoPagamento,
                                StatusTransacao = resumo.StatusPagamento,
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
                                ValorLiquidoParcela1 = numeroDaParacelasDaTransacao ==
                                                       decimal.One
                                                           ? valorLiquido
                                                           : decimal.Zero,
                                ValorLiquidoDemaisParcelas = numeroDaParacelasDaTransacao !=
                                                             decimal.One
                                                                 ? valorLiquido
                                                                 : decimal.Zero,
                                NumeroPedido = string.Empty,
                                Tid = string.Empty,
                                IdentificadoNaBaixaPor =
                                    TipoAgrupadorNaBaixaEnum
                                        .IdentificadaPelaVenda
                            };

            FormatarParcelasDaTransacao(transacao);

            return transacao;
        }

        /// <summary>
        /// Replaces any existing Parcelas with exactly one entry. Installment 1 takes
        /// ValorLiquidoParcela1, and any other number takes ValorLiquidoDemaisParcelas. Installment
        /// 0 is written as "01" but still takes the other-installments value, which is where the
        /// anticipation pass put it.
        /// </summary>
        static void FormatarParcelasDaTransacao(TransacaoDeCartao transacao)
        {
            var numeroDaParacelasDaTransacao = transacao.NumeroDaParacelaRv.To<int>();

            var valorLiquidoDaParcela = numeroDaParacelasDaTransacao == 1
                                            ? transacao.ValorLiquidoParcela1
                                            : transacao.ValorLiquidoDemaisParcelas;

            transacao.Parcelas = new List<TransacaoDeCartaoParcela>
                                 {
                                     new TransacaoDeCartaoParcela
                                     {
                                         NumeroParcela =
                                             numeroDaParacelasDaTransacao ==
                                             decimal.Zero
                                                 ? decimal.One.ToString(
                                                     "00")
                                                 : numeroDaParacelasDaTransacao.ToString("00"),
                                         NumeroCartao = transacao.NumeroDoCartao,
                                         DataVencimento = transacao.DataVencimento,
                                         NumeroAutorizacao =
                                             transacao.NumeroAutorizacao,
                                         StatusCredito =
                                             transacao.StatusTransacao,
                                         ValorParcela = valorLiquidoDaParcela
                                     }
                                 };
        }

        TipoDeOperacao ObterTipoDeOperacao(GetNet1ResumoDeOperacaoV8 resumo, GetNet2ComprovanteVendaV8 comprovante)
        {
            var tipoDeConciliacao = ObterTipoDeConciliacao(resumo);

            // Payment resumos: a comprovante status other than exactly "C" gives
            // CancelamentoDeAntecipacao. Otherwise a non-CVC debit product is DebitoParcelado, CVC
            // with more than one installment is CreditoParcelado, and the rest is CreditoAVista.
            // For example, CVC with product SR and one installment ends as CreditoAVista.
            if (tipoDeConciliacao == TipoDeConciliacao.Pagamento)
            {
                if (!comprovante.StatusTransacao.Equals("C"))
                    return TipoDeOperacao.CancelamentoDeAntecipacao;

                if (!comprovante.Bandeira.Equals(BandeiraVisaCredito) && _listaProdutoDebito.Contains(resumo.Produto))
                    return TipoDeOperacao.DebitoParcelado;

                if (comprovante.Bandeira.Equals(BandeiraVisaCredito) && comprovante.NumeroParcelas > decimal.One)
                    return TipoDeOperacao.CreditoParcelado;

                return TipoDeOperacao.CreditoAVista;
            }

            // Receivable resumos apply the same "C" test first.
            if (!comprovante.StatusTransacao.Equals("C"))
                return TipoDeOperacao.CancelamentoDeAntecipacao;


            if (resumo.StatusPagamento.Contains("AC"))
                return TipoDeOperacao.Antecipacao;

            // A non-CVC debit product gives VendaDebitoAVista, and every other case, CVC included,
            // gives VendaDebitoParcelado.
            return !comprovante.Bandeira.Equals(BandeiraVisaCredito) && _listaProdutoDebito.Contains(resumo.Produto)
                       ? TipoDeOperacao.VendaDebitoAVista
                       : TipoDeOperacao.VendaDebitoParcelado;
        }

        /// <summary>
        /// Trims the status before comparing with PF and RA, so "PF " counts as Pagamento. Every
        /// other status, including AC ones, is Recebivel.
        /// </summary>
        static TipoDeConciliacao ObterTipoDeConciliacao(GetNet1ResumoDeOperacaoV8 resumoOperacao)
        {
            var statusQueIndicamRecebivel = new[] { "PF", "RA" };

            return statusQueIndicamRecebivel.Contains(resumoOperacao.StatusPagamento.Trim())
                       ? TipoDeConciliacao.Pagamento
                       : TipoDeConciliacao.Recebivel;
        }

        void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            // Copies the layout code, operator, file name and reconciliation type from the layout.
            // The transaction builders read the operator from here afterwards.
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            // Takes the first header record only. If there is none, DataEHoraDoArquivo keeps
            // whatever value it already had.
            var headerDoArquivoDeRetorno = (GetNet0HeaderArquivoV8)listaDeRegistrosDoArquivoDeRetorno
                .FirstOrDefault(x => x.GetType() == typeof(GetNet0HeaderArquivoV8));

            if (headerDoArquivoDeRetorno != null)
                ConciliacaoDeCartao.DataEHoraDoArquivo = headerDoArquivoDeRetorno.DataDoArquivo;

            // Set for every file, whatever its content.
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = TipoDeProcessamentoEnum.BatchNecessarioAtualizarPedido;
        }
    }
}
