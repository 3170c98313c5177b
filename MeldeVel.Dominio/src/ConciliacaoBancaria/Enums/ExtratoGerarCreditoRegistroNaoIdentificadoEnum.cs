/*
 * A yes/no choice, Nao 0 and Sim 1, with Description labels for display.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public enum ExtratoGerarCreditoRegistroNaoIdentificadoEnum
    {
        [Description("Não")]
        Nao = 0,
        [Description("Sim")]
        Sim = 1,
    }
}
