using System;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros
{
    /// <summary>
    /// Renegotiations dated in the period; either end may be open.
    /// </summary>
    public interface IFiltraRenegociacaoPorData : IFiltroRenegociacao
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
