/*
 * Provides three cheque rows as column-name-to-value dictionaries, used as fixed input for
 * repository tests. The rows can be written to a table or compared against what is read back.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Cheques
{
    public static class DadosDeSboChequeParaTeste
    {
        /// <summary>
        /// Each call builds a new list, so a caller can change or trim its copy without affecting
        /// other tests. The list holds three rows whose CheckAbs keys are 1, 2 and 3. Every row has
        /// LineID 0 and CountryCod "076". The first two rows have ObjType 46 and the third has 30,
        /// so a filter on ObjType can be checked against a known split of two and one.
        /// </summary>
        public static List<Dictionary<string, object?>> ObterChequesParaTeste()
        {
            return new List<Dictionary<string, object?>>
            {
                new()
                {
                    ["CheckAbs"] = 1,
                    ["DocNum"] = 11,
                    ["CheckNum"] = 100,
                    ["ObjType"] = 46,
                    ["LineID"] = 0,
                    ["DueDate"] = new DateTime(2026, 1, 15),
                    ["CountryCod"] = "076",
                    ["BankCode"] = "001",
                    ["Branch"] = "1234",
                    ["AcctNum"] = "98765",
                    ["CheckAct"] = "110000",
                    ["CheckSum"] = 1500.50m
                },
                new()
                {
                    ["CheckAbs"] = 2,
                    ["DocNum"] = 12,
                    ["CheckNum"] = 101,
                    ["ObjType"] = 46,
                    ["LineID"] = 0,
                    ["DueDate"] = new DateTime(2026, 2, 20),
                    ["CountryCod"] = "076",
                    ["BankCode"] = "237",
                    ["Branch"] = "5678",
                    ["AcctNum"] = "12345",
                    ["CheckAct"] = "110001",
                    ["CheckSum"] = 2500.75m
                },
                new()
                {
                    ["CheckAbs"] = 3,
                    ["DocNum"] = 13,
                    ["CheckNum"] = 102,
                    ["ObjType"] = 30,
                    ["LineID"] = 0,
                    ["DueDate"] = new DateTime(2026, 3, 10),
                    ["CountryCod"] = "076",
                    ["BankCode"] = "341",
                    ["Branch"] = "9012",
                    ["AcctNum"] = "54321",
                    ["CheckAct"] = "110002",
                    ["CheckSum"] = 3200.00m
                }
            };
        }
    }
}
