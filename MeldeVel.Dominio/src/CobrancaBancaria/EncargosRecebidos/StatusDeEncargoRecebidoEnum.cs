/*
 * Lists the received-charge statuses: Pendente 1, Emitida 2, Estornada 3 and Ignorada 4. Value 0,
 * the default, has no member.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public enum StatusDeEncargoRecebidoEnum
    {
        [Description("Pendente")]
        Pendente = 1,
        [Description("Emitida")]
        Emitida = 2,
        [Description("Estornada")]
        Estornada = 3,
        [Description("Ignorada")]
        Ignorada = 4
    }
}
