/*
 * Adds a nullable start and end due date to the instalment filter contract.
 */
namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros
{
    public interface IFiltroPorVencimento : IFiltroDaParcela
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
