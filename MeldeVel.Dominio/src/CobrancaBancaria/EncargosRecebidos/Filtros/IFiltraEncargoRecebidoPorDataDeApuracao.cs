using System;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros
{
    /// <summary>
    /// Received charge filter on the assessment date; either bound may be left empty.
    /// </summary>
    public interface IFiltraEncargoRecebidoPorDataDeApuracao : IFiltraEncargoRecebido
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
