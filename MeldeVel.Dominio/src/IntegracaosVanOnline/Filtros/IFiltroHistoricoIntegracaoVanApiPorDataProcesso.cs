using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Filtros
{
    /// <summary>
    /// Filter by the period of the processing date.
    /// </summary>
    public interface IFiltroHistoricoIntegracaoVanApiPorDataProcesso : IFiltroHistoricoIntegracaoVanApi, IFiltroPorPeriodo
    {
    }
}
