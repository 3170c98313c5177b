/*
 * Where a project code comes from: contract or installment; None is zero.
 */
namespace TortaRia.Infra.Cobranca.Antigo.Settings
{
    public enum PrjCodeSourceEnum
    {
        None = 0,

        Contract = 1,

        Install = 2,
    }
}
