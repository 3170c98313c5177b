/*
 * Provides fixtures for accounting entries tied to bank returns. One method builds a single
 * RetornoCobrancaLancamento with overridable defaults. The other returns three entry rows as
 * dictionaries, whose keys ReturnOfBank, LcmDocEntry, LcmDebit and LcmCredit stand for RetornoId,
 * LancamentoContabilId, TotalDebito and TotalCredito.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

public static class DadosDeRetornoCobrancaLancamentoParaTeste
{
    /// <summary>
    /// The defaults, return 9 and entry 2001, match no listed row. A null date falls back to a
    /// fixed date because a DateTime optional parameter cannot take a non-constant default.
    /// </summary>
    public static RetornoCobrancaLancamento ObterRetornoCobrancaLancamento(
        int retornoId = 9,
        int lancamentoContabilId = 2001,
        decimal totalDebito = 25m,
        decimal totalCredito = 0m,
        DateTime? dataLancamento = null
    )
    {
        return new RetornoCobrancaLancamento
        {
            RetornoId = retornoId,
            LancamentoContabilId = lancamentoContabilId,
            TotalDebito = totalDebito,
            TotalCredito = totalCredito,
            DataLancamento = dataLancamento ?? new DateTime(2026, 08, 14)
        };
    }

    public static List<Dictionary<string, object>> ObterLancamentosParaTeste()
    {
        // Return 1 has two entries, one pure debit and one pure credit of 100 each, so its totals
        // balance. Return 2 has one entry with 50 on both sides. The m suffix keeps each boxed
        // amount a decimal rather than a double.
        return [
            new()
            {
                ["ReturnOfBank"] = 1,
                ["LcmDocEntry"] = 1001,
                ["LcmDebit"] = 100m,
                ["LcmCredit"] = 0m,
                ["DataLancamento"] = new DateTime(2026, 08, 10)
            },
            new()
            {
                ["ReturnOfBank"] = 1,
                ["LcmDocEntry"] = 1002,
                ["LcmDebit"] = 0m,
                ["LcmCredit"] = 100m,
                ["DataLancamento"] = new DateTime(2026, 08, 10)
            },
            new()
            {
                ["ReturnOfBank"] = 2,
                ["LcmDocEntry"] = 1003,
                ["LcmDebit"] = 50m,
                ["LcmCredit"] = 50m,
                ["DataLancamento"] = new DateTime(2026, 08, 11)
            }
        ];
    }
}
