/*
 * Turns payment documents into a display body returned as plain object.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public interface IVisualizacaoDeJsonPagamento
    {
        object ObterCorpoParaVisualizacao(List<DocumentoPagamento> documentos);
    }
}
