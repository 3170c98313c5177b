/*
 * Filter variant carrying a description string used by its predicate.
 */
namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public interface IFiltraContratoBancarioDePagamentoPorDescricao : IFiltraContratoBancarioDePagamento
    {
        string Descricao { get; set; }
    }
}
