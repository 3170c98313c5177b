using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato
{
    /// <summary>
    /// The statement kinds a card contract receives, read by contract.
    /// </summary>
    public interface ITodosOsTiposDeExtratoDoContrato
    {
        List<TipoDeExtratoDoContrato> ObterPor(int contratoCodigo);
        List<TipoDeExtratoDoContrato> ObterTodosPorContrato(List<int> contratosCodigos);
        void Incluir(List<TipoDeExtratoDoContrato> tiposDeExtrato);
        void Atualizar(List<TipoDeExtratoDoContrato> tiposDeExtrato);
        void Remover(List<TipoDeExtratoDoContrato> tiposDeExtrato);
    }
}
