using System;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros
{
    /// <summary>
    /// Cheque custody filter on the cheque date; either bound may be left empty.
    /// </summary>
    public interface IFiltraCustodiaDeChequePorData : IFiltraCustodiaDeCheque
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
