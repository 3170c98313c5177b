/*
 * Declares a received-charge filter that carries a list of bank identifiers as strings.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorBanco : IFiltraEncargoRecebido
    {
        List<string> Bancos { get; set; }
    }
}
