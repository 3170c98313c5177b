/*
 * Pairs installment filter criteria with a receivable payment record. Neither property is set at
 * construction, so both start null.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;

namespace TortaRia.Web.API.ViewModels.ContasAReceber
{
    public class ContasAReceberFiltroDto
    {
        public FiltroParcelaParaBaixa Filtros { get; set; }
        public BaixarContaAReceber ContasAReceber { get; set; }
    }
}
