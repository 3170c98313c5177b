/*
 * Repository contract for proposal rows, read by one renegotiation code or a list, inserted singly
 * (returning the new code) or in batch, updated in batch, and removed by renegotiation code or by
 * row list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// The installments proposed by renegotiations; Adiconar returns the new code.
    /// </summary>
    public interface ITodasAsRenegociacaoProposta
    {
        List<RenegociacaoProposta> ObterPor(int renegociacaoId);
        List<RenegociacaoProposta> ObterPor(List<int> renegociacaoIds);
        /// <summary>
        /// Spelled Adiconar, so callers must use this exact name; the batch overload below is
        /// spelled Adicionar.
        /// </summary>
        int Adiconar(RenegociacaoProposta proposta);
        void Adicionar(List<RenegociacaoProposta> propostas);
        void Atualizar(List<RenegociacaoProposta> propostas);
        void RemoverPor(int renegociacaoId);
        void RemoverPor(List<RenegociacaoProposta> propostas);
    }
}
