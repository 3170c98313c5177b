/*
 * Declares a received-charge filter that carries a list of integer status ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorStatus : IFiltraEncargoRecebido
    {
        List<int> StatusIds { get; set; }
    }
}
