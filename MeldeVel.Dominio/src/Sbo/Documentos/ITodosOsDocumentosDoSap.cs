/*
 * Declares reading documents by ids, by filter objects or with named user fields. It also declares
 * updates that mark boleto, DANFE and XML states. Every member takes an EmpresaLocal first.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface ITodosOsDocumentosDoSap
    {
        /// <summary>
        /// The params overloads differ only in element type, so calls that pass IdDoDocumento
        /// values and calls that pass filters resolve to different methods.
        /// </summary>
        List<DocumentoDoSap> ObterPor(EmpresaLocal empresaLocal, params IdDoDocumento[] idsDosDocumentos);
        DocumentoDoSap ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        List<DocumentoDoSap> ObterPor(EmpresaLocal empresaLocal, params IFiltroDocumentoSap[] filtros);
        DocumentoDoSap ObterComCampoDeUsuario(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, params string[] camposDeUsuario);
        List<DocumentoDoSap> ObterComCampoDeUsuario(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos, params string[] camposDeUsuario);
        bool EhDocumentoFechado(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        void AtualizarComoBoletoGeradoPeloServico(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos);
        void AtualizarComoDanfeImpresso(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        void AtualizarComoDanfeImpressoEmLote(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos);
        /// <summary>
        /// Unlike the other bulk updates, this one takes DocumentoOuParcela items instead of bare
        /// ids.
        /// </summary>
        void AtualizarComoErroGeracaoBoleto(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentosOuParcelas);
        void AtualizarNotaComoBoletoSalvoNoDisco(EmpresaLocal empresaLocal, List<IdDoDocumento> idsDosDocumentos);
        void AtualizarStatusDanfeBoletoXml(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela);
    }
}
