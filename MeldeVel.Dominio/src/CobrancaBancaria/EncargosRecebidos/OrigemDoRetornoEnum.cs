/*
 * Lists the source of a bank return: Arquivo is 1 and Api is 2, with no member at 0.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public enum OrigemDoRetornoEnum
    {
        [Description("Arquivo")]
        Arquivo = 1,
        [Description("API")]
        Api = 2
    }
}
