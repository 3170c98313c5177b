/*
 * Statuses of a bill of exchange, numbered contiguously from None at 0 to 15 in declaration order.
 * The last three members carry Portuguese names, and the next free value is 16.
 */
namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges
{
    public enum BoeStatusEnum
    {
        None = 0,

        Generated = 1,

        Remittance = 2,

        Confirmed = 3,

        Downloaded = 4,

        Canceled = 5,

        Rejected = 6,

        Discounting = 7,

        DiscountDown = 8,

        DiscountDebit = 9,

        NotChanged = 10,

        LowOnRegistry = 11,

        AwaitingCancellation = 12,

        DespesaCartorio = 13,

        BaixaNoCartao = 14,

        AguardandoAlteracaoVencimento = 15,
    }
}
