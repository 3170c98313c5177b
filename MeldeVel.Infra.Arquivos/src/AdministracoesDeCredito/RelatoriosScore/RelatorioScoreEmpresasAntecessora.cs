using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// A predecessor company in the score report.
    /// </summary>
    public class RelatorioScoreEmpresasAntecessora
    {
        public int ScoreCodigo { get; set; }
        public DateTime? Data { get; set; }
        public string CodigoNaturezaJuridica { get; set; }
        public string NomeDaEmpresa { get; set; }
    }
}
