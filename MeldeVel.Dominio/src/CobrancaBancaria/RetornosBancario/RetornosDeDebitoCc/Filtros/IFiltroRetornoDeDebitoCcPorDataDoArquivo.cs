using System;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros
{
    /// <summary>
    /// Account-debit retornos by file date.
    /// </summary>
    public interface IFiltroRetornoDeDebitoCcPorDataDoArquivo : IFiltroRetornoDebitoCc
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
