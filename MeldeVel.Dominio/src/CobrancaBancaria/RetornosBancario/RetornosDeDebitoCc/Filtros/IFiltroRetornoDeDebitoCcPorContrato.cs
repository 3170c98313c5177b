/*
 * Narrows return queries to contracts. ServicoDeRetornoDeDebitoCc.ObterPor sets ContratoIds to one
 * id, or to an empty list for an id of zero or less.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros
{
    /// <summary>
    /// Account-debit retornos by contract.
    /// </summary>
    public interface IFiltroRetornoDeDebitoCcPorContrato : IFiltroRetornoDebitoCc
    {
        List<int> ContratoIds { get; set; }
    }
}
