/*
 * Filter variant carrying an active-status boolean for its predicate.
 */
namespace MeldeVel.Dominio.Pagamentos.Contratos.Filtros
{
    public interface IFiltraContratoBancarioDePagamentoPorStatus : IFiltraContratoBancarioDePagamento
    {
        bool Ativo { get; set; }
    }
}
