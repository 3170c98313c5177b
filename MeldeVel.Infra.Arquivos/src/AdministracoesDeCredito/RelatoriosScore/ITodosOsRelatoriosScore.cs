/*
 * Turns a list of score reports into a PDF held in memory, with an option to adjust DPI.
 */
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    public interface ITodosOsRelatoriosScore
    {
        MemoryStream ObterRelatorioPdf(List<RelatorioScore> relatoriosScores, bool ajustarDpiNoPdf);
    }
}
