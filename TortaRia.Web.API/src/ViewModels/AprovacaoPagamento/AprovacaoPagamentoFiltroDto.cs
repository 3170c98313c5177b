/*
 * Provides the type options for a payment approval filter. The list is created empty by the
 * constructor, so it is not null after construction.
 */
using System.Collections.Generic;

using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.AprovacaoPagamento
{
    public class AprovacaoPagamentoFiltroDto
    {
        public AprovacaoPagamentoFiltroDto()
        {
            Tipos = new List<DadosParaCombo>();
        }
        public List<DadosParaCombo> Tipos { get; set; }
    }
}
