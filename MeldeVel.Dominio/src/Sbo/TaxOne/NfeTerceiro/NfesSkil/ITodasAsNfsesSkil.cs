/*
 * Contract that reads third-party NFS-e records for a company, by one document id or by a list.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil
{
    public interface ITodasAsNfsesSkil
    {
        NfseTerceiro ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        List<NfseTerceiro> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos);
    }
}
