/*
 * Repository contract for parameter rows: fetch by code, by company, all rows, by a list of
 * companies, or by report layout (spelled ObterPorLayoutReletorioId). Insert returns the new code;
 * update and removal work by code. The lookup by layout returns a list, so several rows can share
 * one layout.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros
{
    /// <summary>
    /// Renegotiation parameters, one per company; Adicionar returns the new code.
    /// </summary>
    public interface ITodasAsRenegociacaoParametro
    {
        RenegociacaoParametro Obter(int codigo);
        RenegociacaoParametro ObterPor(int empresaId);
        List<RenegociacaoParametro> ObterTodos();
        List<RenegociacaoParametro> ObterTodosPor(List<int> empresaIds);
        List<RenegociacaoParametro> ObterPorLayoutReletorioId(int layoutReletorioId);
        int Adicionar(RenegociacaoParametro renegociacaoParametro);
        void Atualizar(RenegociacaoParametro renegociacaoParametro);
        void RemoverPor(int codigo);
    }
}
