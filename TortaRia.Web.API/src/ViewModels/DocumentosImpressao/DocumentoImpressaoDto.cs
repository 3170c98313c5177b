/*
 * Holds data for building printable documents and boletos. DocumentoImpressaoFiltroDto carries
 * nine lists of combo options for filtering. GeracaoBoletoDto carries a list of DocumentoImpressao
 * records plus the optional rates, contract and due date to generate with, and ParametroManualDto
 * holds three bool switches. None of the classes contain logic.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;

namespace TortaRia.Web.API.ViewModels.DocumentosImpressao
{
    public class DocumentoImpressaoFiltroDto
    {
        /// <summary>
        /// Every list starts empty, so none of the nine properties is null on a new instance.
        /// </summary>
        public DocumentoImpressaoFiltroDto()
        {
            Tipos = new List<DadosParaCombo>();
            Boletos = new List<DadosParaCombo>();
            Filiais = new List<DadosParaCombo>();
            Modelos = new List<DadosParaCombo>();
            Ufs = new List<DadosParaCombo>();
            FormasPagamento = new List<DadosParaCombo>();
            Projetos = new List<DadosParaCombo>();
            EmpresasLocais = new List<DadosParaCombo>();
            GruposParceiro = new List<DadosParaCombo>();
        }
        public List<DadosParaCombo> Tipos { get; set; }
        public List<DadosParaCombo> Boletos { get; set; }
        public List<DadosParaCombo> Filiais { get; set; }
        public List<DadosParaCombo> Modelos { get; set; }
        public List<DadosParaCombo> Ufs { get; set; }
        public List<DadosParaCombo> FormasPagamento { get; set; }
        public List<DadosParaCombo> Projetos { get; set; }
        public List<DadosParaCombo> EmpresasLocais { get; set; }        
        public List<DadosParaCombo> GruposParceiro { get; set; }
    }

    public class GeracaoBoletoDto
    {
        public GeracaoBoletoDto()
        {
            Documentos = new List<DocumentoImpressao>();
        }
        public List<DocumentoImpressao> Documentos { get; set; }
        /// <summary>
        /// The three percentages, ContratoId and DataDeVencimento are nullable, so a missing value
        /// stays null and is not confused with zero or a default date.
        /// </summary>
        public decimal? PercentualMulta { get; set; }
        public decimal? PercentualJuros { get; set; }
        public decimal? PercentualDesconto { get; set; }
        public int? ContratoId { get; set; }
        public DateTime? DataDeVencimento { get; set; }
        public bool GerarAgrupado { get; set; }
        public bool GerarAgrupadoVencimento { get; set; }
        /// <summary>
        /// Only Documentos is created in the constructor; this list stays null until assigned.
        /// </summary>
        public List<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca> BoletosDeCobranca { get; set; }
    }

    public class ParametroManualDto
    {
        public bool DescontoManual { get; set; }
        public bool JurosManual { get; set; }
        public bool VencimentoManual { get; set; }
    }
}
