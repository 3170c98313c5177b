/*
 * Enumerates the time intervals a financial flow can be split into, ordered from 1 to 8 by
 * increasing span from daily to yearly.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Enums
{
    public enum TipoIntervaloFluxoFinanceiroEnum
    {
        /// <summary>
        /// NaoInformado sits at zero, so an unassigned field of this type falls here rather than on
        /// Diario.
        /// </summary>
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Diário")]
        Diario = 1,

        [Description("Semanal")]
        Semanal = 2,

        [Description("Decendial")]
        Decendial = 3,

        [Description("Quinzenal")]
        Quinzenal = 4,

        [Description("Mensal")]
        Mensal = 5,

        [Description("Trimestral")]
        Trimestral = 6,

        [Description("Semestral")]
        Semestral = 7,

        [Description("Anual")]
        Anual = 8
    }
}
