using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    /// <summary>
    /// Filters collection slips by a period of their payment date; either bound may be left empty.
    /// </summary>
    public interface IFiltraBoletoCobrancaPorDataDoPagamento : IFiltraBoletoCobranca
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
