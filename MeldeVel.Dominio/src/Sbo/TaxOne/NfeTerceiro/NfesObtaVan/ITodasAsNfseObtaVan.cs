/*
 * Contract that reads third-party NFS-e records for a company: one by document id, null when
 * absent, or a list for many ids.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;

namespace MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan
{
    public interface ITodasAsNfseObtaVan
    {
        NfseTerceiro? ObterPor(MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento);
        List<NfseTerceiro> ObterPor(MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, List<IdDoDocumento> idDoDocumento);
    }
}
