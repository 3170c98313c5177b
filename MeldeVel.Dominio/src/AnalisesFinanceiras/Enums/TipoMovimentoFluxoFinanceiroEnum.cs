/*
 * Chooses inflows, outflows or both for a financial flow, with NaoInformado at zero as the
 * default; Ambos is 3 here, not 2 as in TipoFluxoFinanceiroEnum.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Enums
{
    public enum TipoMovimentoFluxoFinanceiroEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Entradas")]
        Entrada = 1,

        [Description("Saidas")]
        Saida = 2,

        [Description("Ambos")]
        Ambos = 3
    }
}
