/*
 * Filter on B1Bank slips that narrows the results to a list of branch ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public interface IFiltroBoletoB1BankPorFilialIds : IFiltroBoletoB1Bank
    {
        List<int> FilialIds { get; set; }
    }
}
