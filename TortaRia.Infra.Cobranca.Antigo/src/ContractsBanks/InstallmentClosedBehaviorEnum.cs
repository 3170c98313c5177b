/*
 * Reaction to an already closed installment; zero, the default, throws an exception.
 */
namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    public enum InstallmentClosedBehaviorEnum
    {
        ThrowException = 0,

        CreditForClient = 1,

        UserDetermineInReturn = 2,

        AdvanceForClient = 3,

        DoNotGenerateCredit = 4
    }
}
