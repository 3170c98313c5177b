using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// A partner of the company in the score report.
    /// </summary>
    public class RelatorioScoreSocio
    {
        public int ScoreCodigo { get; set; }
        public string Documento { get; set; }
        public string NomeOuRazaoSocial { get; set; }
        public DateTime? DataEntradaSocio { get; set; }
    }
}
