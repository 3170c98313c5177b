/*
 * Who generated a bill of exchange; Undefined is the zero default.
 */
namespace TortaRia.Infra.Cobranca.Antigo.BillOfExchanges
{
    public enum BoeGeneratedbyEnum
    {
        Undefined = 0,

        Bank = 1,

        Company = 2,
    }
}
