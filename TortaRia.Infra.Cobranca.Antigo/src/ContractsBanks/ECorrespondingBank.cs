/*
 * Corresponding bank choices, grouped by the numeric suffix in each name. Although the enum is
 * marked Flags, its values are sequential, so a bitwise combination of two members equals another
 * member, e.g. 1|2 gives 3. OthersCorrespondingBank237 is 99 and sits among members 1 to 19 in the
 * list; the next free value below it is 20.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    [Flags]
    public enum ECorrespondingBank
    {
        None = 0,

        SifraCorrespondingBank237 = 1,
        FDicCorrespondingBank237 = 2,
        LsInterBankCorrespondingBank237 = 3,
        NaFomentCorrespondingBank237 = 4,
        SofisaCorrespondingBank237 = 5,
        DaycovalCorrespondingBank237 = 6,
        AthenaCorrespondingBank237 = 7,
        BanParaCorrespondingBank237 = 8,
        BanPaulistaCorrespondingBank237 = 9,
        OthersCorrespondingBank237 = 99, 

        DaycovalCorrespondingBank341 = 10,
        BankAbcCorrespondingBank341 = 11,

        BankPineCorrespondingBank237 = 12,
        BankTokioMtbCorrespondingBank237 = 13,
        BankUniPrimeCorrespondingBank237 = 14,

        SofisaCorrespondingBank033 = 15,

        RnxFdicCorrespondingBank237 = 16,
        BankSyverelCorrespondingBank237 = 17,
        BankApoioSecuritizadoraCorrespondingBank237 = 18,
        BankQuataInvestimentoCorrespondingBank237 = 19
    }
}
