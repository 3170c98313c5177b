/*
 * Supplies the expected boleto status reference rows in two forms, one keyed by integer and one
 * keyed by letter, with both listing the same three descriptions in the same order, for tests to
 * compare against what the status table holds.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

public static class DadosDeBoletoStatusParaTeste
{
    /// <summary>
    /// Obtém as informações de referência da tabela de status de boleto.
    /// </summary>
    public static List<KeyValuePair<int, string>> ObterBoletoStatusEsperados() =>
    [
        new KeyValuePair<int, string>( 1, "Gerado"    )
        , new KeyValuePair<int, string>( 2, "Pago"     )
        , new KeyValuePair<int, string>( 3, "Cancelado")                                                  
   ];

    /// <summary>
    /// Letter-keyed variant whose keys are the first letters of the descriptions in the
    /// integer-keyed list.
    /// </summary>
    public static List<KeyValuePair<string, string>> ObterBoletoStatusStringEsperados() =>
    [
        new KeyValuePair<string, string>( "G", "Gerado"    )
        , new KeyValuePair<string, string>( "P", "Pago"     )
        , new KeyValuePair<string, string>( "C", "Cancelado")
   ];
    
}
