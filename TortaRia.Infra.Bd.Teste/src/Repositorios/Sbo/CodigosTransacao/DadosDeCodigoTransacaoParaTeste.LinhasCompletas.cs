/*
 * Supplies complete transaction-code rows for the OTRC tests, one dictionary per row keyed by
 * column name. The tests insert these dictionaries straight into the table, so each key must match
 * a column name. They then compare what the repositories return against the TrnsCode, TrnsCodDsc
 * and row count taken from this same data. Changing a key, a description or the number of rows
 * changes what those assertions expect.
 */
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CodigosTransacao
{
    /// <summary>
    /// Holds no state; its only member is a factory method that rebuilds the data on every call.
    /// </summary>
    public static class DadosDeCodigoTransacaoParaTeste
    {
        /// <summary>
        /// Returns a new list of three rows on each call. The tests call it once per test and may
        /// take First() or the whole list, so two tests never share dictionary instances.
        /// </summary>
        public static List<Dictionary<string, object?>> ObterCodigosDeTransacaoParaTeste()
        {
            // The rows are meant to differ in the fields the tests read. TrnsCode is "1", "2" and
            // "3", and AbsEntry is 1, 2 and 3. Every TrnsCodDsc is distinct, so filtering by the
            // first description ("Pagamento de Fornecedor") matches only TrnsCode "1". The third
            // row also differs from the first two in several flags: IsCrcUsd, IsEnblUp, DnPrmtAlw,
            // TaxAjAet, IsVtAcc, LineMet and IsBlnc.
            return new List<Dictionary<string, object?>>
            {
                new()
                {
                    // TrnsCode is a string while AbsEntry is an int. The tests compare the boxed
                    // string "1" with the entity's Codigo, so this key must stay a string. Flag
                    // columns hold "Y" or "N" as strings. The unused reference columns are given
                    // "" or 0 rather than null, so every column receives a value on insert.
                    // CreateTime and UpdateTime of 1014 line up with the 10:14 in CreateDate and
                    // UpdateDate (10 × 100 + 14). All three rows share these audit values.
                    ["TrnsCode"] = "1",
                    ["TrnsCodDsc"] = "Pagamento de Fornecedor",
                    ["AbsEntry"] = 1,
                    ["TrnsCodTyp"] = "P",
                    ["IsCntraTrns"] = "N",
                    ["ProdType"] = "E",
                    ["IsNtrInv"] = "Y",
                    ["IsCrcUsd"] = "Y",
                    ["IsRnRpt"] = "Y",
                    ["IsEnblUp"] = "N",
                    ["IsEnblDwn"] = "Y",
                    ["DnPrmtAlw"] = "Y",
                    ["TaxAjAet"] = "D",
                    ["IsVtAcc"] = "Y",
                    ["IsSytm"] = "Y",
                    ["IsAGprn"] = "N",
                    ["LineMet"] = "P",
                    ["IsBlnc"] = "Y",
                    ["DfltActCr"] = "100000",
                    ["DfltActDb"] = "100001",
                    ["DfltActGrp"] = "110000",
                    ["IsObsol"] = "N",
                    ["UoMGroup"] = 0,
                    ["BatchNum"] = 0,
                    ["TrnsCodP"] = "",
                    ["TrnsCodS"] = "",
                    ["TSForAcc"] = "",
                    ["VatRltUP"] = 0,
                    ["VatRltDn"] = 0,
                    ["IsDigSgn"] = "N",
                    ["SupOnly"] = "N",
                    ["UsrSign"] = 1,
                    ["CreateDate"] = new DateTime(2025, 6, 11, 10, 14, 38),
                    ["UpdateDate"] = new DateTime(2025, 6, 11, 10, 14, 38),
                    ["CreateTime"] = 1014,
                    ["UpdateTime"] = 1014
                },
                new()
                {
                    ["TrnsCode"] = "2",
                    ["TrnsCodDsc"] = "Recebimento de Cliente",
                    ["AbsEntry"] = 2,
                    ["TrnsCodTyp"] = "R",
                    ["IsCntraTrns"] = "N",
                    ["ProdType"] = "I",
                    ["IsNtrInv"] = "N",
                    ["IsCrcUsd"] = "Y",
                    ["IsRnRpt"] = "Y",
                    ["IsEnblUp"] = "N",
                    ["IsEnblDwn"] = "Y",
                    ["DnPrmtAlw"] = "Y",
                    ["TaxAjAet"] = "D",
                    ["IsVtAcc"] = "Y",
                    ["IsSytm"] = "Y",
                    ["IsAGprn"] = "N",
                    ["LineMet"] = "P",
                    ["IsBlnc"] = "Y",
                    ["DfltActCr"] = "200000",
                    ["DfltActDb"] = "200001",
                    ["DfltActGrp"] = "110001",
                    ["IsObsol"] = "N",
                    ["UoMGroup"] = 0,
                    ["BatchNum"] = 0,
                    ["TrnsCodP"] = "",
                    ["TrnsCodS"] = "",
                    ["TSForAcc"] = "",
                    ["VatRltUP"] = 0,
                    ["VatRltDn"] = 0,
                    ["IsDigSgn"] = "N",
                    ["SupOnly"] = "N",
                    ["UsrSign"] = 1,
                    ["CreateDate"] = new DateTime(2025, 6, 11, 10, 14, 38),
                    ["UpdateDate"] = new DateTime(2025, 6, 11, 10, 14, 38),
                    ["CreateTime"] = 1014,
                    ["UpdateTime"] = 1014
                },
                new()
                {
                    ["TrnsCode"] = "3",
                    ["TrnsCodDsc"] = "Ajuste de Estoque",
                    ["AbsEntry"] = 3,
                    ["TrnsCodTyp"] = "A",
                    ["IsCntraTrns"] = "N",
                    ["ProdType"] = "M",
                    ["IsNtrInv"] = "Y",
                    ["IsCrcUsd"] = "N",
                    ["IsRnRpt"] = "Y",
                    ["IsEnblUp"] = "Y",
                    ["IsEnblDwn"] = "Y",
                    ["DnPrmtAlw"] = "N",
                    ["TaxAjAet"] = "N",
                    ["IsVtAcc"] = "N",
                    ["IsSytm"] = "Y",
                    ["IsAGprn"] = "N",
                    ["LineMet"] = "S",
                    ["IsBlnc"] = "N",
                    ["DfltActCr"] = "300000",
                    ["DfltActDb"] = "300001",
                    ["DfltActGrp"] = "120000",
                    ["IsObsol"] = "N",
                    ["UoMGroup"] = 0,
                    ["BatchNum"] = 0,
                    ["TrnsCodP"] = "",
                    ["TrnsCodS"] = "",
                    ["TSForAcc"] = "",
                    ["VatRltUP"] = 0,
                    ["VatRltDn"] = 0,
                    ["IsDigSgn"] = "N",
                    ["SupOnly"] = "N",
                    ["UsrSign"] = 1,
                    ["CreateDate"] = new DateTime(2025, 6, 11, 10, 14, 38),
                    ["UpdateDate"] = new DateTime(2025, 6, 11, 10, 14, 38),
                    ["CreateTime"] = 1014,
                    ["UpdateTime"] = 1014
                }
            };
        }
    }
}
