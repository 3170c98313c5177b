/*
 * Boleto filter that takes a list of branch codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorFilial : IFiltroBoleto
    {
        List<int> CodigoDaFilial { get; set; }
    }
}
