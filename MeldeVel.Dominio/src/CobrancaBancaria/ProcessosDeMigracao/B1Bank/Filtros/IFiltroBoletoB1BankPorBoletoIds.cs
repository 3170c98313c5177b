/*
 * Filter on B1Bank slips that narrows the results to a list of slip ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public interface IFiltroBoletoB1BankPorBoletoIds : IFiltroBoletoB1Bank
    {
        List<int> BoletoIds { get; set; }
    }
}
