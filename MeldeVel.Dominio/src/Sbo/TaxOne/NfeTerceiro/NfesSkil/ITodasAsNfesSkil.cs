/*
 * Contract that reads third-party NF-e records for a company, by one document id or by a list.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil
{
    public interface ITodasAsNfesSkil
    {
        NfeTerceiro ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        List<NfeTerceiro> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos);
    }
}
