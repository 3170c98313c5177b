
/*
 * A document filter that carries an integer row limit.
 */
namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public interface IFiltroDocumentoSapPorLimitarLinha : IFiltroDocumentoSap
    {
        int LimiteRegistro { get; set; }
    }
}
