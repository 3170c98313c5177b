using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda
{
    /// <summary>
    /// Persistence of the points of sale of the card contracts.
    /// </summary>
    public interface ITodosPontosDeVendaDoContrato
    {
        List<PontosDeVendaDoContrato> ObterTodosPorContrato(List<int> contratosCodigos);
        void Incluir(List<PontosDeVendaDoContrato> pontosDeVenda);
        void Atualizar(List<PontosDeVendaDoContrato> pontosDeVenda);
        void Remover(List<PontosDeVendaDoContrato> pontosDeVenda);
    }
}
