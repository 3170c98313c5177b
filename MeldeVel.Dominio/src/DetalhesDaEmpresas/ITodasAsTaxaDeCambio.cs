/*
 * Declares exchange-rate lookups: by date, by several currencies on one date, by one currency and
 * date, or all rates.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    public interface ITodasAsTaxaDeCambio
    {
        List<TaxaDeCambio> ObterPor(List<string> moeda, DateTime dataTaxa);

        List<TaxaDeCambio> ObterPor(DateTime dataTaxa);

        List<TaxaDeCambio> ObterTodas();

        List<TaxaDeCambio> ObterPorMoedaEData(string moeda, DateTime dataTaxa);
    }
}
