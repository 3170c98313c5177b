/*
 * A ContratoBancario filter driven by the single RetornoAutomatico flag.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorRetornoAutomatico : IFiltroContratoBancario
    {
        bool RetornoAutomatico { get; set; }
    }
}
