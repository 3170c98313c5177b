/*
 * Declares reading one document model by id or all models, optionally against a named database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public interface ITodosOsModeloDeDocumentoDoSap
    {
        ModeloDoDocumentoSap ObterPor(int modeloId, string? bancoDeDados = null);
        List<ModeloDoDocumentoSap> ObterTodosPor(string? bancoDeDados = null);
    }
}
