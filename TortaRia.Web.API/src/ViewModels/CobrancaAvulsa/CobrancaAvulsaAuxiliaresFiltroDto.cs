/*
 * Holds four option lists for the standalone billing filter, and the constructor creates each one
 * empty.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.CobrancaAvulsa
{
    public class CobrancaAvulsaAuxiliaresFiltroDto
    {
        public CobrancaAvulsaAuxiliaresFiltroDto()
        {
            StatusTitulos = new List<DadosParaCombo>();
            EmpresasLocais = new List<DadosParaCombo>();
            ContratosBancario = new List<DadosParaCombo>();
            EmpresasLocaisFiltros = new List<DadosParaCombo>();
        }

        /// <summary>
        /// The setters are internal, so only code in this assembly can replace a list; any caller
        /// can still add items to the existing instance.
        /// </summary>
        public List<DadosParaCombo> StatusTitulos { get; internal set; }
        public List<DadosParaCombo> EmpresasLocais { get; internal set; }
        public List<DadosParaCombo> ContratosBancario { get; internal set; }
        public List<DadosParaCombo> EmpresasLocaisFiltros { get; internal set; }
    }
}
