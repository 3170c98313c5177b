/*
 * Holds combo option lists for filtering bank titles, plus an XML export flag. Six lists start
 * empty in the constructor.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

namespace TortaRia.Web.API.ViewModels.TitulosBancarios;

public class TituloBancarioFiltroDto
{
    public TituloBancarioFiltroDto()
    {
        TiposCobranca = new List<DadosParaCombo>();
        Status = new List<DadosParaCombo>();
        Situacao = new List<DadosParaCombo>();
        Ufs = new List<DadosParaCombo>();
        Projetos = new List<DadosParaCombo>();
        Modalidades = new List<DadosParaCombo>();
    }
    
    public List<DadosParaCombo> TiposCobranca { get; set; }
    public List<DadosParaCombo> Status { get; set; }
    public List<DadosParaCombo> Situacao { get; set; }
    public List<DadosParaCombo> Ufs { get; set; }
    public List<DadosParaCombo> Projetos { get; set; }
    public List<DadosParaCombo> Modalidades { get; set; }
    /// <summary>
    /// Not initialized in the constructor, so it stays null until assigned.
    /// </summary>
    public List<DadosParaCombo> EmpresasLocal { get; set; }
    public bool ExportarXml { get; set; }
}
