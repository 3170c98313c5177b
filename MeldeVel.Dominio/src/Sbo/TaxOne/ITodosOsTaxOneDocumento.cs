/*
 * Contract for TaxOne documents: one by company, document type and id (null when absent), or
 * several by authorization for a list of document ids.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.Sbo.TaxOne
{
    public interface ITodosOsTaxOneDocumento
    {
        TaxOneDocumento? ObterPor(IEmpresaLocal empresaLocal, int tipoDocumento, int documentoId);
        List<TaxOneDocumento> ObterPorAutorizacao(IEmpresaLocal empresaLocal, List<IdDoDocumento> idsDocumento);
    }
}
