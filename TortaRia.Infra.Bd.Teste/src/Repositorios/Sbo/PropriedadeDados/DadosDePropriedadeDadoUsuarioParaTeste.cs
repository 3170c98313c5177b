/*
 * Builds rows for the user, employee, authorization, team and branch tables whose names are kept
 * here as constants. The rows are linked by key: the user's internal code goes into the employee's
 * userId column, and the employee's empID ties the authorization, team and branch rows back to
 * that employee. Each method returns a new dictionary keyed by column name, so a test can change
 * one row without affecting another.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PropriedadeDados;

public static class DadosDePropriedadeDadoUsuarioParaTeste
{
    public const string TabelaUsuario = "OUSR";
    public const string TabelaColaborador = "OHEM";
    public const string TabelaAutorizacao = "HEM5";
    public const string TabelaEquipe = "HTM1";
    public const string TabelaFilial = "HEM10";

    // Código do objeto SAP usado nas autorizações de teste.
    public const string ObjetoAutorizado = "18";

    public static Dictionary<string, object> ObterUsuario(
        int codigoInternoDoUsuario, string codigoDoUsuario)
        => new()
        {
            ["USERID"] = codigoInternoDoUsuario,
            ["USER_CODE"] = codigoDoUsuario
        };

    /// <summary>
    /// codigoInternoDoUsuario fills userId and links this employee to the row from ObterUsuario
    /// that has the same USERID.
    /// </summary>
    public static Dictionary<string, object> ObterColaborador(
        int empId, int codigoInternoDoUsuario, int departamento, int gestorId)
        => new()
        {
            ["empID"] = empId,
            ["userId"] = codigoInternoDoUsuario,
            ["dept"] = departamento,
            ["manager"] = gestorId
        };

    /// <summary>
    /// Every scope flag defaults to "N", so a test passes a value only for the scopes it wants to
    /// change. Object is always ObjetoAutorizado, so every authorization row applies to the same
    /// object code.
    /// </summary>
    public static Dictionary<string, object> ObterAutorizacao(
        int empId,
        string dept = "N", string manager = "N", string peer = "N",
        string subord = "N", string team = "N", string branch = "N")
        => new()
        {
            ["empID"] = empId,
            ["Object"] = ObjetoAutorizado,
            ["Dept"] = dept,
            ["Manager"] = manager,
            ["Peer"] = peer,
            ["Subord"] = subord,
            ["Team"] = team,
            ["Branch"] = branch
        };

    public static Dictionary<string, object> ObterEquipe(int teamId, int empId)
        => new()
        {
            ["teamID"] = teamId,
            ["empID"] = empId
        };

    public static Dictionary<string, object> ObterFilial(int bplId, int empId)
        => new()
        {
            ["BPLId"] = bplId,
            ["empID"] = empId
        };
}
