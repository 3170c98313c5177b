/*
 * Declares a received-charge filter that carries a list of integer model values.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorModelo : IFiltraEncargoRecebido
    {
        List<int> Modelos { get; set; }
    }
}
