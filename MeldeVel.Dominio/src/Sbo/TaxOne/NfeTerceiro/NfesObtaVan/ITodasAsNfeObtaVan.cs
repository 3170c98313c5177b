/*
 * Contract that reads third-party NF-e records for a company: one by document id, null when
 * absent, or a list for many ids.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan
{
    public interface ITodasAsNfeObtaVan
    {
        /// <summary>
        /// The return type is nullable: callers must handle a document with no record.
        /// </summary>
        MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro? ObterPor(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        List<MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfeTerceiro> ObterPor(EmpresaLocal empresaLocal, List<IdDoDocumento> idDoDocumento);
    }
}
