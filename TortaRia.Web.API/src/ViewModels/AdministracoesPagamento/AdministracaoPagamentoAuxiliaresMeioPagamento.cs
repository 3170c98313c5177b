/*
 * Carries the option lists used when choosing a payment method, plus one Parametro. The
 * constructor creates all nine lists empty, so none of them is null right after construction.
 */
using System.Collections.Generic;

using TortaRia.Web.API.ViewModels.Auxiliares;

using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoAuxiliaresMeioPagamento
    {
        public AdministracaoPagamentoAuxiliaresMeioPagamento()
        {
            Bancos = new List<DadosParaCombo>();
            Beneficiarios = new List<DadosParaCombo>();
            ItensDeFormularios = new List<DadosParaCombo>();
            ContasDoParceiro = new List<DadosParaCombo>();
            Finalidades = new List<DadosParaCombo>();
            FormaDePagamentoBancos = new List<DadosParaCombo>();
            TiposDeTransferencias = new List<DadosParaCombo>();
            TiposDeIdentificacoesContribuite = new List<DadosParaCombo>();
            SegmentosBoletos = new List<DadosParaCombo>();
        }

        public List<DadosParaCombo> Bancos { get; set; }
        /// <summary>
        /// Parametro is the only member that is not a list, and the constructor does not set it.
        /// Readers must allow for null until a caller assigns it.
        /// </summary>
        public Parametro Parametro { get; set; }
        public List<DadosParaCombo> Beneficiarios { get; set; }
        public List<DadosParaCombo> ItensDeFormularios { get; set; }
        public List<DadosParaCombo> ContasDoParceiro { get; set; }
        public List<DadosParaCombo> Finalidades { get; set; }
        public List<DadosParaCombo> FormaDePagamentoBancos { get; set; }
        public List<DadosParaCombo> TiposDeTransferencias { get; set; }
        public List<DadosParaCombo> TiposDeIdentificacoesContribuite { get; set; }
        public List<DadosParaCombo> SegmentosBoletos { get; set; }
    }
}
