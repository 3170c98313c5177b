/*
 * Returns a new list of two credit-card rows keyed by column name, with codes "1" and "2" stored
 * as strings; tests parse CreditCard with int.Parse to get the expected codes.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CartoesDeCredito;

public static class DadosCartaoDeCreditoParaTeste
{
    public static List<Dictionary<string, object>> ObterCartaoDeCreditoParaTeste()
    {
        return
        [
            new Dictionary<string, object>
            {
                ["CreditCard"] = "1",
                ["CardName"] = "Cartao Teste",
                ["AcctCode"] = "11.01.001"
            },
            new Dictionary<string, object>
            {
                ["CreditCard"] = "2",
                ["CardName"] = "Cartao Teste 2",
                ["AcctCode"] = "11.01.002"
            }
        ];
    }
}
