/*
 * Where a bill of exchange originates; None is the zero default.
 */
namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges
{
    public enum BoeOriginEnum
    {
        None = 0,

        IncomingPayment = 1,

        AccountReceivables = 2,
    }
}
