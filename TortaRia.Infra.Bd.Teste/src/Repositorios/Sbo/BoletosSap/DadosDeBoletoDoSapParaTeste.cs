/*
 * Supplies one sample boleto row for tests, as a dictionary from field name to value, so each test
 * can shape the row through the id, status and type it passes.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.BoletosSap;

public static class DadosDeBoletoDoSapParaTeste
{
    /// <summary>
    /// BoeKey, BoeNum and PmntNum all take boletoId. The dates follow today, with DueDate 30 days
    /// ahead, so the values shift with the run date.
    /// </summary>
    public static Dictionary<string, object?> ObterBoletoParaTeste(int boletoId, string status = "G", string tipo = "O") => new()
    {
        ["BoeKey"] = boletoId,
        ["BoeNum"] = boletoId,
        ["BoeStatus"] = status,
        ["BoeType"] = tipo,
        ["BPLId"] = 1,
        ["DueDate"] = DateTime.Today.AddDays(30),
        ["PmntDate"] = DateTime.Today,
        ["PmntNum"] = boletoId,
        ["BoeSum"] = 1000d,
        ["CardCode"] = "C000001",
        ["CardName"] = "Cliente Teste",
        ["CreateDate"] = DateTime.Today,
        ["TaxDate"] = DateTime.Today,
        ["Comments"] = "Boleto de teste",
        ["PayMethCod"] = "BOL",
        ["PymMethNam"] = "Boleto Bancario",
        ["BPBankCod"] = "341",
        ["BPBankBrnc"] = "0001",
        ["BPBankAct"] = "123456",
        ["BPBankCtr"] = "BR"
    };
}
