/*
 * A ContratoBancario filter driven by the single RemessaAutomatica flag.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorRemessaAutomatica : IFiltroContratoBancario
    {
        bool RemessaAutomatica { get; set; }
    }
}
