/*
 * Builds test rows for per-project company email records as dictionaries keyed by column name.
 * ObterEmail fills one row from its arguments or defaults, and ObterEmailsParaTeste combines three
 * such rows into a list.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais;

public static class DadosDeEmpresaEmailPorProjetoParaTeste
{
    public static Dictionary<string, object> ObterEmail(
        string bancoDeDadosDaEmpresa = "EMPRESA_1",
        string projeto = "P1",
        string contato = "Ana",
        string email = "ana@teste.com")
    {
        return new Dictionary<string, object>
        {
            ["BancoDeDadosDaEmpresa"] = bancoDeDadosDaEmpresa,
            ["Projeto"] = projeto,
            ["Contato"] = contato,
            ["Email"] = email
        };
    }

    /// <summary>
    /// Two rows share EMPRESA_1 and two share project P1, but no pair of company and project
    /// repeats.
    /// </summary>
    public static List<Dictionary<string, object>> ObterEmailsParaTeste() =>
    [
        ObterEmail("EMPRESA_1", "P1", "Ana", "ana@teste.com"),
        ObterEmail("EMPRESA_1", "P2", "Bia", "bia@teste.com"),
        ObterEmail("EMPRESA_2", "P1", "Caio", "caio@teste.com")
    ];
}
