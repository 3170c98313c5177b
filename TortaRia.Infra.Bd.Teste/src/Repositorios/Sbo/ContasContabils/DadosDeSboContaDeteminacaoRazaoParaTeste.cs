/*
 * Supplies three rows for the OACP table, each keyed by column name.
 * TestesTodasAsContaDeteminacaoRazaoSap treats the row with the highest AbsEntry as the expected
 * result.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasContabils
{
    public static class DadosDeSboContaDeteminacaoRazaoParaTeste
    {
        public static List<Dictionary<string, object>> ObterContasDeteminacaoRazaoParaTeste()
        {
            return
        [
            new()
            {
                // AbsEntry runs 1, 2, 3, and the test sorts on it. Entry 3 has PeriodCat "03",
                // LinkAct_1 "110004" and LinkAct_2 "110005", so that row is the expected result.
                ["AbsEntry"] = 1,
                ["PeriodCat"] = "01",
                ["LinkAct_1"] = "110000",
                ["LinkAct_2"] = "110001"
            },
            new()
            {
                ["AbsEntry"] = 2,
                ["PeriodCat"] = "02",
                ["LinkAct_1"] = "110002",
                ["LinkAct_2"] = "110003"
            },
            new()
            {
                ["AbsEntry"] = 3,
                ["PeriodCat"] = "03",
                ["LinkAct_1"] = "110004",
                ["LinkAct_2"] = "110005"
            }
        ];
        }
    }
}
