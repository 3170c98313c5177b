/*
 * Wraps a list of bank configuration entities. The list is created empty, so callers can add to it
 * without a null check until a setter replaces it.
 */
using MeldeVel.Dominio.Pagamentos.Bancos;

namespace TortaRia.Web.API.ViewModels.Bancos
{
    public class ConfiguracaoDeBancoDto
    {
        public ConfiguracaoDeBancoDto()
        {
            ConfiguracaoDeBancos = new List<ConfiguracaoDeBanco>();
        }
        public List<ConfiguracaoDeBanco> ConfiguracaoDeBancos { get; set; }
    }
}
