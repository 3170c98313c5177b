/*
 * How a bill is identified in returns: control number or our number.
 */
namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    public enum IdentifyBoeByType
    {
        None = 0,

        ControlNumber = 1,

        OurNumber = 2,
    }
}
