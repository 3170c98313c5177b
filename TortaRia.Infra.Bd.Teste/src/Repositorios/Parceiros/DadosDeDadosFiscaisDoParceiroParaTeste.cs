/*
 * Supplies fiscal rows for partner repository tests, each a dictionary from column name to value,
 * identified by CardCode, Address and AddrType.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// Dados fiscais de parceiros usados nos testes de repositório.
    /// </summary>
    public static class DadosDeDadosFiscaisDoParceiroParaTeste
    {
        public static List<Dictionary<string, object>> ObterDadosParaTeste()
        {
            // Each call builds a new list and new dictionaries, so a test that edits a row does
            // not affect later calls.
            return [
                new Dictionary<string, object>
                {
                    // F000001 has one row with an empty Address and one for ENTREGA, and only the
                    // first sets TaxId1 and TaxId3; F000002 leaves TaxId0 empty and fills TaxId4.
                    ["CardCode"] = "F000001",
                    ["Address"] = "",
                    ["AddrType"] = "S",

                    ["TaxId0"] = "12.345.678/0001-90",
                    ["TaxId1"] = "IE1",
                    ["TaxId3"] = "IM1",
                    ["TaxId4"] = "",
                    ["TaxId5"] = ""
                },
                new Dictionary<string, object>
                {
                    ["CardCode"] = "F000001",
                    ["Address"] = "ENTREGA",
                    ["AddrType"] = "S",

                    ["TaxId0"] = "11.222.333/0001-44",
                    ["TaxId4"] = "",
                    ["TaxId5"] = ""
                },
                new Dictionary<string, object>
                {
                    ["CardCode"] = "F000002",
                    ["Address"] = "",
                    ["AddrType"] = "S",

                    ["TaxId0"] = "",
                    ["TaxId4"] = "987.654.321-01",
                    ["TaxId5"] = ""
                }
            ];
        }
    }
}
