/*
 * A remittance filter carrying StatusIds as integers, not as CustodiaDeChequeRemessaStatusEnum
 * values.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros
{
    public interface IFiltraCustodiaDeChequeRemessaPorStatus : IFiltraCustodiaDeChequeRemessa
    {
        List<int> StatusIds { get; set; }
    }
}
