/*
 * Works out the charges on a renegotiation's instalments (discount, fee, interest and fine),
 * totals them onto the renegotiation, splits the total into dated proposals, and picks which
 * renegotiations a signing user can pass on for approval. Charges are computed in both directions:
 * from percentages to rounded values, and from values back to percentages. Each of these paths
 * re-reads the general configuration, whose global-interest flag switches interest and fine from
 * day-prorated amounts to flat ones. Per-instalment values must be set before
 * CalcularValoresRenegociados sums them, and GerarPropostar needs ValorTotalRenegociado above
 * zero, so it has to run after the totals. When the alternative accounting setting is on,
 * GerarPropostar then spreads the original instalments over the proposals in due-date order and
 * rebuilds each proposal's amount from those parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    public partial class ServicoRenegociacao : IServicoRenegociacao
    {
        #region ObterRenegociacaoAssinaturas

        /// <summary>
        /// Destinado para retorna as renegociacao que foram assinadas
        /// </summary>
        /// <param name="renegociacaoDentroValorLimite"></param>
        ///<param name="admAprovacao"></param>
        ///<param name="admAprovacaoLinha"></param>
        /// <returns></returns>
        private List<Renegociacao> ObterRenegociacaoAssinaturas(List<Renegociacao> renegociacaoDentroValorLimite,
            AdministracaoAprovacaoCobranca admAprovacao, AdministracaoAprovacaoCobrancaLinha admAprovacaoLinha)
        {
            // Ids are kept as strings because signatures are matched by DocumentoId against
            // Codigo.ToString(). The list may hold an id more than once, and the final filter
            // absorbs that.
            var idsParaAprovacao = new List<string>();

            var renegociacaoids = renegociacaoDentroValorLimite.Select(c => c.Codigo.ToString()).ToList();

            // Only signatures by the user on this approval line count, so the checks below concern
            // that user alone.
            var assinaturas = _todasAsAssinaturasAprovacaoCobranca.ObterPor(renegociacaoids, admAprovacaoLinha.Usuario);

            var documentoAssinadoIds = assinaturas.Select(c => c.DocumentoId).ToList();

            foreach (var renegociacao in renegociacaoDentroValorLimite)
            {
                // The counter goes up only when this user has not signed this renegotiation.
                if (!documentoAssinadoIds.Contains(renegociacao.Codigo.ToString()))
                    renegociacao.QuantidadeAssinaturas++;

                // Needs an exact match with the count the approval requires. Otherwise every
                // renegotiation in the list that this user has not signed is added, not only the
                // current one. Example: if A is already signed and short of the count, and B is
                // unsigned and reaches the count here, only B is returned.
                if (renegociacao.QuantidadeAssinaturas == admAprovacao.QuantidadeAssinaturas)
                    idsParaAprovacao.Add(renegociacao.Codigo.ToString());
                else
                    idsParaAprovacao.AddRange(renegociacaoids.Where(renegociacaoId => !documentoAssinadoIds.Contains(renegociacaoId)));
            }

            // Keeps the input order and the same objects. QuantidadeAssinaturas has already been
            // raised in place, including on renegotiations that are left out.
            return renegociacaoDentroValorLimite.Where(c => idsParaAprovacao.Contains(c.Codigo.ToString())).ToList();
        }

        #endregion

        #region CalcularJurosGlobal

        /// <summary>
        /// Destinado para o calculo dos juros no nivel da renegociacao, para que seja utilizado as parcelas da renegociacao
        /// </summary>
        /// <param name="renegociacao">Renegociacao, contendo parcelas</param>
        /// <param name="jurosGlobal">Valor informado pelo usuario</param>
        public void CalcularJurosGlobal(Renegociacao renegociacao, decimal jurosGlobal)
        {
            // Instalments with a zero or negative value take no share, which also keeps the
            // division below from dividing by zero.
            var parcelasElegiveis = ObterParcelasElegiveis(renegociacao);
            // With no eligible instalment nothing changes, not even the totals.
            if (!parcelasElegiveis.Any()) return;

            // Interest is set first and the totals second, because CalcularValoresRenegociados
            // reads each instalment's ValorJuros.
            RatearJurosNasParcelasEmPartesIguais(parcelasElegiveis, jurosGlobal);
            CalcularValoresRenegociados(renegociacao);
        }

        private static List<RenegociacaoParcela> ObterParcelasElegiveis(Renegociacao renegociacao)
        {
            return renegociacao.ParcelaRenegociadas
                .Where(p => p.ValorParcela > 0)
                .ToList();
        }

        private void RatearJurosNasParcelasEmPartesIguais(List<RenegociacaoParcela> parcelas, decimal jurosGlobal)
        {
            var quantidadeParcelas = parcelas.Count;

            foreach (var parcela in parcelas)
            {
                // Every eligible instalment gets the same rounded share: 100.00 over 3 gives 33.33
                // each, which sums to 99.99. Instalments that were left out keep their previous
                // ValorJuros.
                parcela.ValorJuros = CalcularJurosEmPartesIguais(jurosGlobal, quantidadeParcelas);
                // Turns the new value back into percentages. With global interest off, an
                // instalment with no overdue days and interest above zero makes this call throw.
                CalcularPercentuaisEncargosParcela(parcela);
            }
        }

        private static decimal CalcularJurosEmPartesIguais(decimal jurosGlobal, int quantidadeParcelas)
            => decimal.Round(jurosGlobal / quantidadeParcelas, 2, MidpointRounding.AwayFromZero);

        #endregion

        #region CalcularValoresEncargos

        /// <summary>
        /// Destinado para o calculo dos valores a serem cobrados na renegociacao
        /// </summary>
        /// <param name="renegociacao"></param>
        public void CalcularValoresEncargos(Renegociacao renegociacao)
        {
            // An empty list zeroes the five totals, while ValorTotalParcelas keeps its value.
            if (!renegociacao.ParcelaRenegociadas.Any())
            {
                ZerarValoresEncargos(renegociacao);
                return;
            }
            // Applies the renegotiation's percentages to every instalment, overwriting any values
            // set per instalment, then rebuilds the totals.
            CalcularValorEncargos(renegociacao);
            CalcularValoresRenegociados(renegociacao);
        }
        #endregion

        public void CalcularValoresRenegociados(Renegociacao renegociacao)
        {
            // Each instalment's ValorTotal is refreshed before the sums run, so the totals do not
            // read a stale ValorTotal. All six sums include negative instalments.
            renegociacao.ParcelaRenegociadas.ForEach(CalcularValoresParcela);
            renegociacao.ValorTotalParcelas = renegociacao.ParcelaRenegociadas.Sum(c => c.ValorParcela);
            renegociacao.ValorTotalRenegociado = renegociacao.ParcelaRenegociadas.Sum(c => c.ValorTotal);
            renegociacao.ValorTotalMulta = renegociacao.ParcelaRenegociadas.Sum(c => c.ValorMulta);
            renegociacao.ValorTotalTaxa = renegociacao.ParcelaRenegociadas.Sum(c => c.ValorTaxa);
            renegociacao.ValorTotalJuros = renegociacao.ParcelaRenegociadas.Sum(c => c.ValorJuros);
            renegociacao.ValorTotalDesconto = renegociacao.ParcelaRenegociadas.Sum(c => c.ValorDesconto);
        }

        #region ZerarValoresEncargos
        private void ZerarValoresEncargos(Renegociacao renegociacao)
        {          
            renegociacao.ValorTotalRenegociado = renegociacao.ValorTotalMulta = renegociacao.ValorTotalTaxa = renegociacao.ValorTotalJuros = renegociacao.ValorTotalDesconto = 0;
        }
        #endregion

        #region Calcular Encargos
        public List<RenegociacaoParcela> ObterParcelasSemDuplicar(List<RenegociacaoParcela> parcelasAdicionar,
            List<RenegociacaoParcela> antigasParcelas, Renegociacao renegociacao)
        {
            // An instalment counts as already present when its DocumentoId, ParcelaId and
            // TipoDocumento all match. A repeat inside parcelasAdicionar is skipped, because its
            // first occurrence was just appended.
            foreach (var parcelaAdionar in parcelasAdicionar)
                if (!antigasParcelas.Exists(c => c.DocumentoId == parcelaAdionar.DocumentoId && c.ParcelaId == parcelaAdionar.ParcelaId && c.TipoDocumento == parcelaAdionar.TipoDocumento))
                {
                    // Charges are computed before the append, from the renegotiation's date and
                    // percentages.
                    CalcularEncargoParcela(parcelaAdionar, renegociacao);
                    antigasParcelas.Add(parcelaAdionar);
                }
            // The same list object is returned, mutated in place, so callers holding
            // antigasParcelas see the additions.
            return antigasParcelas;
        }

        private void CalcularEncargoParcela(RenegociacaoParcela parcelaAdionar, Renegociacao renegociacao)
        {
            var dataVencimentoParcela = renegociacao.Data;

            // Days overdue run from the instalment's due date to the renegotiation date, with any
            // fraction of a day dropped. A due date after the renegotiation date gives zero.
            parcelaAdionar.QuantidadeDiasAtraso = (int)(dataVencimentoParcela - parcelaAdionar.DataVencimento).TotalDays;
            parcelaAdionar.QuantidadeDiasAtraso = parcelaAdionar.QuantidadeDiasAtraso < 0 ? 0 : parcelaAdionar.QuantidadeDiasAtraso;

            // A negative instalment keeps its day count but gets no charge values.
            if (parcelaAdionar.ValorParcela < 0) return;

            // Percentages are stored as whole numbers, so 3 becomes 0.03, kept to six decimals.
            var percentualJuros = decimal.Round(renegociacao.PercentualJuros / 100, 6);
            var percentualMulta = decimal.Round(renegociacao.PercentualMulta / 100, 6);
            var percentualTaxa = decimal.Round(renegociacao.PercentualTaxa / 100, 6);
            var percentualDesconto = decimal.Round(renegociacao.PercentualDesconto / 100, 6);

            // The discount applies whether or not the instalment is overdue.
            parcelaAdionar.ValorDesconto = decimal.Round(parcelaAdionar.ValorParcela * percentualDesconto, 2);

            // An instalment that is not overdue stops here. Its interest, fine and fee stay
            // untouched and its percentages are not recomputed.
            if (parcelaAdionar.QuantidadeDiasAtraso == 0) return;

            // Monthly interest is prorated per day over a 30-day month: 1000.00 at 3% for 15 days
            // gives 1000 × 0.03 / 30 × 15 = 15.00. The fine below is flat, so 2% gives 20.00.
            parcelaAdionar.ValorJuros = decimal.Round(parcelaAdionar.ValorParcela * percentualJuros / 30 * parcelaAdionar.QuantidadeDiasAtraso, 2, MidpointRounding.AwayFromZero);
            parcelaAdionar.ValorMulta = decimal.Round(parcelaAdionar.ValorParcela * percentualMulta, 2);
            parcelaAdionar.ValorTaxa = decimal.Round(parcelaAdionar.ValorParcela * percentualTaxa, 2);
            // Percentages are rebuilt from the rounded values, so they can differ slightly from
            // the renegotiation's own.
            CalcularPercentuaisEncargosParcela(parcelaAdionar);
        }

        /// <summary>
        /// Works out every instalment's charges again from the renegotiation's percentages.
        /// </summary>
        private void CalcularValorEncargos(Renegociacao renegociacao)
        {
            renegociacao.ParcelaRenegociadas.ForEach(parcela => CalcularEncargoParcela(parcela, renegociacao));
        }

        /// <summary>
        /// Charges of the part of an instalment that one proposal takes: the instalment's
        /// percentages applied to that part, and the withheld tax in proportion to it. The
        /// instalment itself was checked when its charges were set, so no overdue check here.
        /// </summary>
        private void CalcularValoresEncargosParcelaDistribuicao(RenegociacaoParcela parcela)
        {
            // Withheld tax follows the part's share of the instalment total: 10.00 of tax, a
            // 500.00 total and a 200.00 part give 4.00. When the total is zero or less, the whole
            // tax goes to the part.
            parcela.ValorImpostoRetidoParcial = parcela.ValorTotalParcela > 0
                ? decimal.Round(parcela.ValorImpostoRetido * parcela.ValorParcela / parcela.ValorTotalParcela, 2)
                : parcela.ValorImpostoRetido;
            // Passing false means a part with no overdue days keeps the interest and fine it
            // already carried, unless global interest is on, in which case flat values are set
            // first.
            CalcularValoresEncargosParcela(parcela, false);
        }

        private void CalcularValoresParcela(RenegociacaoParcela parcelaAdionar)
        {
            // ValorTotal is the principal plus fine, fee and interest, minus discount: 1000.00 +
            // 20.00 + 5.00 + 15.00 − 50.00 gives 990.00.
            parcelaAdionar.ValorTotal =
              parcelaAdionar.ValorParcela +
              parcelaAdionar.ValorMulta +
              parcelaAdionar.ValorTaxa +
              parcelaAdionar.ValorJuros -
              parcelaAdionar.ValorDesconto;
        }

        public void CalcularValoresEncargosParcela(RenegociacaoParcela parcela, bool validaParcelaVencida = true)
        {
            // Works from the instalment's own percentages, the inverse of
            // CalcularPercentuaisEncargosParcela. Negative instalments are left unchanged.
            if (parcela.ValorParcela < 0) return;

            var percentualDesconto = decimal.Round(parcela.PercentualDesconto / 100, 6);
            // Discount and fee are set before any check, so they change even on the paths that
            // later return or throw.
            parcela.ValorDesconto = decimal.Round(parcela.ValorParcela * percentualDesconto, 2);
            var percentualTaxa = decimal.Round(parcela.PercentualTaxa / 100, 6);
            parcela.ValorTaxa = decimal.Round(parcela.ValorParcela * percentualTaxa, 2);

            // The configuration is read on every call.
            if (HabilitaJurosGlobal())
            {
                CalcularValoresEncargosSemDiasDeAtraso(parcela);
                return;
            }

            // With validaParcelaVencida false, an instalment with no overdue days stops here, and
            // ValorTotal is not refreshed.
            if (parcela.QuantidadeDiasAtraso <= 0 && !validaParcelaVencida) return;

            // With validation on, an instalment with no overdue days and an interest or fine
            // percentage above zero throws. With both percentages at zero, the next line returns
            // instead.
            if (ValidarPercentuaisEncargosParcelaNaoVencida(parcela)) throw new Exception("Parcela não está vencida");

            if (parcela.QuantidadeDiasAtraso == 0) return;

            var percentualJuros = decimal.Round(parcela.PercentualJuros / 100, 6);
            var percentualMulta = decimal.Round(parcela.PercentualMulta / 100, 6);
            // Uses the same 30-day proration as CalcularEncargoParcela, but with the default
            // MidpointRounding.ToEven, so a value ending in exactly half a cent rounds to the even
            // cent here.
            parcela.ValorJuros = decimal.Round(parcela.ValorParcela * (percentualJuros / 30) * parcela.QuantidadeDiasAtraso, 2);
            parcela.ValorMulta = decimal.Round(parcela.ValorParcela * percentualMulta, 2);

            CalcularValoresParcela(parcela);
        }

        public void CalcularPercentuaisEncargosParcela(RenegociacaoParcela parcela)
        {
            // Negative instalments keep their percentages. A ValorParcela of zero makes the
            // divisions below throw DivideByZeroException.
            if (parcela.ValorParcela < 0) return;

            var parcelaAtualizada = parcela.ValorParcela + parcela.ValorDesconto;
            // Adding the discount and subtracting ValorParcela again leaves ValorDesconto /
            // ValorParcela: 50.00 on 1000.00 gives 0.05, stored as 5. Rounding to six decimals
            // before multiplying by 100 keeps at most four decimals.
            parcela.PercentualDesconto = decimal.Round((parcelaAtualizada - parcela.ValorParcela) / parcela.ValorParcela, 6) * 100;
            var parcelaTxAtualizada = parcela.ValorParcela + parcela.ValorTaxa;
            parcela.PercentualTaxa = decimal.Round((parcelaTxAtualizada - parcela.ValorParcela) / parcela.ValorParcela, 6) * 100;

            if (HabilitaJurosGlobal())
            {
                CalcularPercentuaisEncargosSemDiasDeAtraso(parcela);
                return;
            }

            // Charges on an instalment that is not overdue are refused here. Global interest skips
            // this check because it returned above.
            if (ValidarValoresEncargosParcelaNaoVencida(parcela)) throw new Exception("Parcela não está vencida");

            // Zero overdue days with no interest or fine ends here, leaving ValorTotal as it was.
            if (parcela.QuantidadeDiasAtraso == 0) return;

            // Reverses the daily proration, rounded to six decimals like the other percentages.
            // Example: 15.00 over 15 days on 1000.00 gives 0.03, which is 3%.
            var percentualJuros = decimal.Round(((parcela.ValorJuros * 30 / parcela.QuantidadeDiasAtraso) / parcela.ValorParcela), 6);
            var parcelaAtualizadaMulta = parcela.ValorParcela + parcela.ValorMulta;
            parcela.PercentualMulta = decimal.Round((parcelaAtualizadaMulta - parcela.ValorParcela) / parcela.ValorParcela, 6) * 100;
            parcela.PercentualJuros = percentualJuros * 100;

            CalcularValoresParcela(parcela);
        }
        /// <summary>
        /// True when the instalment has no overdue days yet carries interest or fine values, and
        /// the caller throws on true.
        /// </summary>
        private bool ValidarValoresEncargosParcelaNaoVencida(RenegociacaoParcela parcela)
        {
            return parcela.QuantidadeDiasAtraso == 0 && (parcela.ValorJuros > 0 || parcela.ValorMulta > 0);
        }
        /// <summary>
        /// The same test as above, but on the percentages instead of the values.
        /// </summary>
        private bool ValidarPercentuaisEncargosParcelaNaoVencida(RenegociacaoParcela parcela)
        {
            return parcela.QuantidadeDiasAtraso == 0 && (parcela.PercentualJuros > 0 || parcela.PercentualMulta > 0);
        }

        /// <summary>
        /// Reads the general configuration each time, so a loop over instalments reads it once per
        /// instalment.
        /// </summary>
        private bool HabilitaJurosGlobal()
        {
            var configuracaoGeral = _todasConfiguracoesGerais.Obter();
            return configuracaoGeral.HabilitaJurosGlobalNaRenegociacao;
        }

        /// <summary>
        /// In global-interest mode, interest and fine are plain ratios of the value with no days
        /// involved: 33.33 of interest on 1000.00 gives 3.333%.
        /// </summary>
        private void CalcularPercentuaisEncargosSemDiasDeAtraso(RenegociacaoParcela parcela)
        {
            parcela.PercentualJuros = decimal.Round(((parcela.ValorJuros) / parcela.ValorParcela), 6) * 100;
            parcela.PercentualMulta = decimal.Round(((parcela.ValorMulta) / parcela.ValorParcela), 6) * 100;

            CalcularValoresParcela(parcela);
        }

        /// <summary>
        /// The inverse of the method above: 3.333% on 1000.00 gives 33.33 of interest, whatever the
        /// overdue days.
        /// </summary>
        private void CalcularValoresEncargosSemDiasDeAtraso(RenegociacaoParcela parcela)
        {
            var percentualJuros = decimal.Round(parcela.PercentualJuros / 100, 6);
            var percentualMulta = decimal.Round(parcela.PercentualMulta / 100, 6);

            parcela.ValorJuros = decimal.Round(parcela.ValorParcela * percentualJuros, 2);
            parcela.ValorMulta = decimal.Round(parcela.ValorParcela * percentualMulta, 2);

            CalcularValoresParcela(parcela);
        }
        #endregion

        #region GerarPropostar
        public void GerarPropostar(Renegociacao renegociacao)
        {
            // These checks rely on the totals already being computed, since ValorTotalRenegociado
            // is set by CalcularValoresRenegociados.
            if (renegociacao.QuantidadeParcela <= 0) throw new Exception("Quantidade de parcelas proposta invalida!");
            if (renegociacao.DataVencimentoProposta == DateTime.MinValue) throw new Exception("Data inicial das parcelas para a proposta invalida!");
            if (renegociacao.ValorTotalRenegociado <= 0) throw new Exception("Valor total renegociado não pode ser menor ou igual a zero!");

            var valorRenegocosem = decimal.Round(renegociacao.ValorTotalRenegociado, 2, MidpointRounding.AwayFromZero);
            // The total share uses the default rounding, while the principal-only share below uses
            // explicit ToEven. The distribution later fills each proposal's principal share with
            // instalments.
            var valorParcelaAux = decimal.Round(valorRenegocosem / renegociacao.QuantidadeParcela, 2);
            var totalValorParcelas = renegociacao.ParcelaRenegociadas.Sum(c => c.ValorParcela);
            var valorParcelaSemEncargos = decimal.Round(totalValorParcelas / renegociacao.QuantidadeParcela, 2, MidpointRounding.ToEven);


            var propostas = new List<RenegociacaoProposta>();

            var dataInicialProposta = renegociacao.DataVencimentoProposta.FirstHour();
            int numParcela = 1;

            for (int i = 0; i < renegociacao.QuantidadeParcela; i++)
            {
                // The last proposal takes whatever is left, so the shares add up exactly: 1000.00
                // in 3 gives 333.33, 333.33 and 333.34. The principal share is settled the same
                // way on the next check.
                if (renegociacao.QuantidadeParcela == numParcela)
                    valorParcelaAux = decimal.Round(valorRenegocosem - propostas.Sum(c => c.ValorParcela), 2);
                
                if (renegociacao.QuantidadeParcela == numParcela)
                    valorParcelaSemEncargos = decimal.Round(totalValorParcelas - propostas.Sum(c => c.ValorParcelaSemEncargos), 2);

                var proposta1 = new RenegociacaoProposta
                {
                    DataVencimento = dataInicialProposta,
                    ValorParcela = valorParcelaAux,
                    ValorParcelaSemEncargos = valorParcelaSemEncargos,
                    ParcelaDesc = $"{numParcela} de {renegociacao.QuantidadeParcela}",
                    ParcelaId = numParcela,
                    GerarBoleto = true.To<int>(),
                    CodigoFormaDePgto = renegociacao.FormaDePagamentoProposta
                };

                propostas.Add(proposta1);
                // Each due date is derived from the previous one. With a fixed day, the day itself
                // still comes from DataVencimentoProposta.
                dataInicialProposta = ObterProximaDataVencimento(renegociacao, dataInicialProposta);

                numParcela++;
            }
            // Earlier proposals are replaced, not merged.
            renegociacao.Propostas = propostas;

            // This may overwrite the ValorParcela set above.
            DistribuicaoParcelasProposta(renegociacao);
        }

        private static DateTime ObterProximaDataVencimento(Renegociacao renegociacao, DateTime dataVencimento)
        {
            // With a fixed day, each next date falls in the following month on the starting day,
            // capped at the month's length. A start on day 31 gives day 30 in a 30-day month and
            // day 31 again afterwards, because the day always comes from DataVencimentoProposta.
            // The time of day becomes midnight.
            if (renegociacao.AplicarDiaFixo)
            {
                var mesSeguinte = dataVencimento.AddMonths(1);
                var diasNoMes = DateTime.DaysInMonth(mesSeguinte.Year, mesSeguinte.Month);
                var diaAplicado = Math.Min(renegociacao.DataVencimentoProposta.Day, diasNoMes);

                return new DateTime(mesSeguinte.Year, mesSeguinte.Month, diaAplicado);
            }
            // Otherwise the interval is a fixed number of days, 30 when the setting is zero or
            // negative.
            var diasIntervaloParcela = renegociacao.DiasIntervaloParcela <= 0 ? 30 : renegociacao.DiasIntervaloParcela;

            return dataVencimento.AddDays(diasIntervaloParcela);
        }

        /// <summary>
        /// Distribuir as parcelas originais nas propostas, caso a config esteja habilitada
        /// </summary>
        /// <param name="renegociacao">Objeto da renegocião</param>
        private void DistribuicaoParcelasProposta(Renegociacao renegociacao)
        {
            //Obter configuração para realizar a distribuição das parcelas de acordo com o valor proposto!
            var configGeral = _todasConfiguracoesGerais.Obter();

            // When the setting is off, the proposals keep the equal amounts set by GerarPropostar.
            if (!configGeral.ProcessoAlternativoContabilizacaoRenegociacao) return;

            //ordenar as parcelas para distribuir
            var parcelasOrdenadas = renegociacao.ParcelaRenegociadas.Copy2().OrderBy(c => c.DataVencimento).ToList();
            // With no instalments, the proposals are left as they are.
            if (!parcelasOrdenadas.Any()) return;

            var parcelaAtual = parcelasOrdenadas.FirstOrDefault();

            var qtdSomadaParcelas = 0.0m;

            foreach (var proposta in renegociacao.Propostas)
            {
                qtdSomadaParcelas = 0;

                // Fills each proposal until the principal of its parts reaches
                // ValorParcelaSemEncargos. One instalment can be split across consecutive
                // proposals.
                while (qtdSomadaParcelas < proposta.ValorParcelaSemEncargos)
                {
                    // Takes the oldest instalment with value left. If none remains, parcelaAtual
                    // is null and the next access throws.
                    parcelaAtual = parcelasOrdenadas.FirstOrDefault(p => p.ValorParcela > 0);

                    // What this proposal still lacks, computed from the parts already added to it.
                    var qtdParcelasFalta = proposta.ValorParcelaSemEncargos - proposta.ParcelasRateio.Sum(c => c.ValorParcela);

                    // A quantidade faltante nessa proposta, é maior que a parcela em questão
                    if (qtdParcelasFalta >= parcelaAtual.ValorParcela)
                    {
                        var parcelaAdicionada = parcelaAtual.Copy2();
                        // The whole remaining value goes in. The part's charges come from the
                        // instalment's percentages applied to that remaining value.
                        CalcularValoresEncargosParcelaDistribuicao(parcelaAdicionada);

                        //Distribuir parcela atual para essa proposta
                        var rateio = new RenegociacaoParcelaRateio
                        {
                            ParcelaId = parcelaAdicionada.ParcelaId,
                            DocumentoId = parcelaAdicionada.DocumentoId,
                            TipoDocumento = parcelaAdicionada.TipoDocumento,
                            DataDocumento = parcelaAdicionada.DataDocumento,
                            ValorParcela = parcelaAdicionada.ValorParcela,
                            ValorJurosParcela = parcelaAdicionada.ValorJuros,
                            ValorMultaParcela = parcelaAdicionada.ValorMulta,
                            ValorTaxaParcela = parcelaAdicionada.ValorTaxa,
                            ValorDescontoParcela = parcelaAdicionada.ValorDesconto,
                            ValorImpostoRetido = parcelaAdicionada.ValorImpostoRetidoParcial
                        };

                        proposta.ParcelasRateio.Add(rateio);

                        //Somar valor à proposta
                        qtdSomadaParcelas += parcelaAtual.ValorParcela;

                        //Zerar a parcela, essa parcela já foi utilizada por completo
                        parcelaAtual.ValorParcela = 0;

                        // Once the instalment is used up, its parts' charges are trued up to the
                        // instalment's own charges.
                        if (parcelaAtual.ValorParcela == 0)
                        {
                            //Ajustar ultimo rateio com os valores restantes da parcela!
                            var rateios = renegociacao.Propostas.SelectMany(p => p.ParcelasRateio
                                .Where(parc => parc.DocumentoId == parcelaAtual.DocumentoId
                                               && parc.TipoDocumento == parcelaAtual.TipoDocumento
                                               && parc.ParcelaId == parcelaAtual.ParcelaId));

                            // The rounding left over across the parts is added to one part.
                            // Example: 0.05 of fine on 300.00, split into three parts of 0.02
                            // each, leaves −0.01.
                            var valorRestanteDescontoParcela = parcelaAtual.ValorDesconto - rateios.Sum(p => p.ValorDescontoParcela);
                            var valorRestanteImpostoRetido = parcelaAtual.ValorImpostoRetido - rateios.Sum(p => p.ValorImpostoRetido);
                            var valorRestanteTaxa = parcelaAtual.ValorTaxa - rateios.Sum(p => p.ValorTaxaParcela);
                            var valorRestanteMultaParcela = parcelaAtual.ValorMulta - rateios.Sum(p => p.ValorMultaParcela);
                            var valorRestanteJurosParcela = parcelaAtual.ValorJuros - rateios.Sum(p => p.ValorJurosParcela);

                            // The part with the largest value takes the difference. OrderBy keeps
                            // insertion order among equal values, so the last part added wins a
                            // tie.
                            var rateioAjuste = rateios.OrderBy(c => c.ValorParcela).LastOrDefault();

                            rateioAjuste.ValorDescontoParcela += valorRestanteDescontoParcela;
                            rateioAjuste.ValorTaxaParcela += valorRestanteTaxa;
                            rateioAjuste.ValorMultaParcela += valorRestanteMultaParcela;
                            rateioAjuste.ValorJurosParcela += valorRestanteJurosParcela;
                            rateioAjuste.ValorImpostoRetido += valorRestanteImpostoRetido;
                        }
                    }
                    else //parcela em questão, é maior que a quantidade que falta nessa proposta
                    {
                        var parcelaAdicionada = parcelaAtual.Copy2();
                        // Only the missing amount goes in, so this proposal is completed and the
                        // instalment keeps the rest for the next proposal.
                        parcelaAdicionada.ValorParcela = qtdParcelasFalta;
                        CalcularValoresEncargosParcelaDistribuicao(parcelaAdicionada);

                        var rateio = new RenegociacaoParcelaRateio
                        {
                            ParcelaId = parcelaAdicionada.ParcelaId,
                            DocumentoId = parcelaAdicionada.DocumentoId,
                            TipoDocumento = parcelaAdicionada.TipoDocumento,
                            DataDocumento = parcelaAdicionada.DataDocumento,
                            ValorParcela = parcelaAdicionada.ValorParcela,
                            ValorJurosParcela = parcelaAdicionada.ValorJuros,
                            ValorMultaParcela = parcelaAdicionada.ValorMulta,
                            ValorTaxaParcela = parcelaAdicionada.ValorTaxa,
                            ValorDescontoParcela = parcelaAdicionada.ValorDesconto,
                            ValorImpostoRetido = parcelaAdicionada.ValorImpostoRetidoParcial
                        };

                        proposta.ParcelasRateio.Add(rateio);

                        //Diminuir valor dessa parcela!
                        parcelaAtual.ValorParcela -= qtdParcelasFalta;

                        if (parcelaAtual.ValorParcela == 0)
                        {
                            //Ajustar ultimo rateio com os valores restantes da parcela!
                            var rateios = renegociacao.Propostas.SelectMany(p => p.ParcelasRateio
                                .Where(parc => parc.DocumentoId == parcelaAtual.DocumentoId
                                               && parc.TipoDocumento == parcelaAtual.TipoDocumento
                                               && parc.ParcelaId == parcelaAtual.ParcelaId));

                            var valorRestanteDescontoParcela = parcelaAtual.ValorDesconto - rateios.Sum(p => p.ValorDescontoParcela);
                            var valorRestanteImpostoRetido = parcelaAtual.ValorImpostoRetido - rateios.Sum(p => p.ValorImpostoRetido);
                            var valorRestanteTaxa = parcelaAtual.ValorTaxa - rateios.Sum(p => p.ValorTaxaParcela);
                            var valorRestanteMultaParcela = parcelaAtual.ValorMulta - rateios.Sum(p => p.ValorMultaParcela);
                            var valorRestanteJurosParcela = parcelaAtual.ValorJuros - rateios.Sum(p => p.ValorJurosParcela);

                            var rateioAjuste = rateios.OrderBy(c => c.ValorParcela).LastOrDefault();

                            rateioAjuste.ValorDescontoParcela += valorRestanteDescontoParcela;
                            rateioAjuste.ValorTaxaParcela += valorRestanteTaxa;
                            rateioAjuste.ValorMultaParcela += valorRestanteMultaParcela;
                            rateioAjuste.ValorJurosParcela += valorRestanteJurosParcela;
                            rateioAjuste.ValorImpostoRetido += valorRestanteImpostoRetido;
                        }

                        // The proposal now reaches its target, so the loop moves on to the next
                        // proposal.
                        qtdSomadaParcelas += qtdParcelasFalta;
                    }
                }
            }

            // Each proposal's amount becomes the principal of its parts plus their interest, fee
            // and fine, minus discount, replacing the equal share. ValorParcelaSemEncargos stays
            // as set.
            renegociacao.Propostas.ForEach(proposta =>
                proposta.ValorParcela = proposta.ParcelasRateio.Sum(p => p.ValorParcela + p.ValorJurosParcela + p.ValorTaxaParcela + p.ValorMultaParcela - p.ValorDescontoParcela));
        }
        #endregion

        /// <summary>
        /// The kinds of document whose installments a renegotiation takes, by object code, with
        /// the name that the installments' grid shows.
        /// </summary>
        public List<KeyValuePair<int, string>> ObterTiposDocumento() => new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>((int)Sbo.Documentos.ObjetoDeDocumentoEnum.NotaFiscalDeSaida, "Nota Fiscal de Saída"),
            new KeyValuePair<int, string>((int)Sbo.Documentos.ObjetoDeDocumentoEnum.NotaDeCreditoDaSaida, "Devolução"),
            new KeyValuePair<int, string>((int)Sbo.Documentos.ObjetoDeDocumentoEnum.LancamentoContabil, "Lançamento Contábil")
        };
    }
}
