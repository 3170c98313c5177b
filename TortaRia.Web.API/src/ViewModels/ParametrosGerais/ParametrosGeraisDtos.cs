/*
 * Holds general parameters: one class carries only the company-name options, and the other pairs a
 * ParametroGeral with those options under a plural name.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.ParametroGerais;

namespace TortaRia.Web.API.ViewModels.ParametrosGerais
{
    public class DadosAuxiliaresParametrosGeraisDto
    {
        public DadosAuxiliaresParametrosGeraisDto()
        {
            NomeEmpresa = new List<DadosParaCombo>();
        }
        public List<DadosParaCombo> NomeEmpresa { get; set; }  
    }

    public class ParametrosGeraisDTO
    {
        /// <summary>
        /// The options list starts empty; ParametroGeral stays null until set.
        /// </summary>
        public ParametrosGeraisDTO()
        {
            NomesEmpresa = new List<DadosParaCombo>();
        }
        public ParametroGeral ParametroGeral { get; set; }
        public List<DadosParaCombo> NomesEmpresa { get; set; }
    }
}
