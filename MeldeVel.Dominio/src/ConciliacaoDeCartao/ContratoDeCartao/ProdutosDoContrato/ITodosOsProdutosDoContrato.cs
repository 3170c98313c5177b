using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato
{
    /// <summary>
    /// Persistence of the products of the card contracts.
    /// </summary>
    public interface ITodosOsProdutosDoContrato
    {
        List<ProdutoDoContrato> ObterTodosPorContrato(List<int> contratosCodigos);
        void Incluir(List<ProdutoDoContrato> produtos);
        void Atualizar(List<ProdutoDoContrato> produtos);
        void Remover(List<ProdutoDoContrato> produtos);
    }
}
