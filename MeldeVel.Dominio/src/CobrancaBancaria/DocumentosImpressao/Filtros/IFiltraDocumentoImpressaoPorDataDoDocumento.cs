using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    /// <summary>
    /// Narrows printable documents to a period of their document date; either bound may be left empty.
    /// </summary>
    public interface IFiltraDocumentoImpressaoPorDataDoDocumento : IFiltraDocumentoImpressao, IFiltroPorPeriodo
    {
    }
}
