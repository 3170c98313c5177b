/*
 * Holds the bank payment form type codes and descriptions that the repository tests expect to find
 * in the repository's results.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;

public static class DadosDeTipoDeFormaDePagamentoBancoParaTeste
{
    /// <summary>
    /// Builds a new list on each call, with codes 0, 1, 3 and 5.
    /// </summary>
    public static List<KeyValuePair<int, string>> ObterTiposDeFormaDePagamentoBancoEsperados()
    {
        return new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>(0, "Não Configurada"),
            new KeyValuePair<int, string>(1, "Crédito em Conta Corrente /Salário"),
            new KeyValuePair<int, string>(3, "DOC/TED"),
            new KeyValuePair<int, string>(5, "Crédito em Conta Poupança")
        };
    }
}
