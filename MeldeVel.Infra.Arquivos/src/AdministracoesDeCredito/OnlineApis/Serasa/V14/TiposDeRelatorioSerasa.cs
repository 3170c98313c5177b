/*
 * Holds eight report type codes as public static strings, one field per report variant, for
 * selecting which report the credit API returns.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Serasa.V14
{
    public static class TiposDeRelatorioSerasa
    {
        public static string RelatorioAvancadoTopScorePj = "RELATORIO_AVANCADO_TOP_SCORE_PJ";
        public static string RelatorioAvancadoPj = "RELATORIO_AVANCADO_PJ";
        public static string RelatorioAvancadoPjPme = "RELATORIO_AVANCADO_PJ_PME";
        public static string RelatorioIntermediarioTopScorePf = "RELATORIO_INTERMEDIARIO_TOP_SCORE_PF";
        /// <summary>
        /// The _ANALITICO codes pair with three of the codes above, sharing their names plus that
        /// suffix.
        /// </summary>
        public static string RelatorioAvancadoTopScorePjAnalitico = "RELATORIO_AVANCADO_TOP_SCORE_PJ_ANALITICO";
        public static string RelatorioAvancadoPjAnalitico = "RELATORIO_AVANCADO_PJ_ANALITICO";
        public static string RelatorioAvancadoPjPmeAnalitico = "RELATORIO_AVANCADO_PJ_PME_ANALITICO";
        public static string RelatorioIntermediarioPj = "RELATORIO_INTERMEDIARIO_PJ";
    }
}
