using System.IO;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.RelatoriosScore
{
    /// <summary>
    /// Renders a credit consultation as a PDF report.
    /// </summary>
    public interface IServicoRelatorioScore
    {
        MemoryStream ObterRelatorioPdf(AdministracaoCreditoScore score);
    }
}
