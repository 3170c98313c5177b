using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    /// <summary>
    /// Filters collection slips by a period of their issue date; either bound may be left empty.
    /// </summary>
    public interface IFiltraBoletoCobrancaPorEmissao : IFiltraBoletoCobranca
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
