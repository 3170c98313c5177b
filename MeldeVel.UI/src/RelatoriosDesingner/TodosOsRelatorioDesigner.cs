using System.Data;
using System.IO;
using FastReport;
using MeldeVel.Dominio.RelatoriosDesingner;

namespace MeldeVel.UI.RelatoriosDesingner
{
    /// <summary>
    /// Opens a report layout with its optional sample data and hands back the layout as saved, in
    /// the temp folder under nomeDoFormato, as a new stream.
    /// </summary>
    public class TodosOsRelatorioDesigner : ITodosOsRelatorioDesigner
    {
        public MemoryStream EditarLayoutRelatorio(MemoryStream formato, string nomeDoFormato, DataTable dados = null)
        {
            using (var report = new Report())
            {
                report.Load(formato);
                if (dados != null)
                    report.RegisterData(dados.DefaultView, dados.TableName);

                var arquivo = Path.Combine(Path.GetTempPath(), nomeDoFormato + ".frx");
                report.Save(arquivo);
                return new MemoryStream(File.ReadAllBytes(arquivo));
            }
        }
    }
}
