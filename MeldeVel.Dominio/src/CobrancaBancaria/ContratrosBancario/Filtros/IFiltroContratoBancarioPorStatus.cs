/*
 * A ContratoBancario filter with two separate flags, Ativo and Inativo, so both can be set at
 * once.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    public interface IFiltroContratoBancarioPorStatus : IFiltroContratoBancario
    {
        bool Ativo { get; set; }
        bool Inativo { get; set; }
    }
}
