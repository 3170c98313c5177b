/*
 * Builds one report-layout row as a dictionary from column name to value, and a list helper holds
 * one default row. A null report falls back to the three-byte array [1, 2, 3], so the binary
 * column is never null.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes;

public static class DadosDeRenegociacaoLayoutRelatorioParaTeste
{
    public static Dictionary<string, object> ObterRenegociacaoLayoutRelatorio(
        string descricao = "Layout inicial",
        byte[] relatorio = null)
    {
        return new Dictionary<string, object>
        {
            ["Descricao"] = descricao,
            ["Relatorio"] = relatorio ?? [1, 2, 3]
        };
    }

    public static List<Dictionary<string, object>> ObterLayoutsParaTeste()
    {
        return [ObterRenegociacaoLayoutRelatorio()];
    }
}
