/*
 * Groups the option lists for the bank configuration filter, each made of code and description
 * pairs. The constructor creates every list empty, so a reader gets an empty list instead of null
 * for any list a caller leaves unfilled. Each setter is public and can still replace a list, or
 * set it to null.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.Bancos
{
    public class ConfiguracaoDosBancosFiltroDto
    {
        public ConfiguracaoDosBancosFiltroDto()
        {
            this.Bancos = new List<DadosParaCombo>();
            TipoDePagamento = new List<DadosParaCombo>();
            SituacaoDoBoleto = new List<DadosParaCombo>();
            TiposMultiplasOcorrencias = new List<DadosParaCombo>();
            Layouts = new List<DadosParaCombo>();
            Finalidades = new List<DadosParaCombo>();

        }
        public List<DadosParaCombo> Bancos { get; set; }
        public List<DadosParaCombo> TipoDePagamento { get; set; }
        public List<DadosParaCombo> SituacaoDoBoleto { get; set; }
        public List<DadosParaCombo> TiposMultiplasOcorrencias { get; set; }
        public List<DadosParaCombo> Layouts { get; set; }
        public List<DadosParaCombo> Finalidades { get; set; }
    }
}
