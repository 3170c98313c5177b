using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros
{
    /// <summary>
    /// Standalone slips dated within the period; either bound may be left empty.
    /// </summary>
    public interface IFiltraBoletoAvulsoPorDataBoleto : IFiltraBoletoAvulso
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
