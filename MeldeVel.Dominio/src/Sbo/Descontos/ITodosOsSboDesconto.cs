/*
 * Declares reading discounts by one code or by a list of codes, each optionally against a named
 * database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.Dominio.Sbo.Descontos
{
    public interface ITodosOsSboDesconto
    {
        List<SboDesconto> ObterPor(string codigo, string? bancoDeDados = null);
        List<SboDesconto> ObterPor(List<string> codigos, string? bancoDeDados = null);
    }
}
