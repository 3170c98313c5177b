/*
 * Declares storage for card receipt log entries: one by code, all for a receipt id or all, and
 * insert or remove in lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao
{
    public interface ITodosComprovanteDeCartaoLog
    {
        ComprovanteDeCartaoLog ObterPor(int codigo);
        List<ComprovanteDeCartaoLog> ObterPorComprovante(int comprovanteId);
        List<ComprovanteDeCartaoLog> ObterTodos();

        void Incluir(List<ComprovanteDeCartaoLog> comprovanteDeCartaoLog);

        void Remover(List<ComprovanteDeCartaoLog> comprovanteDeCartaoLog);
    }
}
