/*
 * Contract that reads the owners of SAP documents for a list of document ids.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.Sbo.PropriedadeDados
{
    public interface ITodosOsDonosDoDocumentoDoSap
    {
        List<DonoDoDocumentoDoSap> ObterPor(List<IdDoDocumento> idsDosDocumentos);
    }
}
