using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao
{
    /// <summary>
    /// Persistence for card receipts.
    /// </summary>
    public interface ITodosComprovanteDeCartao
    {
        /// <summary>
        /// Writes an array of receipts together.
        /// </summary>
        void Atualizar(ComprovanteDeCartao[] comprovantesDeCartao);

        void Incluir(ComprovanteDeCartao[] comprovanteDeCartao);

        /// <summary>
        /// Obtem o ComprovanteDeCartao por id, para saber
        /// se todas as parceclas ja foram reconciliados
        /// </summary>
        /// <param name="comprovanteId"></param>
        List<ComprovanteDeCartao> ObterPor(List<int> comprovanteId);

        /// <summary>
        /// Returns the receipts linked to the given payment movement ids.
        /// </summary>
        List<ComprovanteDeCartao> ObterPorMovimentosDePagamento(List<int> movimentosDePagamentoIds);
        
    }
}
