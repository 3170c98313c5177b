using System.Data;

namespace MeldeVel.Dominio.Templates
{
    /// <summary>
    /// Runs a query written by the user (after its template is filled) and hands back its rows.
    /// </summary>
    public interface ITodasAsExecucaoDeQuery
    {
        DataTable ObterExecucaoDeQuery(string querySql);
    }
}
