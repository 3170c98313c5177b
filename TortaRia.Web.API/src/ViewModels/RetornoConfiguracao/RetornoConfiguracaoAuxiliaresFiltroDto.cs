/*
 * Holds filter data for bank return configuration. No property is initialized, so all stay null.
 * Modalidades and BoletosStatus are typed object, and every property except Situacoes can be set
 * only inside this assembly.
 */
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.RetornoConfiguracao;

public class RetornoConfiguracaoAuxiliaresFiltroDto
{
    public List<DadosParaCombo> Situacoes { get; set; }
    public object Modalidades { get; internal set; }
    public object BoletosStatus { get; internal set; }
    public List<DadosParaCombo> Bancos { get; internal set; }
    public ConfiguracaoGeral ConfiguracaoGeral { get; internal set; }
}
