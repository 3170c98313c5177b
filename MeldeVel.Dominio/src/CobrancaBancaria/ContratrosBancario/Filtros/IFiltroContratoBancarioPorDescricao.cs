/*
 * A ContratoBancario filter whose criterion is Descricao, held as a single string.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorDescricao : IFiltroContratoBancario
    {
        string Descricao { get; set; }
    }
}
