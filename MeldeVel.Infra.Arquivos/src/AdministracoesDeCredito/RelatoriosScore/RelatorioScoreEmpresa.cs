using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// A company the party takes part in, in the score report.
    /// </summary>
    public class RelatorioScoreEmpresa
    {
        public int ScoreCodigo { get; set; }
        public string Cnpj { get; set; }
        public string RazaoSocial { get; set; }
        public string Cargo { get; set; }
        public DateTime? DataEmpresa { get; set; }
    }
}
