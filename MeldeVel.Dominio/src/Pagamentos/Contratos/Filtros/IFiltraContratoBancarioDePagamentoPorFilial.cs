/*
 * Filter variant carrying a list of integer branch codes for its predicate.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public interface IFiltraContratoBancarioDePagamentoPorFilial : IFiltraContratoBancarioDePagamento
    {
        List<int> CodigoFilial { get; set; }
    }
}
