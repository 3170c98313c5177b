/*
 * Debit or credit; Debito is 0, so an unset field reads as a debit.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Comum.Enumeradores
{
    public enum TipoDebitoCreditoEnum
    {
        [Description("Débito")]
        Debito = 0,
        [Description("Crédito")]
        Credito = 1
    }
}
