/*
 * Lists where a received charge comes from: RecebimentoBancario is 1 and Renegociacao is 2. No
 * member has the value 0, the default.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public enum OrigemDoEncargoEnum
    {
        [Description("Recebimento Bancário")]
        RecebimentoBancario = 1,
        [Description("Renegociação")]
        Renegociacao = 2
    }
}
