/*
 * Lists the processing states of a credit-administration record, each with an explicit integer
 * value and a DescriptionAttribute holding its Portuguese display text.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    /// <summary>
    /// Values run from 0 to 10 with no gaps, and NaoInformado is 0, so it is also the enum's
    /// default value.
    /// </summary>
    public enum AdminCreditoStatusEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Em Aberto")]
        EmAberto = 1,

        [Description("Em Remessa")]
        EmRemessa = 2,

        [Description("Recebido pelo Convênio")]
        Recebido = 3,

        [Description("Negativado")]
        Negativado = 4,

        [Description("Devolvido")]
        Devolvido = 5,

        [Description("Rejeitado")]
        Rejeitado = 6,

        [Description("Cancelado")]
        Cancelado = 7,

        [Description("Confirmado")]
        Confirmado = 8,

        [Description("Remessa de Concilação")]
        RemessaDeConcilacao = 9,

        [Description("Retorno de Concilação")]
        RetornoDeConcilacao = 10
    }
}
