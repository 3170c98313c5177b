/*
 * Picks which score report to request. There is no not-informed member, so an unset field selects
 * RelatorioAvancadoTopScorePj.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum TipoRelatorioEnum
    {
        [Description("Relatório avançado top score PJ")]
        RelatorioAvancadoTopScorePj = 0,
        [Description("Relatório avançado PJ")]
        RelatorioAvancadoPj = 1,
        [Description("Relatório avançado PJ PME")]
        RelatorioAvancadoPjPme = 2,
        [Description("Relatório intermediário top score PF")]
        RelatorioIntermediarioTopScorePf = 3,
        /// <summary>
        /// By their labels, the analytic variants are not a fixed offset from their base reports: 0
        /// pairs with 5, 1 with 4 and 2 with 6, so adding 4 fails for two of them.
        /// </summary>
        [Description("Relatório avançado PJ Analítico")]
        RelatorioAvancadoPjAnalitico = 4,
        [Description("Relatório avançado top score PJ Analítico")]
        RelatorioAvancadoTopScorePjAnalitico = 5,
        [Description("Relatório avançado PJ PME Analítico")]
        RelatorioAvancadoPjPmeAnalitico = 6,
        [Description("Relatório Intermediário PJ")]
        RelatorioIntermediarioPj = 7,
    }
}
