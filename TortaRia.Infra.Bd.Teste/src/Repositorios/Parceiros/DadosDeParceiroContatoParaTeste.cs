/*
 * Supplies partner contact rows for repository tests, built through the private CriarContato so
 * every row has the same column set.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// Contatos de parceiros usados nos testes de repositório.
    /// </summary>
    public static class DadosDeParceiroContatoParaTeste
    {
        public static List<Dictionary<string, object>> ObterContatosParaTeste()
        {
            // Contact 2 omits the phone arguments, so its Tel1, Tel2 and Cellolar keys are present
            // but hold null.
            return
            [
                CriarContato(1, "F000001", true, "Contato principal", "principal@empresa.com", "1111", "2222", "3333"),
                CriarContato(2, "F000001", false, "Contato secundario", "secundario@empresa.com"),
                CriarContato(3, "F000002", true, "Contato fornecedor dois", "contato2@empresa.com", "4444", "5555", "6666")
            ];
        }

        public static Dictionary<string, object> ObterContatoDeParceiroInexistenteParaTeste()
        {
            // The code INEXISTENTE matches none of the CardCode values in the partner rows, giving
            // a contact with no owning partner.
            return CriarContato(4, "INEXISTENTE", true, "Contato orfao", "orfao@teste.com");
        }

        private static Dictionary<string, object> CriarContato(
            int codigo,
            string parceiroCodigo,
            bool beneficiario,
            string nome,
            string email,
            string? telefone1 = null,
            string? telefone2 = null,
            string? celular = null)
        {
            // Name parts and the fiscal id are derived from codigo, so codigo 3 gives FirstName
            // Primeiro 3 and U_TX_IdFiscalAut Documento 3; U_EhBeneficPag keeps the bool as
            // passed.
            return new Dictionary<string, object>
            {
                ["CntctCode"] = codigo,
                ["CardCode"] = parceiroCodigo,
                ["Name"] = nome,
                ["FirstName"] = $"Primeiro {codigo}",
                ["MiddleName"] = $"Meio {codigo}",
                ["LastName"] = $"Sobrenome {codigo}",
                ["U_TX_IdFiscalAut"] = $"Documento {codigo}",
                ["U_EhBeneficPag"] = beneficiario,
                ["E_MailL"] = email,
                ["Tel1"] = telefone1!,
                ["Tel2"] = telefone2!,
                ["Cellolar"] = celular!
            };
        }
    }
}
