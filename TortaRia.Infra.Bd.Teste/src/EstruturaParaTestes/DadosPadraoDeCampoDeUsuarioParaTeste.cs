/*
 * Supplies fixed test data for one SAP user field on the OCRD table. One method gives a
 * column-to-value row shaped like a CUFD record, and the other gives an SQL count query that finds
 * that same field by table and alias. Both are built from the same constants, so the row and the
 * query agree.
 */
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public static class DadosPadraoDeCampoDeUsuarioParaTeste
{
    public const string TabelaDeCamposDeUsuario = "CUFD";
    public const string TabelaDoParceiro = "OCRD";
    public const string AliasDaCategoriaFinanceira = "IB_Categ_Fin";

    /// <summary>
    /// Each call builds a new dictionary, so a test can change its values without affecting other
    /// tests.
    /// </summary>
    public static Dictionary<string, object> ObterCampoDeCategoriaFinanceiraDoParceiro() => new()
    {
        ["TableID"] = TabelaDoParceiro,
        ["FieldID"] = 1,
        ["AliasID"] = AliasDaCategoriaFinanceira,
        ["Descr"] = "Categoria financeira",
        ["TypeID"] = "A",
        ["EditType"] = "N",
        ["SizeID"] = 50,
        ["EditSize"] = 50,
        ["Dflt"] = string.Empty,
        ["NotNull"] = "N",
        ["IndexID"] = string.Empty,
        ["RTable"] = string.Empty,
        ["RField"] = 0,
        ["Action"] = "N",
        ["Sys"] = "N",
        ["DfltDate"] = new DateTime(2000, 1, 1),
        ["RelUDO"] = string.Empty,
        ["ValidRule"] = string.Empty
    };

    /// <summary>
    /// Identifiers are wrapped in double quotes and values in single quotes, all taken from the
    /// class constants, so the query matches the TableID and AliasID of the row above.
    /// </summary>
    public static string ObterConsultaDeExistenciaDaCategoriaFinanceira()
        => $"SELECT COUNT(*) FROM \"{TabelaDeCamposDeUsuario}\" WHERE \"TableID\" = '{TabelaDoParceiro}' AND \"AliasID\" = '{AliasDaCategoriaFinanceira}'";
}
