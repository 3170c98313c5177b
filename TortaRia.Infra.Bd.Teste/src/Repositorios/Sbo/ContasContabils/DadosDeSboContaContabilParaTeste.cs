/*
 * Supplies three in-memory chart-of-accounts rows, each a dictionary keyed by column name, for
 * tests that seed an account table. Values are boxed strings, ints, doubles, DateTime instances or
 * DBNull.Value, so a consumer inserting them must map each type to its column.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasContabils
{
    public static class DadosDeSboContaContabilParaTeste
    {
        /// <summary>
        /// Each call builds a fresh list and fresh dictionaries, so a test can change or remove
        /// rows without affecting another test that calls it.
        /// </summary>
        public static List<Dictionary<string, object>> ObterContasContabeisParaTeste()
        {
            return
            [
                new() {
            // The rows differ in their flags and dates: the first is valid from a start date and
            // not frozen, the second is frozen over a dated range, and the third is not valid.
            // This gives tests a case for each combination.
            ["AcctCode"] = "110000",
            ["AcctName"] = "Caixa Geral",
            ["Levels"] = 4,
            ["ActType"] = "N",
            ["ValidFor"] = "Y",
            ["ValidFrom"] = new DateTime(2020, 1, 1),
            ["ValidTo"] = DBNull.Value,
            ["FrozenFor"] = "N",
            ["FrozenFrom"] = DBNull.Value,
            ["FrozenTo"] = DBNull.Value,
            ["CurrTotal"] = 1000.55,
            ["BPLId"] = 1,
            ["VATRegNum"] = "12345678000199",
            ["CfwRlvnt"] = "Y",
            ["LocManTran"] = "N",
            ["Postable"] = "Y",
            ["Finanse"] = "Y",
            ["ActCurr"] = "BRL",
            ["ActId"] = "A1",
        },
        new() {
            ["AcctCode"] = "400001",
            ["AcctName"] = "Receita de Vendas",
            ["Levels"] = 4,
            ["ActType"] = "I",
            ["ValidFor"] = "Y",
            ["ValidFrom"] = DBNull.Value,
            ["ValidTo"] = DBNull.Value,
            ["FrozenFor"] = "Y",
            ["FrozenFrom"] = new DateTime(2025, 1, 1),
            ["FrozenTo"] = new DateTime(2025, 12, 31),
            ["CurrTotal"] = 50000.00,
            ["BPLId"] = 2,
            ["VATRegNum"] = "98765432000188",
            ["CfwRlvnt"] = "N",
            ["LocManTran"] = "N",
            ["Postable"] = "N",
            ["Finanse"] = "N",
            ["ActCurr"] = "BRL",
            ["ActId"] = "A2"
        },
        new() {
            ["AcctCode"] = "500001",
            ["AcctName"] = "Despesas Diversas",
            ["Levels"] = 4,
            ["ActType"] = "E",
            ["ValidFor"] = "N",
            ["ValidFrom"] = DBNull.Value,
            ["ValidTo"] = DBNull.Value,
            ["FrozenFor"] = "N",
            ["FrozenFrom"] = DBNull.Value,
            ["FrozenTo"] = DBNull.Value,
            ["CurrTotal"] = 250.10,
            ["BPLId"] = 3,
            ["VATRegNum"] = "11122233000144",
            ["CfwRlvnt"] = "N",
            ["LocManTran"] = "Y",
            ["Postable"] = "Y",
            ["Finanse"] = "N",
            ["ActCurr"] = "BRL",
            ["ActId"] = "A3"
        }
            ];
        }
    }
}
