/*
 * Fixed-valued states of a BoletoAvulso; NaoDefinido is 0, so it is the enum's default value.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos
{
    public enum StatusBoletoAvulsoEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,
        [Description("Em Aberto")]
        Aberto = 1,
        [Description("Processado")]
        Processado = 2,
    }
}
