/*
 * Filters on the document date, and either bound may be null.
 */
namespace MeldeVel.Dominio.Sbo.BoletosSap.Filtros
{
    public interface IFiltroBoletoDoSapPorDataDoDocumento : IFiltroBoletoDoSap
    {
        DateTime? DataDeInicio { get; set; }
        DateTime? DataDeTermino { get; set; }
    }
}
