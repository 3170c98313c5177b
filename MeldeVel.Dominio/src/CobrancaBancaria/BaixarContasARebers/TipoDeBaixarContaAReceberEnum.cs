/*
 * Settlement methods for a receivable, check, transfer or cash, with NaoDefinido at zero as the
 * value of an unassigned field.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public enum TipoDeBaixarContaAReceberEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,

        [Description("Cheque")]
        Cheque = 1,

        [Description("Transferência")]
        Transferencia = 2,

        [Description("Dinheiro")]
        Dinheiro = 3
    }
}
