/*
 * Declares a received-charge filter that carries a list of integer branch ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorFilial : IFiltraEncargoRecebido
    {
        List<int> FilialIds { get; set; }
    }
}
