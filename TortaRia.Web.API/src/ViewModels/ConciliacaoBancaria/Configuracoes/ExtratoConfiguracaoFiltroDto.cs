/*
 * Gathers everything the statement configuration filter needs: bank numbers, code and description
 * option lists for each choice, and five cost-centre dimension slots. Each slot pairs one
 * SboDimensao object with its own option list. The constructor fills in every list, so each starts
 * empty, while the five dimension objects stay null until assigned.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

namespace TortaRia.Web.API.ViewModels.ConciliacaoBancaria.Configuracoes
{
    public class ExtratoConfiguracaoFiltroDto
    {
        /// <summary>
        /// Creates all sixteen lists empty, including the five cost-centre option lists;
        /// CentrosDeCusto1 through CentrosDeCusto5 are not set here and start null.
        /// </summary>
        public ExtratoConfiguracaoFiltroDto()
        {
            BancosNumeros = new List<string>();
            this.Bancos = new List<DadosParaCombo>();
            VanApiCodigo = new List<DadosParaCombo>();
            TipoLancamento = new List<DadosParaCombo>();
            OrigemContaContabil = new List<DadosParaCombo>();
            TipoOperacao = new List<DadosParaCombo>();
            CriterioDeConcilicao = new List<DadosParaCombo>();
            TransacaoIdentificada = new List<DadosParaCombo>();
            ItemDeFormularioPadrao = new List<DadosParaCombo>();
            CentrosDeCusto1ParaCombo = new List<DadosParaCombo>();
            CentrosDeCusto2ParaCombo = new List<DadosParaCombo>();
            CentrosDeCusto3ParaCombo = new List<DadosParaCombo>();
            CentrosDeCusto4ParaCombo = new List<DadosParaCombo>();
            CentrosDeCusto5ParaCombo = new List<DadosParaCombo>();
            Certificados = new List<DadosParaCombo>();
            Filiais = new List<DadosParaCombo>();

        }

        /// <summary>
        /// Plain bank numbers as strings, kept apart from the Bancos code and description pairs.
        /// </summary>
        public List<string> BancosNumeros { get; set; }
        public List<DadosParaCombo> Bancos { get; set; }
        public List<DadosParaCombo> VanApiCodigo { get; set; }
        public List<DadosParaCombo> TipoLancamento { get; set; }
        public List<DadosParaCombo> OrigemContaContabil { get; set; }
        public List<DadosParaCombo> TipoOperacao { get; set; }
        public List<DadosParaCombo> CriterioDeConcilicao { get; set; }
        public List<DadosParaCombo> TransacaoIdentificada { get; set; }
        public List<DadosParaCombo> ItemDeFormularioPadrao { get; set; }
        /// <summary>
        /// Certificate options use the same code and description shape as the other combo lists.
        /// </summary>
        public List<DadosParaCombo> Certificados { get; set; }
        /// <summary>
        /// Slot numbers line up: CentrosDeCusto1 goes with CentrosDeCusto1ParaCombo, and so on up
        /// to 5. Keep each pair in step when one of them changes.
        /// </summary>
        public SboDimensao CentrosDeCusto1 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto1ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto2 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto2ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto3 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto3ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto4 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto4ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto5 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto5ParaCombo { get; set; }
        public List<DadosParaCombo> Filiais { get; set; }
    }
}
