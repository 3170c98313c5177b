/*
 * Pairs a ConfiguracaoGeral with the grouping-date options; the constructor creates the option
 * list empty, while Configuracao stays null until set.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;

namespace TortaRia.Web.API.ViewModels.ParametrosGeraisCobranca
{
    public class ParametrosGeraisCobrancaDto
    {
        public ParametrosGeraisCobrancaDto()
        {
            DatasAgrupamento = new List<DadosParaCombo>();
        }

        public ConfiguracaoGeral Configuracao { get; set; }
        public List<DadosParaCombo> DatasAgrupamento { get; set; }
    }
}
