using System.ComponentModel;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    /// <summary>
    /// Where a retorno from the credit bureau stands; Todos only serves the search filter.
    /// </summary>
    public enum AdminCreditoRetornoStatusEnum
    {
        [Description("Todos")]
        Todos = -1,

        [Description("Em Aberto")]
        EmAberto = 0,

        [Description("Validado")]
        Validado = 1,

        [Description("Processado")]
        Processado = 2
    }
}
