/*
 * Declares reading document recipient addresses, one by id or several by a list, for an
 * EmpresaLocal.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface ITodosOsDocumentoDoSapEnderecoDestinatario
    {
        DocumentoDoSapEnderecoDestinatario ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        List<DocumentoDoSapEnderecoDestinatario> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos);
    }
}
