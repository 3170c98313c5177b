/*
 * Selects forecast, realized or both flows; Previsto is zero, so it is the value of an unassigned
 * field.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Enums
{
    public enum TipoFluxoFinanceiroEnum
    {
        [Description("Previsto")]
        Previsto = 0,

        [Description("Realizado")]
        Realizado = 1,

        [Description("Ambos")]
        Ambos = 2
    }
}
