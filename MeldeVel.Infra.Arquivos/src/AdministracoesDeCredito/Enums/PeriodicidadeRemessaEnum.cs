/*
 * Gives how often a remittance is produced; an unset field reads as NaoDefinido.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum PeriodicidadeRemessaEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,
        [Description("Diario")]
        Diario = 1,
        [Description("Semanal")]
        Semanal = 2
    }
}
