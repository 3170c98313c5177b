/*
 * Repository for the document types chosen on a flow view, with reads by view id and list-based
 * writes; ObterTodos takes no view id and returns ObjetoDeDocumento items rather than view links.
 */
using MeldeVel.Dominio.Sbo.Documentos;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodosOsVisaoFluxoTipoDeDocumento
    {
        List<VisaoFluxoTipoDeDocumento> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoTipoDeDocumento> visaoFluxoTipoDeDocumentos);

        void Atualizar(List<VisaoFluxoTipoDeDocumento> visaoFluxoTipoDeDocumentos);

        void Remover(List<VisaoFluxoTipoDeDocumento> visaoFluxoTipoDeDocumentos);

        List<ObjetoDeDocumento> ObterTodos();
    }
}
