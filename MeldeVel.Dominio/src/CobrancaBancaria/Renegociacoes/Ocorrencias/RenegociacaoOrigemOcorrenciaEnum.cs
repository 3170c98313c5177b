using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias
{
    /// <summary>
    /// What wrote a line of a renegotiation's history: its approval, refusal or cancellation, each
    /// with the reason the user gives.
    /// </summary>
    public enum RenegociacaoOrigemOcorrenciaEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Aprovação")]
        Aprovacao = 1,
        [Description("Reprovação")]
        Reprovacao = 2,
        [Description("Cancelamento")]
        Cancelamento = 3
    }
}
