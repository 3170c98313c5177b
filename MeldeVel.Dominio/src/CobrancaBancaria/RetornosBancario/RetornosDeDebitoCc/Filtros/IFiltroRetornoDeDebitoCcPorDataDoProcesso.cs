using System;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros
{
    /// <summary>
    /// Account-debit retornos by processing date.
    /// </summary>
    public interface IFiltroRetornoDeDebitoCcPorDataDoProcesso : IFiltroRetornoDebitoCc
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
