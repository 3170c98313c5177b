/*
 * A return filter carrying StatuIds, a list of status values held as integers.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros
{
    public interface IFiltraCustodiaDeChequeRetornoPorStatus : IFiltraCustodiaDeChequeRetorno
    {
        List<int> StatuIds { get; set; }
    }
}
