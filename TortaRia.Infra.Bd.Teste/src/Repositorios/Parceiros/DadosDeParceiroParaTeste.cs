/*
 * Supplies partner master rows for repository tests, together with a reduced fiscal row set and a
 * single partner that has no contact rows. The partner rows are column-name-to-value dictionaries,
 * built anew on each call.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// Parceiros usados nos testes de repositório.
    /// </summary>
    public static class DadosDeParceiroParaTeste
    {
        /// <summary>
        /// Two fiscal rows, one per partner and each with an empty Address. They carry only TaxId0
        /// and TaxId4 of the tax columns found in the fuller fiscal data set.
        /// </summary>
        public static List<Dictionary<string, object>> ObterDadosFiscaisParaTeste()
        {
            // Each call returns new dictionaries, independent of those returned by
            // DadosDeDadosFiscaisDoParceiroParaTeste.
            return [
                new Dictionary<string, object>
                {
                    // F000001 has a TaxId0 value and an empty TaxId4; F000002 has the reverse.
                    ["CardCode"] = "F000001",
                    ["Address"] = "",
                    ["AddrType"] = "S",
                    ["TaxId0"] = "12.345.678/0001-90",
                    ["TaxId4"] = ""
                },
                new Dictionary<string, object>
                {
                    ["CardCode"] = "F000002",
                    ["Address"] = "",
                    ["AddrType"] = "S",
                    ["TaxId0"] = "",
                    ["TaxId4"] = "987.654.321-01"
                }
            ];
        }

        /// <summary>
        /// Two supplier rows, CardType S, with the same set of columns but different values in
        /// each.
        /// </summary>
        public static List<Dictionary<string, object>> ObterParceirosParaTeste()
        {
            // Dates are read from DateTime.Today at call time. validFrom is yesterday and validTo
            // is one year ahead, so the validity window always contains the day of the run. Calls
            // made on different days return different dates.
            return
            [
                new Dictionary<string, object>
                {
                    // IntrstRate and Discount are decimal literals. U_DadosCadastraisEnviados is Y
                    // here and N in F000002, so both flag values are present.
                    ["CardCode"] = "F000001",
                    ["CardFName"] = "Empresa Teste LTDA",
                    ["CardName"] = "Empresa Teste LTDA",
                    ["AliasName"] = "Teste",
                    ["CardType"] = "S",
                    ["FatherType"] = "P",
                    ["FatherCard"] = "teste",
                    ["ShipToDef"] = "Destinatario",
                    ["BillToDef"] = "Cobranca",
                    ["CntctPrsn"] = "Contato Teste",
                    ["BankCode"] = "001",
                    ["DflBranch"] = "1234",
                    ["DflAccount"] = "99999",
                    ["BankCtlKey"] = "0",
                    ["State1"] = "GO",
                    ["CollecAuth"] = "N",
                    ["IntrstRate"] = 1.5m,
                    ["E_Mail"] = "teste@empresa.com",
                    ["Discount"] = 5m,
                    ["Phone1"] = "62999999999",
                    ["Phone2"] = "6233333333",
                    ["Cellular"] = "62988888888",
                    ["LicTradNum"] = "12345678000199",
                    ["GroupCode"] = "01",
                    ["DateFrom"] = DateTime.Today,
                    ["frozenFor"] = "N",
                    ["validFrom"] = DateTime.Today.AddDays(-1),
                    ["validTo"] = DateTime.Today.AddYears(1),
                    ["Series"] = "1",
                    ["Currency"] = "BRL",
                    ["U_IB_Categ_Fin"] = "",
                    ["U_DadosCadastraisEnviados"] = "Y"
                },
                new Dictionary<string, object>
                {
                    ["CardCode"] = "F000002",
                    ["CardFName"] = "Empresa Teste 2 LTDA",
                    ["CardName"] = "Empresa Teste 2 LTDA",
                    ["AliasName"] = "Teste2",
                    ["CardType"] = "S",
                    ["FatherType"] = "P",
                    ["FatherCard"] = "teste2",
                    ["ShipToDef"] = "Destinatario",
                    ["BillToDef"] = "Cobranca",
                    ["CntctPrsn"] = "Contato Teste 2",
                    ["BankCode"] = "341",
                    ["DflBranch"] = "5678",
                    ["DflAccount"] = "88888",
                    ["BankCtlKey"] = "1",
                    ["State1"] = "SP",
                    ["CollecAuth"] = "N",
                    ["IntrstRate"] = 2m,
                    ["E_Mail"] = "teste2@empresa.com",
                    ["Discount"] = 10m,
                    ["Phone1"] = "11999999999",
                    ["Phone2"] = "1133333333",
                    ["Cellular"] = "11988888888",
                    ["LicTradNum"] = "98765432000199",
                    ["GroupCode"] = "02",
                    ["DateFrom"] = DateTime.Today,
                    ["frozenFor"] = "N",
                    ["validFrom"] = DateTime.Today.AddDays(-1),
                    ["validTo"] = DateTime.Today.AddYears(1),
                    ["Series"] = "2",
                    ["Currency"] = "BRL",
                    ["U_IB_Categ_Fin"] = "",
                    ["U_DadosCadastraisEnviados"] = "N"
                }
            ];
        }

        /// <summary>
        /// A supplier, F000003, with only name, type, phones and e-mail set; no row in the contact
        /// data uses this CardCode.
        /// </summary>
        public static Dictionary<string, object> ObterParceiroSemContatoParaTeste()
        {
            // Unlike ObterParceirosParaTeste, this returns one dictionary rather than a list, and
            // it omits CntctPrsn, the dates and the bank columns.
            return new Dictionary<string, object>
            {
                ["CardCode"] = "F000003",
                ["CardName"] = "Fornecedor sem contato",
                ["CardType"] = "S",
                ["Phone1"] = "3001",
                ["Phone2"] = "3002",
                ["Cellular"] = "3003",
                ["E_Mail"] = "semcontato@empresa.com"
            };
        }
    }
}
