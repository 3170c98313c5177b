using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// Where the ledger accounts of a contract's movements come from.
    /// </summary>
    public enum OrigemContaContabilCartaoEnum
    {
        [Description("Contrato")]
        Contrato = 0,

        [Description("Produto")]
        Produto = 1,

        [Description("Fatura")]
        Fatura = 2
    }
}
