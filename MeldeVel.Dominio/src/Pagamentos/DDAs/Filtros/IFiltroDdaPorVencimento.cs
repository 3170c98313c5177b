/*
 * Adds an optional due-date range to a DDA filter.
 */
namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public interface IFiltroDdaPorVencimento : IFiltroDda
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
