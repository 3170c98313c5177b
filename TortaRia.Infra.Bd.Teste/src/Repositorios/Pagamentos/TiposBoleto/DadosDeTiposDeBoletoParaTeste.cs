/*
 * Holds the three boleto type codes, 0 to 2, with their descriptions, for the boleto type
 * repository tests.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.TiposBoleto;

public static class DadosDeTiposDeBoletoParaTeste
{
    public static List<KeyValuePair<short, string>> ObterTiposDeBoletoEsperados()
    {
        return
        [
            new KeyValuePair<short, string>(0, "Não Definido"),
            new KeyValuePair<short, string>(1, "Boleto Bancário"),
            new KeyValuePair<short, string>(2, "Boleto de Arrecadação")
        ];
    }
}
