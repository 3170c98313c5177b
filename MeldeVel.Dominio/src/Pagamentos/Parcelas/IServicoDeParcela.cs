/*
 * Declares installment services. It queries by FiltroDaParcela and builds an installment from a
 * named field. It recalculates withheld tax, interest and penalty, and discount against a list of
 * exchange rates. It also computes payment-term discount totals and suggested dates, loads
 * installments linked to a bank slip, applies Dda data and updates the processing status.
 */
using B1SLayer;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.DDAs;

namespace MeldeVel.Dominio.Pagamentos.Parcelas;
public interface IServicoDeParcela
{
    List<Parcela> ObterPor(FiltroDaParcela filtroDaParcela);

    /// <summary>
    /// diasAtrasoDda defaults to 0 and ehDda to false, so callers that do not deal with Dda can
    /// omit both.
    /// </summary>
    Parcela ObtemNovaParcelaPeloCampo(Parcela parcela, string fieldName, List<TaxaDeCambio> taxasDeCambio, int diasAtrasoDda = 0, bool ehDda = false);

    List<Parcela> UpdateParcelaImpostoRetido(List<Parcela> parcelas, List<TaxaDeCambio> taxasDeCambio);

    decimal ObterTotalDeDescontoCondicaoDePagamento(List<Parcela> parcelas, DateTime dataPagamento);

    /// <summary>
    /// dataSugetaoPadrao is optional and nullable, defaulting to null.
    /// </summary>
    DateTime ObterDataSugestaoPagamentoDescontoCondicaoPagamento(Parcela parcela, DateTime? dataSugetaoPadrao = null);

    List<Parcela> UpdateParcelaJurosMulta(List<Parcela> parcelas, List<TaxaDeCambio> taxasDeCambio);

    List<Parcela> ObtemParcelaVinculadaAoBoletoPor(int numeroBoleto, bool preencherCombo = false);

    /// <summary>
    /// Takes the list and a flag for filling combos; the result comes back through the list's
    /// objects, since nothing is returned.
    /// </summary>
    void PreencherComboParcela(List<Parcela> listaDeParcelas, bool preencherCombo);

    List<Parcela> UpdateParcelaDesconto(List<Parcela> parcelas, List<TaxaDeCambio> taxasDeCambio);

    List<Parcela> CarregarJurosMultaDescontoDoDda(List<Parcela> parcelas, Dda ddaSelecionado, List<TaxaDeCambio> taxasDeCambio, bool carregarJurosMultaEDesconto);
    void AtualizarStatusProcessamento(Parcela parcela);
}
