using System;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros
{
    /// <summary>
    /// Cheque custody remittance filter on the remittance date; either bound may be left empty.
    /// </summary>
    public interface IFiltraCustodiaDeChequeRemessaPorData : IFiltraCustodiaDeChequeRemessa
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
