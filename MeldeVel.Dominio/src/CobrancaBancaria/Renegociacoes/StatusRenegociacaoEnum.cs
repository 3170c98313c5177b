/*
 * Renegotiation states numbered 0 to 5, each carrying a Portuguese display Description; 0 is the
 * default of an unset int, so a fresh value reads NaoDefinido.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// State of a renegotiation, stored as its number.
    /// </summary>
    public enum StatusRenegociacaoEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,
        [Description("Aberta")]
        Aberta = 1,
        [Description("Em Andamento")]
        EmAndamento = 2,
        [Description("Aprovada")]
        Aprovada = 3,
        [Description("Recusada")]
        Recusada = 4,
        [Description("Efetuando Negociação")]
        EfetuandoNegociacao = 5
    }
}
