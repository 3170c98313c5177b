/*
 * Declares installment reads by document ids and installment id, reads of named user fields, a
 * paid-or-closed check and due-date updates.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface ITodasAsParcelasDosDocumentosDoSap
    {
        List<ParcelaDoDocumentoDoSap> ObterTodasPor(EmpresaLocal empresaLocal, IEnumerable<IdDoDocumento> idsDosDocumentos);
        ParcelaDoDocumentoDoSap ObterPor(EmpresaLocal empresaLocal, IEnumerable<IdDoDocumento> idsDosDocumentos, int parcelaId);
        ParcelaDoDocumentoDoSap ObterComCampoDeUsuario(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, int parcelaId, params string[] camposDeUsuario);
        /// <summary>
        /// Unlike the other members, this read takes a bancoDeDados string, null when omitted,
        /// instead of an EmpresaLocal.
        /// </summary>
        List<ParcelaDoDocumentoDoSap> ObterPorComCampoDeUsuario(List<IdDoDocumento> idsDosDocumentos, List<int> parcelasIds, string[] camposDeUsuario, string bancoDeDados = null);
        bool EhParcelaPagaOuFechada(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, int parcelaId);
        List<DocumentoOuParcela> AtualizarVencimentoDasParcelas(EmpresaLocal empresaLocal, List<DocumentoOuParcela> parcelasDosDocumentos, bool desconsiderarBoletosInconsistentes);
    }
}
