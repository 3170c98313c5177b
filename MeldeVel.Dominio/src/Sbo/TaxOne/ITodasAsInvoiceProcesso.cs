using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.Sbo.TaxOne
{
    /// <summary>
    /// The fiscal processing records of NF-e documents in the company's database.
    /// </summary>
    public interface ITodasAsInvoiceProcesso
    {
        InvoiceProcesso ObterPor(IEmpresaLocal empresaLocal, int tipoDocumento, int documentoId);
        List<InvoiceProcesso> ObterPorAutorizacao(IEmpresaLocal empresaLocal, List<IdDoDocumento> idsDocumento);
    }
}
