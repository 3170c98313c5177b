/*
 * Holds combo option lists for the renegotiation parameter filter: companies, layouts, management
 * sequences, payment conditions and invoice usage.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.Renegociacoes.RenegociacaoParametro;

public class RenegociacaoParametroFiltroDto
{
    public RenegociacaoParametroFiltroDto()
    {
        Empresas = new List<DadosParaCombo>();
        Layouts = new List<DadosParaCombo>();
        SequenciaGerencial = new List<DadosParaCombo>();
        CondicaoPagamento = new List<DadosParaCombo>();
    }
    
    public List<DadosParaCombo> Empresas { get; set; }
    public List<DadosParaCombo> Layouts { get; set; }
    public List<DadosParaCombo> SequenciaGerencial { get; set; }
    public List<DadosParaCombo> CondicaoPagamento { get; set; }
    /// <summary>
    /// Unlike the other four lists, this one is not initialized in the constructor and stays null
    /// until assigned.
    /// </summary>
    public List<DadosParaCombo> UtilizacaoNotaFiscal { get; set; }
}
