using System;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    /// <summary>
    /// Period of the document's posting date.
    /// </summary>
    public interface IFiltroBoletoB1BankPorLancamento : IFiltroBoletoB1Bank
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
