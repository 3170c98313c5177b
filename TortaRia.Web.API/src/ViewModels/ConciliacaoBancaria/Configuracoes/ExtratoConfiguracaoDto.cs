/*
 * Bundles statement configuration entities with their categories and an edit flag.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;

namespace TortaRia.Web.API.ViewModels.ConciliacaoBancaria.Configuracoes
{
    public class ExtratoConfiguracaoDto
    {
        public List<ExtratoConfiguracao> ExtratosConfiguracao { get; set; }
        public List<ExtratoConfiguracaoCategoria> ExtratosConfiguracaoCategoria { get; set; }
        /// <summary>
        /// False by default when nothing sets it.
        /// </summary>
        public bool EhEditar { get; set; }

        public ExtratoConfiguracaoDto()
        {
            // Both lists start empty, so callers can add to them without a null check.
            ExtratosConfiguracao = new List<ExtratoConfiguracao>();
            ExtratosConfiguracaoCategoria = new List<ExtratoConfiguracaoCategoria>();
        }
    }
}
