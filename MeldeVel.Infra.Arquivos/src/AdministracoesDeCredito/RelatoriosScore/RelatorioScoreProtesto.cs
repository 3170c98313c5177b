/*
 * One protest row: nullable date, state, city, registry office and decimal value. All properties
 * are plain settable data.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// A protest in the score report.
    /// </summary>
    public class RelatorioScoreProtesto
    {
        public int ScoreCodigo { get; set; }
        public DateTime? DataDoProtesto { get; set; }
        public string UfDoProtesto { get; set; }
        public string CidadeDoProtesto { get; set; }
        public string CartorioDoProtesto { get; set; }
        public decimal ValorDoProtesto { get; set; }
    }
}
