/*
 * Enumerates processing states for VAN integration records, with Portuguese display descriptions;
 * zero, the enum default, is NaoInformado.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Enums
{
    public enum StatusProcessamentoVanEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Pendente")]
        Pendente = 1,

        [Description("Processado")]
        Processado = 2,

        [Description("Erro")]
        Erro = 3
    }
}
