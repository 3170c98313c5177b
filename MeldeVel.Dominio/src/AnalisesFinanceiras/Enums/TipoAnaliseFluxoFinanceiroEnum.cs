/*
 * Lists the kinds of financial flow analysis, with zero reserved for NaoInformado, so a
 * default-initialized field of this type reads as not informed.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Enums
{
    public enum TipoAnaliseFluxoFinanceiroEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Análise Agrupado")]
        AnaliseAgrupado = 1,

        [Description("Análise Detalhada")]
        AnaliseDetalhada = 2,

        [Description("Comparação")]
        Comparacao = 3
    }
}
