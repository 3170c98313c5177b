using System;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros
{
    /// <summary>
    /// Cheque custody retornos by file date.
    /// </summary>
    public interface IFiltraCustodiaDeChequeRetornoPorData : IFiltraCustodiaDeChequeRetorno
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
