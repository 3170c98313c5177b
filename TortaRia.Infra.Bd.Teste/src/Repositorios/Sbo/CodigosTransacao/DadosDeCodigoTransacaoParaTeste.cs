/*
 * Static seed data for transaction-code tests: each dictionary is one row keyed by column name
 * (TrnsCode, TrnsCodDsc), ready to pass to a test database insert helper.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CodigosTransacao;

public static class DadosDeCodigoTransacaoParaTeste
{
    /// <summary>
    /// Builds a new list on every call, so a test can change its copy without affecting other
    /// tests.
    /// </summary>
    public static List<Dictionary<string, object>> ObterCodigosDeTransacaoParaTeste()
    {
        return
        [
            new Dictionary<string, object>
            {
                ["TrnsCode"] = "T001",
                ["TrnsCodDsc"] = "Transferência Bancária Teste"
            },
            new Dictionary<string, object>
            {
                ["TrnsCode"] = "T002",
                ["TrnsCodDsc"] = "Pagamento de Boleto Teste"
            }
        ];
    }
}
