using System.Runtime.InteropServices;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;

/// <summary>
/// Helpers over the SAP DI API objects.
/// </summary>
public static class DiApiExtentions
{
    /// <summary>
    /// The last error of the DI API as "Código do Erro[code] - [description]", after the context
    /// and a line break when one is given.
    /// </summary>
    public static string ObterUltimaMensagem(this ICompany company, string contexto = null)
    {
        var mensagem = $"Código do Erro[{company.GetLastErrorCode()}] - [{company.GetLastErrorDescription()}]";
        return string.IsNullOrEmpty(contexto) ? mensagem : $"{contexto}:\n {mensagem}";
    }

    /// <summary>
    /// Releases a DI API object; null and objects that are not COM objects are left alone.
    /// </summary>
    public static void ReleaseCom(this object objeto)
    {
        if (objeto != null && Marshal.IsComObject(objeto))
            Marshal.ReleaseComObject(objeto);
    }
}
