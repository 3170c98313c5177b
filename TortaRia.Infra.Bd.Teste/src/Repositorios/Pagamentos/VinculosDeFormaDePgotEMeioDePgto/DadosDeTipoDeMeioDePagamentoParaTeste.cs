/*
 * Gives the three payment means codes, 0 to 2, and the descriptions that the payment means
 * repository tests expect stored.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;

public static class DadosDeTipoDeMeioDePagamentoParaTeste
{
    public static List<KeyValuePair<int, string>> ObterTiposDeMeioDePagamentoEsperados()
    {
        return
        [
            new KeyValuePair<int, string>(0, "Não Configurado"),
            new KeyValuePair<int, string>(1, "Boleto"),
            new KeyValuePair<int, string>(2, "Transferência")
        ];
    }
}
