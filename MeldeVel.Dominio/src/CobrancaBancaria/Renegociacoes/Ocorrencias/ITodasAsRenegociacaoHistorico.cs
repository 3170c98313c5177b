/*
 * Repository contract for history lines: read and remove take one renegotiation code, while insert
 * and update always take a list, so single lines must be wrapped.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias
{
    /// <summary>
    /// The history lines of renegotiations.
    /// </summary>
    public interface ITodasAsRenegociacaoHistorico
    {
        List<RenegociacaoHistorico> ObterPor(int renegociacaoId);
        void Incluir(List<RenegociacaoHistorico> historicos);
        void Atualizar(List<RenegociacaoHistorico> historicos);
        void RemoverPor(int renegociacaoId);
    }
}
