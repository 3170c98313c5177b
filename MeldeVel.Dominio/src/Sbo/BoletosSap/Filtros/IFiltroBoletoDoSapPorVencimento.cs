/*
 * Filters on the due date, and either bound may be null.
 */
namespace MeldeVel.Dominio.Sbo.BoletosSap.Filtros
{
    public interface IFiltroBoletoDoSapPorVencimento : IFiltroBoletoDoSap
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
