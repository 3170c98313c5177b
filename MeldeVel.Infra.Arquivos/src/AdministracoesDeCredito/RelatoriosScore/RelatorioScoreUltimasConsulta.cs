using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// A recent query about the party, in the score report.
    /// </summary>
    public class RelatorioScoreUltimasConsulta
    {
        public int ScoreCodigo { get; set; }
        public DateTime? DataOcorrencia { get; set; }
        public string Consultante { get; set; }
    }
}
