/*
 * Declares reading document payment addresses, one by id or several by a list, for an
 * EmpresaLocal.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface ITodosOsDocumentoDoSapEnderecoPagamento
    {
        DocumentoDoSapEnderecoPagamento ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        List<DocumentoDoSapEnderecoPagamento> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos);
    }
}
