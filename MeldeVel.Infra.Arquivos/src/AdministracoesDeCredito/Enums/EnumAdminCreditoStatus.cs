/*
 * Lists the statuses a credit-administration item can hold, each with a Portuguese display label
 * in its Description attribute.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum EnumAdminCreditoStatus
    {
        /// <summary>
        /// Zero is the default of an unset field, so a status never assigned reads as not informed.
        /// </summary>
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Em Aberto")]
        EmAberto = 1,
        [Description("Em Remessa")]
        EmRemessa = 2,
        [Description("Recebido pelo Banco")]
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
        Confirmado = 8
    }
}
