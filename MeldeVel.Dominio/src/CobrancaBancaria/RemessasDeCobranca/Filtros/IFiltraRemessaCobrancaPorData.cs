using System;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros
{
    /// <summary>
    /// Remittances dated in the period; either end may be open.
    /// </summary>
    public interface IFiltraRemessaCobrancaPorData : IFiltraRemessaCobranca
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
