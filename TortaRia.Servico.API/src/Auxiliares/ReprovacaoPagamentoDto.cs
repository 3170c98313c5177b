/*
 * Carries a rejection reason together with the list of payment documents it applies to.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;

namespace TortaRia.Servico.API.Auxiliares
{
    public class ReprovacaoPagamentoDto
    {
        public string MotivoReprovacao { get; set; }
        public List<DocumentoAprovacaoPagamento> DocumentosPagamento { get; set; }
    }
}
