using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    /// <summary>
    /// The values jump from 1 to 20 and 30. Code that compares order or stores numbers depends on
    /// these exact values.
    /// </summary>
    public enum TipoRiscoCreditoEnum
    {
        /// <summary>
        /// Filter value of the score screens: any risk.
        /// </summary>
        [Description("Todos")]
        TodosOsRiscos = -1,
        [Description("Nenhum")]
        NaoInformado = 0,
        [Description("Baixo")]
        BaixoRisco = 1,
        [Description("Médio")]
        RiscoModerado = 20,
        [Description("Alto")]
        AltoRisco = 30,
        /// <summary>
        /// A score outside the bureau's range.
        /// </summary>
        [Description("Inválido")]
        Invalido = 40
    }
}
