/*
 * Lists the kinds of card movement numbered 1 to 22, each with a Portuguese Description.
 * ImportacaoDeMovimentoDeCartaoLinha stores these as the int TipoDeMovimento and casts it back
 * through TipoDeMovimentoEnum.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// The kind of a card movement; 10 to 13 are the codes of the table IV_IB_TiposDeMovimentoDeCartao.
    /// </summary>
    public enum TipoDeMovimentoCartaoEnum
    {
        /// <summary>
        /// Values start at 1, so 0, the default of an unset TipoDeMovimento, names no member and
        /// casts to an unnamed enum value.
        /// </summary>
        [Description("Venda Crédito")]
        VendaCredito = 1,

        [Description("Liquidação Crédito")]
        LiquidacaoCredito = 2,

        [Description("Cancelamento")]
        Cancelamento = 3,

        [Description("Ajuste a Crédito")]
        AjusteCredito = 4,

        [Description("Ajuste a Débito")]
        AjusteDebito = 5,

        [Description("Aluguel de Equipamento")]
        AluguelEquipamento = 6,

        [Description("Antecipação")]
        Antecipacao = 7,

        [Description("ChargeBack")]
        ChargeBack = 8,

        [Description("Ajuste Aluguel")]
        AjusteAluguel = 9,

        /// <summary>
        /// LiquidacaoDebito and VendaDebito are 10 and 11, while their credit counterparts are 2
        /// and 1. The numbers therefore form no credit/debit ranges, and members must be matched
        /// one by one.
        /// </summary>
        [Description("Liquidação Débito")]
        LiquidacaoDebito = 10,

        [Description("Venda Débito")]
        VendaDebito = 11,

        [Description("Ajuste Aluguel a Crédito")]
        AjusteAluguelCredito = 12,

        [Description("ChargeBack a Crédito")]
        ChargeBackCredito = 13,

        /// <summary>
        /// Since rows keep the number and not the name, renumbering any member here changes the
        /// meaning of stored lines.
        /// </summary>
        [Description("Cancelamento a Crédito")]
        CancelamentoCredito = 14,

        [Description("Cancelamento Parcial")]
        CancelamentoParcial = 15,

        [Description("Cancelamento de Equipamento")]
        CancelamentoEquipamento = 16,

        [Description("Ajuste Aluguel de Equipamento")]
        AjusteAluguelEquipamento = 17,

        [Description("Negociação a Crédito")]
        NegociacaoCredito = 18,

        [Description("Liquidação de Negociação a Crédito")]
        LiquidacaoNegociacaoCredito = 19,

        [Description("Reagendamento")]
        Reagendamento = 20,

        [Description("Venda Crédito ChargeBack")]
        VendaCreditoCarbBack = 21,

        [Description("Venda Parcelada Débito ChargeBack")]
        VendaParceladaDebitoCarbBack = 22
    }
}
