/*
 * Supplies payment-method rows for partner repository tests, one dictionary per CardCode and
 * PymCode pair.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// Formas de pagamento de parceiros usadas nos testes de repositório.
    /// </summary>
    public static class DadosDeFormaDePagamentoParceiroParaTeste
    {
        public static List<Dictionary<string, object>> ObterFormasParaTeste()
        {
            return [
                new Dictionary<string, object>
                {
                    // F000001 has two methods, PIX and BOLETO, and F000002 has one, TED, giving
                    // one partner with several methods and one with a single method.
                    ["CardCode"] = "F000001",
                    ["PymCode"] = "PIX"
                },
                new Dictionary<string, object>
                {
                    ["CardCode"] = "F000001",
                    ["PymCode"] = "BOLETO"
                },
                new Dictionary<string, object>
                {
                    ["CardCode"] = "F000002",
                    ["PymCode"] = "TED"
                }
            ];
        }
    }
}
