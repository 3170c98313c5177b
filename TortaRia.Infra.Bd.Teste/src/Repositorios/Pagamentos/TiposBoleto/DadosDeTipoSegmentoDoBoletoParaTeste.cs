/*
 * Lists the boleto segment codes and descriptions that the segment repository tests expect the
 * store to hold.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.TiposBoleto;

public static class DadosDeTipoSegmentoDoBoletoParaTeste
{
    public static List<KeyValuePair<int, string>> ObterTipoSegmentoDoBoletoEsperados()
    {
        // Code 8 is not in the list, so the tests never check it; descriptions must match the
        // stored text exactly, accents and spelling included.
        return
        [
            new KeyValuePair<int, string>(0, "Não Definido"),
            new KeyValuePair<int, string>(1, "Prefeituras"),
            new KeyValuePair<int, string>(2, "Saneamento"),
            new KeyValuePair<int, string>(3, "Energia Elétrica e Gás"),
            new KeyValuePair<int, string>(4, "Telecomunicações"),
            new KeyValuePair<int, string>(5, "Órgãos Governamentais"),
            new KeyValuePair<int, string>(6, "Carnes e Assemelhados Idenficiado pelo CNPJ"),
            new KeyValuePair<int, string>(7, "Multas de trânsito"),
            new KeyValuePair<int, string>(9, "Uso interno do banco")
        ];
    }
}
