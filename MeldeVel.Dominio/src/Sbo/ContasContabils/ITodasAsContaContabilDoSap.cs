/*
 * Declares reads of ContaContabilDoSap by string code, a list of codes, all, or a list of int
 * branch ids. Each takes an optional bancoDeDados defaulting to null.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.ContasContabils
{
    public interface ITodasAsContaContabilDoSap
    {
        ContaContabilDoSap ObterPor(string codigo, string bancoDeDados = null);

        List<ContaContabilDoSap> ObterPor(List<string> codigos, string bancoDeDados = null);

        List<ContaContabilDoSap> ObterTodosPor(string bancoDeDados = null);

        List<ContaContabilDoSap> ObterPorFilial(List<int> filialIds, string bancoDeDados = null);
    }
}
