/*
 * Supplies three raw accounts-payable rows as maps from column name to value, for repository
 * tests. A new list and new dictionaries are built on every call, so a test can change rows
 * without affecting other tests.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasPagar
{
    public static class DadosDeSboContaPagarParaTeste
    {
        public static List<Dictionary<string, object>> ObterContasPagarParaTeste()
        {
            // The rows follow a pattern: DocNum is 1000 plus DocEntry, and TransId is 500 plus
            // DocEntry. The card code, branch and cash account step up with each row, and each
            // row's dates fall in its own month. For example, row 2 has DocEntry 2, DocNum 1002,
            // TransId 502 and BPLId 2.
            return new List<Dictionary<string, object>>
            {
                new()
                {
                    // Values are boxed with their exact types (int, string, DateTime, decimal). An
                    // unboxing cast of "CashSum" to double or of "DocEntry" to long therefore
                    // throws InvalidCastException. In every row CashSum equals DocTotal, and the
                    // dates use the same five-day offsets as the defaults in
                    // DadosDeContaPagarParaTeste.
                    ["DocEntry"] = 1,
                    ["DocNum"] = 1001,
                    ["ObjType"] = "46",
                    ["CardCode"] = "F0001",
                    ["CardName"] = "Fornecedor 1",
                    ["BPLId"] = 1,
                    ["DocDate"] = new DateTime(2026, 1, 10),
                    ["TaxDate"] = new DateTime(2026, 1, 5),
                    ["DocDueDate"] = new DateTime(2026, 1, 15),
                    ["JrnlMemo"] = "Pagamento fornecedor 1",
                    ["CashAcct"] = "110000",
                    ["CashSum"] = 1500.50m,
                    ["DocTotal"] = 1500.50m,
                    ["PrjCode"] = "PROJ1",
                    ["TransId"] = 501,
                    ["DocCurr"] = "BRL",
                    ["DocRate"] = 1.0m
                },
                new()
                {
                    ["DocEntry"] = 2,
                    ["DocNum"] = 1002,
                    ["ObjType"] = "46",
                    ["CardCode"] = "F0002",
                    ["CardName"] = "Fornecedor 2",
                    ["BPLId"] = 2,
                    ["DocDate"] = new DateTime(2026, 2, 10),
                    ["TaxDate"] = new DateTime(2026, 2, 5),
                    ["DocDueDate"] = new DateTime(2026, 2, 15),
                    ["JrnlMemo"] = "Pagamento fornecedor 2",
                    ["CashAcct"] = "110001",
                    ["CashSum"] = 2500.75m,
                    ["DocTotal"] = 2500.75m,
                    ["PrjCode"] = "PROJ2",
                    ["TransId"] = 502,
                    ["DocCurr"] = "BRL",
                    ["DocRate"] = 1.0m
                },
                new()
                {
                    ["DocEntry"] = 3,
                    ["DocNum"] = 1003,
                    ["ObjType"] = "46",
                    ["CardCode"] = "F0003",
                    ["CardName"] = "Fornecedor 3",
                    ["BPLId"] = 3,
                    ["DocDate"] = new DateTime(2026, 3, 10),
                    ["TaxDate"] = new DateTime(2026, 3, 5),
                    ["DocDueDate"] = new DateTime(2026, 3, 15),
                    ["JrnlMemo"] = "Pagamento fornecedor 3",
                    ["CashAcct"] = "110002",
                    ["CashSum"] = 3200.00m,
                    ["DocTotal"] = 3200.00m,
                    ["PrjCode"] = "PROJ3",
                    ["TransId"] = 503,
                    ["DocCurr"] = "BRL",
                    ["DocRate"] = 1.0m
                }
            };
        }
    }
}
