/*
 * Carries the criteria for filtering payment forecasts: three lists of string ids, single text and
 * code filters, and four nullable dates forming due-date and launch-date ranges. No constructor
 * exists, so the lists are null, not empty, when nothing fills them. ContratoCodigo reads 0 when
 * unset.
 */
using System;
using System.Collections.Generic;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoFiltroPrevisaoDto
    {
        public List<string> SituacaoIds { get; set; }
        public List<string> StatusIds { get; set; }
        public List<string> TiposDePagamento { get; set; }

        public string TipoDePagamento { get; set; }
        public string ParceiroCodigo { get; set; }
        public string CodigoDeBarras { get; set; }
        public string Projeto { get; set; }
        public int ContratoCodigo { get; set; }

        public string FormaDePagamento { get; set; }

        public DateTime? DataVencimentoInicio { get; set; }
        public DateTime? DataVencimentoTermino { get; set; }
        public DateTime? DataLancamentoInicio { get; set; }
        public DateTime? DataLancamentoTermino { get; set; }

    }
}
