/*
 * A remittance filter carrying a list of remittance Codigos as integers.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros
{
    public interface IFiltraCustodiaDeChequeRemessaPorCodigos : IFiltraCustodiaDeChequeRemessa
    {
        List<int> Codigos { get; set; }
    }
}
