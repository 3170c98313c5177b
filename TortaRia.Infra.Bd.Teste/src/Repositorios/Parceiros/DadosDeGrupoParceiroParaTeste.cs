/*
 * Supplies the two partner group rows used by the group repository tests.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// Grupos de parceiros usados nos testes de repositório.
    /// </summary>
    public static class DadosDeGrupoParceiroParaTeste
    {
        public static List<Dictionary<string, object>> ObterGruposParaTeste()
        {
            return
            [
                new Dictionary<string, object>
                {
                    // GroupCode is stored as an int; the group repository test inserts these rows
                    // into OCRG and expects codes 1 and 2 with exactly these names.
                    ["GroupCode"] = 1,
                    ["GroupName"] = "Fornecedores nacionais"
                },
                new Dictionary<string, object>
                {
                    ["GroupCode"] = 2,
                    ["GroupName"] = "Fornecedores internacionais"
                }
            ];
        }
    }
}
