using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Filtros
{
    /// <summary>
    /// Filter by the period of the file's date.
    /// </summary>
    public interface IFiltroHistoricoIntegracaoVanApiPorDataArquivo : IFiltroHistoricoIntegracaoVanApi, IFiltroPorPeriodo
    {
    }
}
