/*
 * Boleto filter that takes a list of long ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorIds : IFiltroBoleto
    {
        List<long> ListaDeIds { get; set; }
    }
}
