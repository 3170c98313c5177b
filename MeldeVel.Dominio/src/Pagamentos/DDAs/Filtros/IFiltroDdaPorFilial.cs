/*
 * DDA filter variant carrying a list of branch codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public interface IFiltroDdaPorFilial : IFiltroDda
    {
        List<int> CodigosDeFilial { get; set; }
    }
}
