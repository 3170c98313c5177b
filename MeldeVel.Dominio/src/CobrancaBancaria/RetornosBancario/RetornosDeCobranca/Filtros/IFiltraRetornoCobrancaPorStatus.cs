/*
 * Filter contract narrowing bank-return queries to any of several status numbers (StatuIds).
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros
{
    public interface IFiltraRetornoCobrancaPorStatus : IFiltraRetornoCobranca
    {
        List<int> StatuIds { get; set; }
    }
}
