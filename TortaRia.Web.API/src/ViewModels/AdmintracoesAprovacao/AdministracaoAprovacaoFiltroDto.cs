/*
 * Supplies the approval-type options for an approval filter. The constructor creates the list
 * empty, so it is not null right after construction.
 */
using System.Collections.Generic;

using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.AdmintracoesAprovacao
{
    public class AdministracaoAprovacaoFiltroDto
    {
        public AdministracaoAprovacaoFiltroDto()
        {
            TiposAprovacao = new List<DadosParaCombo>();
        }
        public List<DadosParaCombo> TiposAprovacao { get; set; }
    }
}
