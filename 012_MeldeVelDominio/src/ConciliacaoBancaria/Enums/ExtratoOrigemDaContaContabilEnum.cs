using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    /// <summary>
    /// Zero means no account source is set.
    /// </summary>
    public enum ExtratoOrigemDaContaContabilEnum
    {
        [Description("Nenhuma")]
        Nenhuma = 0,
        [Description("Origem Conta da Categoria")]
        OrigemContaDaCategoria = 1,
    }
}
