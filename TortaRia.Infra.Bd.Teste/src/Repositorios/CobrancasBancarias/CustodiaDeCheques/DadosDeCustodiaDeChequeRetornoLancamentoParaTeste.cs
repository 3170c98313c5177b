/*
 * Provides return posting test data: two string-keyed rows, plus a factory that builds one
 * CustodiaDeChequeRetornoLancamento; each call returns new objects.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;

using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;

public static class DadosDeCustodiaDeChequeRetornoLancamentoParaTeste
{
    public static List<Dictionary<string, object?>> ObterLancamentosParaTeste()
    {
        // Each row balances, with TotalDebito equal to TotalCredito (20m and 30m). RetornoId is
        // 111 and 112, and the posting ids are 1 and 2.
        return new List<Dictionary<string, object?>>(2)
        {
            new() { ["RetornoId"] = 111, ["LancamentoContabilId"] = 1, ["TotalDebito"] = 20m, ["TotalCredito"] = 20m, ["DataLancamento"] = new DateTime(2026, 8, 10) },
            new() { ["RetornoId"] = 112, ["LancamentoContabilId"] = 2, ["TotalDebito"] = 30m, ["TotalCredito"] = 30m, ["DataLancamento"] = new DateTime(2026, 8, 11) }
        };
    }

    /// <summary>
    /// The defaults continue those sequences: RetornoId 113, posting 3 and a balanced 40 on each
    /// side. A null dataLancamento becomes a fixed date later than both rows.
    /// </summary>
    public static CustodiaDeChequeRetornoLancamento ObterLancamento(
        int retornoId = 113,
        int lancamentoContabilId = 3,
        decimal totalDebito = 40,
        decimal totalCredito = 40,
        DateTime? dataLancamento = null)
    {
        return new CustodiaDeChequeRetornoLancamento
        {
            RetornoId = retornoId,
            LancamentoContabilId = lancamentoContabilId,
            TotalDebito = totalDebito,
            TotalCredito = totalCredito,
            DataLancamento = dataLancamento ?? new DateTime(2026, 8, 14)
        };
    }
}
