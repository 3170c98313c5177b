/*
 * A cheque-custody filter carrying a list of cheque numbers, NumerosDoCheques, as integers.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros
{
    public interface IFiltraCustodiaDeChequePorNumerosCheques : IFiltraCustodiaDeCheque
    {
        List<int> NumerosDoCheques { get; set; }
    }
}
