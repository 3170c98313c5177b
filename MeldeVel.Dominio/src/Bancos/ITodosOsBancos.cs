/*
 * Bank repository where most lookups take an optional bancoDeDados; among the four ObterPor
 * overloads, only the one taking a list of codes returns IEnumerable and has no database argument.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Bancos
{
    public interface ITodosOsBancos
    {
        List<Banco> ObterTodos();

        List<Banco> ObterTodosPor(string bancoDeDados = null);

        Banco ObterPor(string codigo, string bancoDeDados = null);

        Banco ObterPor(int bancoId, string bancoDeDados = null);

        IEnumerable<Banco> ObterPor(List<string> codigosDebanco);

        List<Banco> ObterPor(List<int> bancosId, string bancoDeDados = null);
    }
}
