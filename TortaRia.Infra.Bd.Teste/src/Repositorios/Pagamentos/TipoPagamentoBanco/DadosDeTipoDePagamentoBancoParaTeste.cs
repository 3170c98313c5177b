/*
 * Supplies the five bank payment type codes, 1 to 5, and their descriptions that the tests expect
 * to find stored.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.TipoPagamentoBanco;

public static class DadosDeTipoDePagamentoBancoParaTeste
{
    /// <summary>
    /// Returns a new list on each call, so a caller may change it freely.
    /// </summary>
    public static List<KeyValuePair<int, string>> ObterTiposDePagamentoBancoEsperados()
    {
        return
        [
            new KeyValuePair<int, string>(1, "Fornecedor"),
            new KeyValuePair<int, string>(2, "Salário"),
            new KeyValuePair<int, string>(3, "Benefício"),
            new KeyValuePair<int, string>(4, "Tributo"),
            new KeyValuePair<int, string>(5, "Cliente")
        ];
    }
}
