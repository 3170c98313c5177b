using System.ComponentModel;

namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// Yes/no flag kept as an int; zero means not defined.
    /// </summary>
    public enum SimNaoEnum
    {
        [Description("Não Definida")]
        NaoDefinida = 0,
        [Description("Sim")]
        Sim = 1,
        [Description("Não")]
        Nao = 2
    }
}
