/*
 * Describes a bulk change to selected forecasts. The constructor creates the selection list empty,
 * and both new ids are nullable, so either can be left as null.
 */
using System.Collections.Generic;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoPrevisaoAlteracaoDto
    {
        public AdministracaoPagamentoPrevisaoAlteracaoDto()
        {
            PrevisaoSelecao = new List<AdministracaoPagamentoPrevisaoSelecaoDto>();
        }
        public int? NovoContatoId { get; set; }
        public int? NovaSituacaoId { get; set; }
        public List<AdministracaoPagamentoPrevisaoSelecaoDto> PrevisaoSelecao { get; set; }
    }
}
