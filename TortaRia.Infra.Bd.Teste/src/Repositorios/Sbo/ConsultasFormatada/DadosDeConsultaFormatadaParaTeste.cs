/*
 * Builds shared test data for the formatted-search repository tests. It produces a domain
 * ConsultaFormatadaSap whose fields all have overridable defaults, and raw rows as column-name
 * dictionaries shaped like the OUQR, OQCN and CSHS tables. The constants keep the codes, names and
 * form IDs used by the rows and by the tests' assertions in agreement.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ConsultasFormatada;

public static class DadosDeConsultaFormatadaParaTeste
{
    /// <summary>
    /// Written into the ColID of every row built by ObterLinhaCshs.
    /// </summary>
    internal const int ColunaIdDaConsulta = -1;
    internal const string FormularioPadrao = "139";
    internal const string OutroFormulario = "140";
    internal const int CategoriaCodigo = 10;
    internal const int QueryCodigo = 20;
    internal const int ConsultaIndexId = 99;
    internal const string NomeDaCategoriaExistente = "CAT_EXISTENTE";
    internal const string NomeDaQueryExistente = "QRY_EXISTENTE";

    public static MeldeVel.Dominio.Sbo.ConsultasFormatada.ConsultaFormatadaSap ObterConsultaFormatadaSap(
        string nome = "QRY_TESTE",
        string categoria = "CATEGORIA_TESTE",
        string nomeDoCampo = "U_CampoTeste",
        string querySql = "SELECT \"CardCode\" FROM OCRD",
        List<string>? formularioIds = null)
    {
        // When formularioIds is null, each call gets a new one-item list holding FormularioPadrao
        // ("139"), so one test changing its list does not affect another test's.
        return new MeldeVel.Dominio.Sbo.ConsultasFormatada.ConsultaFormatadaSap
        {
            Nome = nome,
            Categoria = categoria,
            NomeDoCampo = nomeDoCampo,
            QuerySql = querySql,
            FormularioIds = formularioIds ?? new List<string> { FormularioPadrao }
        };
    }

    public static Dictionary<string, object?> ObterLinhaOuqr(int intrnalKey, int qCategory, string qName) => new()
    {
        ["IntrnalKey"] = intrnalKey,
        ["QCategory"] = qCategory,
        ["QName"] = qName,
        ["QString"] = "SELECT \"CardCode\" FROM OCRD"
    };

    public static Dictionary<string, object?> ObterLinhaOqcn(int categoryId, string catName) => new()
    {
        ["CategoryId"] = categoryId,
        ["CatName"] = catName
    };

    /// <summary>
    /// ColID is not a parameter here; it is always ColunaIdDaConsulta.
    /// </summary>
    public static Dictionary<string, object?> ObterLinhaCshs(int indexId, string formId, string itemId, int queryId) => new()
    {
        ["IndexID"] = indexId,
        ["FormID"] = formId,
        ["ItemID"] = itemId,
        ["QueryId"] = queryId,
        ["ColID"] = ColunaIdDaConsulta
    };
}
