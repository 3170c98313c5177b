using MeldeVel.Dominio.Sbo.Municipios;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Municipios;

// Dados de seed da OCST (tabela de estados do SBO).
// Dois estados são suficientes: os testes validam obtenção completa,
// filtro por banco de dados e lista vazia.

public static class DadosDeSboEstadoParaTeste
{
    public const string CodigoPaisBrasil = "BR";

    public const string CodigoDeSp = "SP";
    public const string CodigoDeRj = "RJ";
    public const string NomeDeSp   = "Sao Paulo";
    public const string NomeDeRj   = "Rio de Janeiro";

    /// <summary>
    /// Every call builds a new list, so a test that changes its rows cannot affect the seed data
    /// seen by another test.
    /// </summary>
    public static List<Dictionary<string, object>> ObterEstadosParaTeste()
    {
        return
        [
            ObterEstado(CodigoDeSp, NomeDeSp),
            ObterEstado(CodigoDeRj, NomeDeRj),
        ];
    }

    private static Dictionary<string, object> ObterEstado(string codigo, string nome)
    {
        // The keys are OCST column names, so they must match the table the migrations create.
        return new()
        {
            ["Code"]    = codigo,
            ["Name"]    = nome,
            ["Country"] = CodigoPaisBrasil,
        };
    }
}
