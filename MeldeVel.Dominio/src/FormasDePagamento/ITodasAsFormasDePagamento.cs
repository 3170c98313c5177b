/*
 * Declares payment-method lookups: by type with one meio or with several, by type alone, by one
 * code, or by a list of codes. Most of them take an optional bancoDeDados that defaults to null;
 * the ObterPorTipo overload with a single parameter has none.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.FormasDePagamento
{
    public interface ITodasAsFormasDePagamento
    {
        List<FormaDePagamento> ObterPorTipo(TiposDaFormaDePagamento formaDePagamento, MeiosDaFormaDePagamento meioDePagamento, string bancoDeDados = null);

        List<FormaDePagamento> ObterPorTipo(TiposDaFormaDePagamento pagamento);

        FormaDePagamento ObterPor(string codigo, string bancoDeDados = null);

        List<FormaDePagamento> ObterPor(List<string> codigos, string bancoDeDados = null);

        List<FormaDePagamento> ObterPor(TiposDaFormaDePagamento formaDePagamento, List<MeiosDaFormaDePagamento> meioDePagamento, string bancoDeDados = null);
    }
}
