/*
 * Pairs a receivable payment record with a column name. Neither property is set at construction,
 * so both start null.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;

namespace TortaRia.Web.API.ViewModels.ContasAReceber
{
    public class ContasAReceberCalcularValoresDto
    {
        public BaixarContaAReceber ContasAReceber { get; set; }
        public string NomeDaColuna { get; set; }
    }
}
