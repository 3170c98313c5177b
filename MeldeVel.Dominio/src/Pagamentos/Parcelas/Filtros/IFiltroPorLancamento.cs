/*
 * Adds a nullable start and end posting date to the instalment filter contract.
 */
namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros
{
    public interface IFiltroPorLancamento : IFiltroDaParcela
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
