/*
 * Supplies partner address rows for repository tests as column-name-to-value dictionaries, built
 * anew on each call to ObterEnderecosParaTeste.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// Endereços de parceiros usados nos testes de repositório.
    /// </summary>
    public static class DadosDeEnderecoDoParceiroParaTeste
    {
        /// <summary>
        /// Rows use the AdresType key for the address type, and every value is a string.
        /// </summary>
        public static List<Dictionary<string, object>> ObterEnderecosParaTeste()
        {
            return
            [
                new Dictionary<string, object>
                {
                    // F000001 gets two addresses of different type, ENTREGA with S and COBRANCA
                    // with B, while F000002 has a single S address, ENTREGA2; the name ENTREGA
                    // also appears in one of the F000001 fiscal rows.
                    ["CardCode"] = "F000001",
                    ["Address"] = "ENTREGA",
                    ["AdresType"] = "S",
                    ["Street"] = "Rua Um",
                    ["StreetNo"] = "10",
                    ["City"] = "Goiania",
                    ["State"] = "GO"
                },
                new Dictionary<string, object>
                {
                    ["CardCode"] = "F000001",
                    ["Address"] = "COBRANCA",
                    ["AdresType"] = "B",
                    ["Street"] = "Rua Dois",
                    ["StreetNo"] = "20",
                    ["City"] = "Goiania",
                    ["State"] = "GO"
                },
                new Dictionary<string, object>
                {
                    ["CardCode"] = "F000002",
                    ["Address"] = "ENTREGA2",
                    ["AdresType"] = "S",
                    ["Street"] = "Rua Tres",
                    ["StreetNo"] = "30",
                    ["City"] = "Sao Paulo",
                    ["State"] = "SP"
                }
            ];
        }
    }
}
