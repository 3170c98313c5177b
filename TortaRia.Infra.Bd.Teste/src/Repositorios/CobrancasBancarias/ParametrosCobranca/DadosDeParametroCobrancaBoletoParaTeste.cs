/*
 * Builds rows of boleto billing parameters as dictionaries keyed by column-style names, for
 * repository tests. ObterParametroBoleto fills one row from defaulted arguments, and
 * ObterParametrosBoletoParaTeste calls it four times to give a fixed set that mixes companies,
 * computers and users.
 */
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ParametrosCobranca;

public static class DadosDeParametroCobrancaBoletoParaTeste
{
    public static Dictionary<string, object> ObterParametroBoleto(
        string computador = "PC-01",
        int empresaId = 1,
        string formaDePagamento = "BOLETO-001",
        DateTime? data = null,
        string usuario = "manager")
    {
        // When data is null, "Date" falls back to a fixed constant rather than the clock, so a row
        // never holds null there and test runs stay repeatable.
        return new Dictionary<string, object>
        {
            ["Computer"] = computador,
            ["CompanyID"] = empresaId,
            ["PayMethodCod"] = formaDePagamento,
            ["Date"] = data ?? new DateTime(2026, 08, 10),
            ["UserName"] = usuario
        };
    }

    public static List<Dictionary<string, object>> ObterParametrosBoletoParaTeste()
    {
        // The first row passes null and so takes the default date; two rows share company 1 and
        // two share user "manager", so filters on either can match more than one row.
        return
        [
            ObterParametroBoleto("PC-01", 1, "BOLETO-001", null, "manager"),
            ObterParametroBoleto("PC-04", 3, "BOLETO-OUTRO", new DateTime(2026, 08, 13), "outro.usuario"),
            ObterParametroBoleto("PC-02", 1, "BOLETO-237", new DateTime(2026, 08, 11), "outro.usuario"),
            ObterParametroBoleto("PC-03", 2, "BOLETO-341", new DateTime(2026, 08, 12), "manager")
        ];
    }
}
