/*
 * Returns a new list of two card-payment rows with codes "1" and "2" stored as strings; both have
 * CreditCard "0" and InstalMent "1", and tests parse the codes and CreditCard as integers.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CartoesDeCredito;

public static class DadosPagamentoCartaoParaTeste
{
    public static List<Dictionary<string, object>> ObterPagamentoCartaoParaTeste()
    {
        return
        [
            new Dictionary<string, object>
            {
                ["CrTypeCode"] = "1",
                ["CrTypeName"] = "Pagamento Cartao Teste",
                ["CreditCard"] = "0",
                ["InstalMent"] = "1"
            },
            new Dictionary<string, object>
            {
                ["CrTypeCode"] = "2",
                ["CrTypeName"] = "Pagamento Cartao Teste 2",
                ["CreditCard"] = "0",
                ["InstalMent"] = "1"
            }
        ];
    }
}
