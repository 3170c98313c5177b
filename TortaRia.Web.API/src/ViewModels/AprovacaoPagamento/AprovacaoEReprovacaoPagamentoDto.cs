/*
 * Carries an approve or reject request. The documents involved go in a list the constructor
 * creates empty, and the rejection reason string stays null unless set.
 */
using System.Collections.Generic;

using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;

namespace TortaRia.Web.API.ViewModels.AprovacaoPagamento
{
    public class AprovacaoEReprovacaoPagamentoDto
    {
        public AprovacaoEReprovacaoPagamentoDto()
        {
            DocumentosAprovacao = new List<DocumentoAprovacaoPagamento>();
        }
        public List<DocumentoAprovacaoPagamento> DocumentosAprovacao { get; set; }
        public string MotivoReprovacao { get; set; }
    }
}
