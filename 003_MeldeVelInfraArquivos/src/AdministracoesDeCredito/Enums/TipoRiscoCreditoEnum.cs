using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    /// <summary>
    /// The values jump from 1 to 20 and 30. Code that compares order or stores numbers depends on
    /// these exact values.
    /// </summary>
    public enum TipoRiscoCreditoEnum
    {
        [Description("Nenhum")]
        NaoInformado = 0,
        [Description("Baixo")]
        BaixoRisco = 1,
        [Description("Médio")]
        RiscoModerado = 20,
        [Description("Alto")]
        AltoRisco = 30
    }
}
