/*
 * Declares a received-charge filter that carries a list of integer contract ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorContrato : IFiltraEncargoRecebido
    {
        List<int> ContratoIds { get; set; }
    }
}
