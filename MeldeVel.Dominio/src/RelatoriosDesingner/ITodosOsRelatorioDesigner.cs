/*
 * Declares one operation taking a layout MemoryStream, its name and optional DataTable data, and
 * returning a MemoryStream.
 */
using System.Data;
using System.IO;

namespace MeldeVel.Dominio.RelatoriosDesingner
{
    public interface ITodosOsRelatorioDesigner
    {
        MemoryStream EditarLayoutRelatorio(MemoryStream formato, string nomeDoFormato, DataTable dados = null);
    }
}
