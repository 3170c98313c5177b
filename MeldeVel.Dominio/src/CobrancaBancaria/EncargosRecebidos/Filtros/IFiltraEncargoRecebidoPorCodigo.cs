/*
 * Declares a received-charge filter that carries a list of integer charge codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorCodigo : IFiltraEncargoRecebido
    {
        List<int> Codigos { get; set; }
    }
}
