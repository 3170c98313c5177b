using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

/// <summary>
/// Fornece dados de Correspondente Bancário (<c>OBNKB</c>).
/// </summary>
public static class DadosDeCorrespondenteBancarioParaTeste
{
    /// <summary>
    /// Retorna um correspondente bancário com valores parametrizáveis para testes.
    /// </summary>
    public static Dictionary<string, object> ObterCorrespondenteParaTeste(
        int id = 1,
        string descricao = "Generico",
        string bancoNumero = "0") =>
        new Dictionary<string, object>
        {
            ["Id"] = id,
            ["Description"] = descricao,
            ["BankCode"] = bancoNumero
        };

    /// <summary>
    /// Lista de correspondentes, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterCorrespondentesParaTeste()
    {
        // Ids 1 to 3 are unique, and the first entry carries the method defaults. Bank codes are
        // strings, so leading zeros such as "001" are kept.
        return new List<Dictionary<string, object>>
        {
            ObterCorrespondenteParaTeste(1, "Generico", "0"),
            ObterCorrespondenteParaTeste(2, "BeldeLor", "001"),
            ObterCorrespondenteParaTeste(3, "Itau", "341")
        };
    }
}
