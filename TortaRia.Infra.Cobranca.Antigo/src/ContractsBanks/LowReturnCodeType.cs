/*
 * Return low-code behaviors, numbered 1 to 3, with None as zero.
 */
namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    public enum LowReturnCodeType
    {
        None = 0,

        DownReturn = 1,

        DontDownDontReturn = 2,

        CanceDeadlineDownReturn = 3,
    }
}
