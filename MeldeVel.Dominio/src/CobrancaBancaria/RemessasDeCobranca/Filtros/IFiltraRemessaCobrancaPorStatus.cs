/*
 * Filter on remittances that narrows the results to a list of status ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros
{
    public interface IFiltraRemessaCobrancaPorStatus : IFiltraRemessaCobranca
    {
        List<int> StatusIds { get; set; }
    }
}
