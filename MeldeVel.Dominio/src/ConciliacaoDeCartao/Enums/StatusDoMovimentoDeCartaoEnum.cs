/*
 * Each value is stored as its number in the Status column of ImportacaoDeMovimentoDeCartao, and
 * that class's StatusEnum property casts it back and forth.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// Where an imported card statement or movement stands.
    /// </summary>
    public enum StatusDoMovimentoDeCartaoEnum
    {
        /// <summary>
        /// Stored rows hold these numbers, so renumbering a value would change how existing imports
        /// are read.
        /// </summary>
        [Description("Aberto")]
        Aberto = 0,

        [Description("Pendente de Conciliação")]
        PendenteDeConciliacao = 1,

        [Description("Aprovado")]
        Aprovado = 2,

        [Description("Processado")]
        Processado = 3,

        [Description("Cancelado")]
        Cancelado = 4
    }
}
