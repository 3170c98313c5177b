/*
 * CPF and CNPJ as separate flag bits that can combine into 3.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    [Flags]
    public enum DrawerGuaranterCnpjCpfTypeEnum
    {
        None = 0,

        Cpf = 1,

        Cnpj = 2,
    }
}
