/*
 * Filter on B1Bank slips by a due-date range. Both bounds are nullable, and the migration service
 * passes them through unchanged.
 */
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public interface IFiltroBoletoB1BankPorVencimento : IFiltroBoletoB1Bank
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
