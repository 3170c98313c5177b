/*
 * Groups the options for the statement processing filter: status, entry type and operation type
 * lists, plus five cost-centre slots that each pair an SboDimensao with its option list. The
 * constructor creates only the first three lists.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

namespace TortaRia.Web.API.ViewModels.ConciliacaoBancaria.Processamento
{
    public class ProcessamentoDeExtratoFiltroDto
    {
        public ProcessamentoDeExtratoFiltroDto()
        {
            // The status, entry type and operation type lists start empty.
            Status = new List<DadosParaCombo>();
            TipoLancamento = new List<DadosParaCombo>();
            TipoOperacoes = new List<DadosParaCombo>();
        }

        public List<DadosParaCombo> Status {  get; set; } 
        public List<DadosParaCombo> TipoLancamento {  get; set; }
        public List<DadosParaCombo> TipoOperacoes { get; set; }

        /// <summary>
        /// This list is not created in the constructor, and neither are the other four cost-centre
        /// lists or their SboDimensao objects, so all of them stay null until assigned; check for
        /// null before adding items.
        /// </summary>
        public List<DadosParaCombo> CentrosDeCusto1ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto1 { get; set; }

        public List<DadosParaCombo> CentrosDeCusto2ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto2 { get; set; }

        public List<DadosParaCombo> CentrosDeCusto3ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto3 { get; set; }

        public List<DadosParaCombo> CentrosDeCusto4ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto4 { get; set; }

        public List<DadosParaCombo> CentrosDeCusto5ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto5 { get; set; }
    }
}
