/*
 * Supplies three bank-account rows for partner repository tests as dictionaries keyed by column
 * name, holding integer and string values. Two rows belong to F000001 and one to F000002. The
 * second F000001 row leaves out several optional columns, so it gives a case where those keys are
 * absent rather than null.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros;

public static class DadosDeContaBancariaDoParceiroParaTeste
{
    /// <summary>
    /// Builds a new list and new dictionaries on every call, so a test that changes a row does not
    /// affect the rows returned to other tests.
    /// </summary>
    public static List<Dictionary<string, object>> ObterContasParaTeste()
    {
        return new List<Dictionary<string, object>>
        {
            new()
            {
                // The AbsEntry values 1, 2 and 3 are distinct across the rows.
                ["AbsEntry"] = 1,
                ["CardCode"] = "F000001",
                ["BankCode"] = "001",
                ["Branch"] = "1234-0",
                ["BranchChk"] = "0",
                ["Account"] = "99999-0",
                ["ControlKey"] = "0",
                ["AcctName"] = "Conta principal",
                ["U_TipoConta"] = 1,
                ["U_TipoChavePix"] = 1,
                ["U_ChavePix"] = "chave@pix.com",
                ["U_IB_Operacao"] = "001",
                ["ABARoutNum"] = "ROTA1"
            },
            new()
            {
                ["AbsEntry"] = 2,
                ["CardCode"] = "F000001",
                ["BankCode"] = "341",
                ["Branch"] = "9999",
                ["Account"] = "11111",
                ["AcctName"] = "Conta secundaria",
                ["U_TipoConta"] = 2,
                ["U_TipoChavePix"] = 2
                // Sem BranchChk, ControlKey, U_ChavePix, U_IB_Operacao, ABARoutNum
            },
            new()
            {
                ["AbsEntry"] = 3,
                ["CardCode"] = "F000002",
                ["BankCode"] = "341",
                ["Branch"] = "5678",
                ["Account"] = "88888",
                ["ControlKey"] = "1",
                ["AcctName"] = "Conta fornecedor dois",
                ["U_TipoConta"] = 1,
                ["U_TipoChavePix"] = 3
            }
        };
    }
}
