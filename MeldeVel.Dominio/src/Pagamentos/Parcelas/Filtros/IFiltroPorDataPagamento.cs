/*
 * Adds a nullable start and end payment date to the instalment filter contract.
 */
namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros
{
    public interface IFiltroPorDataPagamento : IFiltroDaParcela
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
