/*
 * Holds filter settings for collection returns: an optional file date range, permission flags and
 * five cost-center slots. Each slot pairs a combo option list with an SboDimensao. Nothing is
 * initialized, so the lists and dimensions stay null until assigned.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

namespace TortaRia.Web.API.ViewModels.RetornosBancario;

public class RetornosDeCobrancaFiltroDto
{
    public DateTime? DataArquivoInicio { get; set; }
    public DateTime? DataArquivoFim { get; set; }
    public bool PermiteSelecionarModalidadeDaCarteiraNoRetorno { get; set; }
    
    #region Centro de Custo
    public bool HabilitaCentroDeCusto { get; set; }
    public bool PermiteAlterarCentroDeCustoDocumentoRetorno { get; set; }
    public bool PermitirInformarDebitoDaContaDoBanco { get; set; }
    
    /// <summary>
    /// The five numbered slots share the same shape, so a change to one usually has to be repeated
    /// in the other four.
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
    #endregion
}
