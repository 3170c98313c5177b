/*
 * Narrows account-debit returns to those whose status number is among a given list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros
{
    /// <summary>
    /// Account-debit retornos by status.
    /// </summary>
    public interface IFiltroRetornoDeDebitoCcPorStatus : IFiltroRetornoDebitoCc
    {
        /// <summary>
        /// Status values as stored in RetornoDeDebitoCc.Status, which are RetornoCobrancaStatusEnum
        /// numbers.
        /// </summary>
        List<int> StatusIds { get; set; }
    }
}
