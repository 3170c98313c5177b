/*
 * Holds the options for creating slips in a batch. These are a payment date, a form item, a
 * project restriction with its project, two switches about the payment date and the branch's
 * default contract, and a contract code with a combo display string.
 */
using System;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class ParametroParaBoletoEmLoteDto
    {
        public DateTime DataDoPagamento { get; set; }
        public int ItemDeFormulario { get; set; }
        public bool RestringirProjeto { get; set; }
        public string Projeto { get; set; }
        public bool SugerirVencimentoComoDataDePagamento { get; set; }
        public bool PagarNoContratoPadraoDaFilial { get; set; }
        public int ContratoCodigo { get; set; }
        public string ContratoCombo { get; set; }
    }
}
