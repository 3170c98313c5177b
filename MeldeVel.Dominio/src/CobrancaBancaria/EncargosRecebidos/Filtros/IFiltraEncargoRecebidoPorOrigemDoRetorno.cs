/*
 * Declares a received-charge filter that carries return origins as plain integers rather than enum
 * members.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorOrigemDoRetorno : IFiltraEncargoRecebido
    {
        List<int> OrigensDoRetorno { get; set; }
    }
}
