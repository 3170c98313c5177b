/*
 * Boleto filter that takes a list of status ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorStatus : IFiltroBoleto
    {
        List<int> StatusIds { get; set; }
    }
}
