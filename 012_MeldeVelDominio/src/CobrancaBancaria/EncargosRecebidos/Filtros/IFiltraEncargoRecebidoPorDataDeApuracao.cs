using System;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    /// <summary>
    /// Filters the received charges by their assessment date; each bound is optional.
    /// </summary>
    public interface IFiltraEncargoRecebidoPorDataDeApuracao : IFiltraEncargoRecebido
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
