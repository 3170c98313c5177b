/*
 * Repository contract for split rows that works only in batches: lookup and removal take a list of
 * renegotiation codes, while insert, update and removal take lists of rows.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// How renegotiated installments are spread over the proposal.
    /// </summary>
    public interface ITodasAsRenegociacaoParcelaRateio
    {
        List<RenegociacaoParcelaRateio> ObterPor(List<int> renegociacaoIds);
        void Adicionar(List<RenegociacaoParcelaRateio> rateios);
        void Atualizar(List<RenegociacaoParcelaRateio> rateios);
        void RemoverPor(List<int> renegociacaoIds);
        void RemoverPor(List<RenegociacaoParcelaRateio> rateios);
    }
}
