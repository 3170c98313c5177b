/*
 * Numbers the ledger accounts a contract can refer to from 0 to 7, each with a Portuguese
 * Description text.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// Which of a contract's ledger accounts is meant.
    /// </summary>
    public enum TipoDeContaContabilEnum
    {
        /// <summary>
        /// ContaContabilBanco is 0, the enum's default value, so a field of this type that was
        /// never assigned reads as the bank account.
        /// </summary>
        [Description("Conta do Banco")]
        ContaContabilBanco = 0,

        [Description("Conta de Provisão")]
        ContaContabilProvisao = 1,

        [Description("Conta de Comissão")]
        ContaContabilComissao = 2,

        [Description("Conta de Antecipação")]
        ContaContabilAntecipacao = 3,

        [Description("Conta de Cancelamento")]
        ContaContabilCancelamento = 4,

        [Description("Conta de Ajuste a Crédito")]
        ContaContabilAjusteCredito = 5,

        [Description("Conta de Ajuste de Aluguel")]
        ContaContabilAjusteAluguel = 6,

        [Description("Conta de Ajuste de Aluguel a Crédito")]
        ContaContabilAjusteAluguelCredito = 7
    }
}
