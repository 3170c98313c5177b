using System;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros
{
    /// <summary>
    /// Returns whose file date lies in the period; either end may be open.
    /// </summary>
    public interface IFiltraRetornoCobrancaPorData : IFiltraRetornoCobranca
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
