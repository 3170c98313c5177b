/*
 * Supplies three cost-centre rows as column-to-value dictionaries with string values, ready for
 * tests to insert. Rows 1 and 3 share DimCode "1" and are active, while row 2 has DimCode "2" and
 * is inactive, so filters by dimension or by Active can be checked.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CentrosDeCusto;

public static class DadosCentroDeCustoParaTeste
{
    public static List<Dictionary<string, object>> ObterCentrosDeCustoParaTeste() =>
    [
        new()
        {
            ["OcrCode"] = "1",
            ["OcrName"] = "Centro Custo 1",
            ["DimCode"] = "1",
            ["Active"] = "Y"
        },
        new()
        {
            ["OcrCode"] = "2",
            ["OcrName"] = "Centro Custo 2",
            ["DimCode"] = "2",
            ["Active"] = "N"
        },
        new()
        {
            ["OcrCode"] = "3",
            ["OcrName"] = "Centro Custo 3",
            ["DimCode"] = "1",
            ["Active"] = "Y"
        }
    ];
}
