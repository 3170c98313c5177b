using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    /// <summary>
    /// Filters collection slips by a period of their posting date; either bound may be left empty.
    /// </summary>
    public interface IFiltraBoletoCobrancaPorLancamento : IFiltraBoletoCobranca
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
