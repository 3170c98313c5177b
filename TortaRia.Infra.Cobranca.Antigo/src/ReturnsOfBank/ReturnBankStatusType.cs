/*
 * Bank return lifecycle: open, validated, then processed; None is zero.
 */
namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank
{
    public enum ReturnBankStatusType
    {
        None = 0,

        Open = 1,

        Validated = 2,

        Processed = 3,
    }
}
