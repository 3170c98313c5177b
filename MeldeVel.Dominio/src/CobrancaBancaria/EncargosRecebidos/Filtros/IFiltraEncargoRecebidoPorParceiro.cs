/*
 * Declares a received-charge filter that carries a list of partner codes as strings.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorParceiro : IFiltraEncargoRecebido
    {
        List<string> ParceiroCodigos { get; set; }
    }
}
