/*
 * Three rows for the bank-field-to-occurrence-field table, keyed by column name, with two under
 * bank code "001" and one under "341", so tests can insert them all or filter them by bank.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BancoCamposDaOcorrencia
{
    public static class DadosDeBancoCampoDaOcorrenciaParaTeste
    {
        /// <summary>
        /// Each call builds a new list and new dictionaries, so one test can filter or change its
        /// copy without affecting another test.
        /// </summary>
        public static List<Dictionary<string, object>> ObterCamposParaTeste() =>
            [
                new()
                {
                    ["BankCode"] = "001",
                    ["BankField"] = "VALOR",
                    ["OccrField"] = "ValueRelease"
                },
                new()
                {
                    ["BankCode"] = "001",
                    ["BankField"] = "TAXA",
                    ["OccrField"] = "ValueTax"
                },
                new()
                {
                    ["BankCode"] ="341",
                    ["BankField"] = "IOF",
                    ["OccrField"] = "ValueIOF"
                }
            ];
    }
}
