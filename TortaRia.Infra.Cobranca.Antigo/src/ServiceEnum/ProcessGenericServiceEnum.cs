/*
 * Kinds of generic service jobs, numbered 1 to 4, with None as zero.
 */
namespace TortaRia.Infra.Cobranca.Antigo.ServiceEnum
{
    public enum ProcessGenericServiceEnum
    {
        None = 0,

        GenereteBoe = 1,

        SendEmail = 2,

        PrintBoe = 3,

        PrintDanfe = 4,
    }
}
