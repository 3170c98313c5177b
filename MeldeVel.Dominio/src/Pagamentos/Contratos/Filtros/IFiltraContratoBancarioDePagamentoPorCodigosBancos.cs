/*
 * Filter variant carrying a list of bank codes for its predicate to match contracts against.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public interface IFiltraContratoBancarioDePagamentoPorCodigosBancos : IFiltraContratoBancarioDePagamento
    {
        List<string> CodigosBancos { get; set; }
    }
}
