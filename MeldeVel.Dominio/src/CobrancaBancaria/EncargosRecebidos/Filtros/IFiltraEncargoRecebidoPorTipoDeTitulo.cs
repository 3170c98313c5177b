/*
 * Declares a received-charge filter that carries a list of integer title-type values.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    public interface IFiltraEncargoRecebidoPorTipoDeTitulo : IFiltraEncargoRecebido
    {
        List<int> TiposDeTitulo { get; set; }
    }
}
