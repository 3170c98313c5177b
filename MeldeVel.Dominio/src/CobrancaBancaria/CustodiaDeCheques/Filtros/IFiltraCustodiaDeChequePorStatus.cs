/*
 * A cheque-custody filter carrying StatusIds as plain integers, not as CustodiaDeChequeStatusEnum
 * values.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros
{
    public interface IFiltraCustodiaDeChequePorStatus : IFiltraCustodiaDeCheque
    {
        List<int> StatusIds { get; set; }
    }
}
