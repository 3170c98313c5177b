/*
 * Returns a new list of expected DDA statuses on each call: id 0 "Não vinculado", then id 1
 * "Vinculado".
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.DDAs;

public static class DadosDeStatusDaDdaParaTeste
{
    public static List<KeyValuePair<int, string>> ObterStatusDaDdaEsperados()
    {
        return
        [
            new KeyValuePair<int, string>(0, "Não vinculado"),
            new KeyValuePair<int, string>(1, "Vinculado")
        ];
    }
}
