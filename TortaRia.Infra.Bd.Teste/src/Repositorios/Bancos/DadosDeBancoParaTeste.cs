/*
 * Supplies three fixed bank rows as column-to-value dictionaries keyed by BankCode, BankName,
 * CountryCod and SwiftNum, shaped for the batch insert helper.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Bancos;

public static class DadosDeBancoParaTeste
{
    /// <summary>
    /// Builds a new list and new dictionaries on each call, so one test's changes do not leak into
    /// another.
    /// </summary>
    public static List<Dictionary<string, object>> ObterBancosParaTeste()
    {
        return
        [
            new Dictionary<string, object>
            {
                // Every row has the same four keys, so a batch insert fills no column with null;
                // bank codes are strings, which keeps the leading zeros.
                ["BankCode"] = "001",
                ["BankName"] = "BeldeLor S.A.",
                ["CountryCod"] = "BRA",
                ["SwiftNum"] = "BRASBRRJ"
            },

            new Dictionary<string, object>
            {
                ["BankCode"] = "237",
                ["BankName"] = "Banco Bradesco S.A.",
                ["CountryCod"] = "BRA",
                ["SwiftNum"] = "BBDEBRSPSPO"
            },

            new Dictionary<string, object>
            {
                ["BankCode"] = "341",
                ["BankName"] = "Banco Itaú S.A.",
                ["CountryCod"] = "BRA",
                ["SwiftNum"] = "ITAUBRSP"
            }
        ];
    }
}
