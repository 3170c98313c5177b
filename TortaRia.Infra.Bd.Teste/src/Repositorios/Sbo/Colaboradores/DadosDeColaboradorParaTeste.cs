/*
 * Static seed data for collaborator tests: each dictionary is one row keyed by column name. The
 * integer empID and userId values are boxed as int, so tests that read them back must unbox them
 * with an (int) cast.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Colaboradores;

public static class DadosDeColaboradorParaTeste
{
    public static List<Dictionary<string, object>> ObterColaboradoresParaTeste()
    {
        return
        [
            new Dictionary<string, object>
            {
                // The two rows have different userId values (501, 502), so looking up either one
                // by user code can match only one row.
                ["empID"] = 1001,
                ["firstName"] = "Ana",
                ["middleName"] = "Paula",
                ["lastName"] = "Souza",
                ["jobTitle"] = "Analista Financeiro",
                ["userId"] = 501
            },
            new Dictionary<string, object>
            {
                ["empID"] = 1002,
                ["firstName"] = "Bruno",
                ["middleName"] = "Carlos",
                ["lastName"] = "Lima",
                ["jobTitle"] = "Analista Contábil",
                ["userId"] = 502
            }
        ];
    }
}
