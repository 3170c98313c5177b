/*
 * Due-date interest sources. WhenCreate (3) equals DateOfCreateBoe|InstallField bitwise.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    [Flags]
    public enum DueDateInterestBoeModeEnum
    {
        NotInformed = 0,

        DateOfCreateBoe = 1,

        InstallField = 2,

        WhenCreate = 3
    }
}
