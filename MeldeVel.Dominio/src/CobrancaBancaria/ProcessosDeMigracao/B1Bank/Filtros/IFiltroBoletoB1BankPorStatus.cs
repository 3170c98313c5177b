using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    /// <summary>
    /// Status values as ints of StatusDeBoletoEnum, as FiltroBoletoB1Bank holds them.
    /// </summary>
    public interface IFiltroBoletoB1BankPorStatus : IFiltroBoletoB1Bank
    {
        List<int> StatusIds { get; set; }
    }
}
