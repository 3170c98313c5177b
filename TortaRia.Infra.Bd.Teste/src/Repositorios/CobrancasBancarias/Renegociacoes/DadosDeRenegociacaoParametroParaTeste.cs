/*
 * Builds renegotiation parameter rows as dictionaries from column name to value, one row per
 * company. The list helper passes its arguments by position, so their order must follow the
 * factory's signature. Companies 1 and 3 share layout id 10, company 2 uses 20, and every row
 * keeps logo id 0.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

public static class DadosDeRenegociacaoParametroParaTeste
{
    public static Dictionary<string, object> ObterRenegociacaoParametro(
        int empresaId = 1,
        string contaRenegociacao = "1.1.1",
        decimal percentualJuros = 1m,
        DateTime? dataCadastro = null,
        int logoId = 0,
        int layoutReletorioId = 10)
    {
        return new Dictionary<string, object>
        {
            ["EmpresaId"] = empresaId,
            ["ContaRenegociacao"] = contaRenegociacao,
            ["PercentualJuros"] = percentualJuros,
            ["DataCadastro"] = dataCadastro ?? new DateTime(2026, 1, 1),
            ["LogoId"] = logoId,
            ["LayoutReletorioId"] = layoutReletorioId
        };
    }

    public static List<Dictionary<string, object>> ObterParametrosParaTeste()
    {
        return
        [
            ObterRenegociacaoParametro(1, "1.1.1", 1m, new DateTime(2026, 1, 1), 0, 10),
            ObterRenegociacaoParametro(2, "2.2.2", 2m, new DateTime(2026, 1, 2), 0, 20),
            ObterRenegociacaoParametro(3, "3.3.3", 3m, new DateTime(2026, 1, 3), 0, 10)
        ];
    }
}
